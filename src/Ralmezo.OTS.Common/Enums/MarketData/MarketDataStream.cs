/*
 * Bit flags for market data streams; All combines all three, giving 7.
 */
namespace Ralmezo.OTS.Common.Enums.MarketData;

[Flags]
public enum MarketDataStream
{
    None = 0,
    OrderBook = 1 << 0, // 1
    Ticker = 1 << 1, // 2
    Trade = 1 << 2, // 4
    All = OrderBook | Ticker | Trade
}
