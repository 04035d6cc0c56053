namespace Ralmezo.OTS.Core.Connectors.Enums;

/// <summary>
/// Denotes the type of structured datum produced by exchange feeds.
/// </summary>
public enum MarketDataType
{
    /// <summary>Empty state.</summary>
    Empty,

    /// <summary>
    /// Contains an updated list of bids and asks awaiting execution.<br/>
    /// Binance: https://github.com/binance-exchange/binance-official-api-docs/blob/master/web-socket-streams.md<br/>
    /// Bybit: https://bybit-exchange.github.io/docs/v5/websocket/public/orderbook<br/>
    /// FIX: https://www.onixs.biz/fix-dictionary/5.0.SP2/msgType_W_87.html<br/>
    /// </summary>
    OrderBook,

    /// <summary>
    /// Contains the best bid/ask, highest/lowest price, volume, and turnover statistics.<br/>
    /// Binance: https://github.com/binance-exchange/binance-official-api-docs/blob/master/web-socket-streams.md<br/>
    /// Bybit: https://bybit-exchange.github.io/docs/v5/websocket/public/ticker<br/>
    /// </summary>
    Ticker,

    /// <summary>
    /// Contains executed trade records.<br/>
    /// Binance: https://github.com/binance-exchange/binance-official-api-docs/blob/master/web-socket-streams.md<br/>
    /// Bybit: https://bybit-exchange.github.io/docs/v5/websocket/public/trade<br/>
    /// </summary>
    Trade,

    /// <summary>
    /// Aggregated order book containing bid/ask data aggregated across multiple exchanges.<br/>
    /// </summary>
    AggregatedOrderBook,

    /// <summary>
    /// Aggregated ticker containing best bid/ask data aggregated across multiple exchanges.<br/>
    /// </summary>
    AggregatedTicker,

    /// <summary>
    /// Aggregated trade records aggregated across multiple exchanges.<br/>
    /// </summary>
    AggregatedTrade,

    /// <summary>
    /// Contains aggregated per-period OHLC (Open/High/Low/Close) data.<br/>
    /// Binance: https://github.com/binance-exchange/binance-official-api-docs/blob/master/web-socket-streams.md<br/>
    /// Bybit: https://bybit-exchange.github.io/docs/v5/websocket/public/kline<br/>
    /// </summary>
    Kline
}
