/*
 * Excel worksheet functions that stream live ticker, trade and order book values into cells, plus
 * constant functions that return the accepted field and depth names. Each public watcher checks
 * authentication and whether the field suits its stream, then calls WatchMarketDataInternal. That
 * method resolves venue and ticker names to ids through the cache service and builds a per-stream
 * extractor closure plus matching bind and unbind delegates for the realtime service's update
 * events. It hands all of these to an OtsMarketDataObservable registered with
 * ExcelAsyncUtil.Observe. Every failure is returned as a "#..." string cell value instead of an
 * exception.
 */
using System;
using System.Runtime.Versioning;
using ExcelDna.Integration;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Enums;
using Ralmezo.OTS.Excel.Client.RTD;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.UDFs;

[SupportedOSPlatform("windows")]
public static class MarketDataFunctions
{
    /// <summary>
    /// These static fields are resolved when the class is first initialised, so the container must
    /// already hold all three services before any function here first runs.
    /// </summary>
    private static readonly CacheDataService _cacheService = OtsContainer.GetRequiredService<CacheDataService>();
    private static readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();
    private static readonly MarketDataService _marketData = OtsContainer.GetRequiredService<MarketDataService>();

    /// <summary>
    /// Subscribes to market ticker (Level 1) updates for a specific symbol/venue.
    /// </summary>
    [ExcelFunction(Description = "Streams real-time Ticker/L1 data.", Category = "Ralmezo.MarketData")]
    public static object OTS_WATCH_TICKER(
        [ExcelArgument(Description = "The venue name (e.g., MIRAE, FALCONX).")] string venue,
        [ExcelArgument(Description = "The instrument ticker symbol (e.g., WDOF30).")] string ticker,
        [ExcelArgument(Description = "Field name (string or constant).")] string field)
    {
        // Authentication is checked before any argument, so a signed-out sheet shows
        // #AUTH_REQUIRED even when the arguments are also invalid.
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // TryParse ignores case, so "lastprice" and "LASTPRICE" both match. Venues is not in the
        // allowed set, so the Venues branch of ExtractTickerFields is never reached through this
        // function.
        if (!Enum.TryParse(field, true, out RtdMarketDataFields fieldEnum) || 
            (fieldEnum != RtdMarketDataFields.LastPrice && fieldEnum != RtdMarketDataFields.LastQty && 
             fieldEnum != RtdMarketDataFields.BestBidPrice && fieldEnum != RtdMarketDataFields.BestBidQty && 
             fieldEnum != RtdMarketDataFields.BestAskPrice && fieldEnum != RtdMarketDataFields.BestAskQty))
        {
            return "#FIELD_NOT_FOR_TICKER";
        }

        return WatchMarketDataInternal(
            venue, 
            ticker, 
            MarketDataStream.Ticker, 
            field);
    }

    /// <summary>
    /// Subscribes to market trade (Time & Sales) updates for a specific symbol/venue.
    /// </summary>
    [ExcelFunction(Description = "Streams real-time Trade data (Time & Sales).", Category = "Ralmezo.MarketData")]
    public static object OTS_WATCH_TRADE(
        [ExcelArgument(Description = "The venue name (e.g., MIRAE, FALCONX).")] string venue,
        [ExcelArgument(Description = "The instrument ticker symbol (e.g., WDOF30).")] string ticker,
        [ExcelArgument(Description = "Field name (string or constant).")] string field)
    {
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // A trade has only a price and a quantity, so only LastPrice and LastQty pass. Any other
        // parsed member returns #FIELD_NOT_FOR_TRADE.
        if (!Enum.TryParse(field, true, out RtdMarketDataFields fieldEnum) || 
            (fieldEnum != RtdMarketDataFields.LastPrice && fieldEnum != RtdMarketDataFields.LastQty))
        {
            return "#FIELD_NOT_FOR_TRADE";
        }

        return WatchMarketDataInternal(
            venue, 
            ticker, 
            MarketDataStream.Trade, 
            field);
    }

    /// <summary>
    /// Subscribes to order book updates for a specific symbol/venue.
    /// </summary>
    [ExcelFunction(Description = "Streams Order Book levels or Top-of-Book fields.", Category = "Ralmezo.MarketData")]
    public static object OTS_WATCH_BOOK(
        [ExcelArgument(Description = "The venue name (e.g., MIRAE, FALCONX).")] string venue,
        [ExcelArgument(Description = "The instrument ticker symbol (e.g., WDOF30).")] string ticker,
        [ExcelArgument(Description = "Field name (e.g., BestBidPrice).")] string field,
        [ExcelArgument(Description = "Field name (e.g., 1, 2, 3, 4, 5).")] string depth)
    {
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // The book stream accepts the four best bid and ask fields plus Venues. LastPrice and
        // LastQty are rejected here.
        if (!Enum.TryParse(field, true, out RtdMarketDataFields fieldEnum) || 
            (fieldEnum != RtdMarketDataFields.BestBidPrice && 
             fieldEnum != RtdMarketDataFields.BestBidQty && 
             fieldEnum != RtdMarketDataFields.BestAskPrice && 
             fieldEnum != RtdMarketDataFields.BestAskQty && 
             fieldEnum != RtdMarketDataFields.Venues))
        {
            return "#FIELD_NOT_FOR_BOOK";
        }

        // Only accept BOOK_1 to BOOK_5; an empty depth defaults to BOOK_1.
        if (string.IsNullOrWhiteSpace(depth))
        {
            depth = "BOOK_1";
        }

        // This comparison is exact and case-sensitive, so "book_2" or a bare "2" returns
        // #INVALID_BOOK_DEPTH. The FIELD_BOOK_n functions return exactly these strings.
        if (depth != "BOOK_1" && depth != "BOOK_2" && depth != "BOOK_3" && depth != "BOOK_4" && depth != "BOOK_5")
        {
            return "#INVALID_BOOK_DEPTH";
        }

        // Only the five strings checked above reach this switch, so the default arm only ever
        // matches "BOOK_1". For example, "BOOK_3" gives 3.
        int depthLevel = depth switch
        {
            "BOOK_2" => 2,
            "BOOK_3" => 3,
            "BOOK_4" => 4,
            "BOOK_5" => 5,
            _ => 1
        };

        // Only this caller passes a depth; the ticker and trade callers use the default of 0.
        return WatchMarketDataInternal(
            venue, 
            ticker, 
            MarketDataStream.OrderBook, 
            field, 
            depthLevel);
    }

    /// <summary>
    /// Core shared watcher logic that returns an Excel Real-Time (RTD) asynchronous observable.
    /// </summary>
    private static object WatchMarketDataInternal(string venue, string ticker, MarketDataStream stream, string field, int depth = 0)
    {
        // A blank venue or ticker stops here, before any cache lookup.
        if (string.IsNullOrWhiteSpace(venue) || string.IsNullOrWhiteSpace(ticker))
        {
            return "#INPUT!";
        }

        Guid venueId = _cacheService.GetVenueId(venue);
        Guid symbolId = _cacheService.GetSymbolId(ticker);

        // If either lookup returns Guid.Empty, the call stops with #UNKNOWN_ID and nothing is
        // subscribed.
        if (venueId == Guid.Empty || symbolId == Guid.Empty)
        {
            return "#UNKNOWN_ID";
        }

        // The key joins both ids and the stream name, for example "<venueId>|<symbolId>|Ticker".
        // It does not include field or depth, so every field watched on the same venue, symbol and
        // stream gets the same key.
        string subscriptionKey = $"{venueId}|{symbolId}|{stream}";
        // The extract methods parse case-insensitively, so upper-casing does not change which
        // field is read. It makes "lastPrice" and "LastPrice" produce the same Observe parameters,
        // and so share one topic. A null field never reaches this line, because TryParse fails on
        // null in every caller.
        string fieldUpper = field.ToUpperInvariant();

        // Define the extractor closure to pull individual fields from the normalized DTOs
        Func<Guid, string, object> extractor = stream switch
        {
            MarketDataStream.Ticker => (subId, f) =>
            {
                // Each extractor reads the latest DTO the realtime service holds for the given id.
                // A null DTO, meaning nothing has arrived yet, shows #WAITING instead of zeros.
                var dto = _realtimeApi.GetTicker(subId);
                if (dto == null) return "#WAITING";
                return ExtractTickerFields(dto, f);
            },
            MarketDataStream.Trade => (subId, f) =>
            {
                var dto = _realtimeApi.GetTrade(subId);
                if (dto == null) return "#WAITING";
                return ExtractTradeFields(dto, f);
            },
            MarketDataStream.OrderBook => (subId, f) =>
            {
                var dto = _realtimeApi.GetOrderBook(subId);
                if (dto == null) return "#WAITING";
                return ExtractOrderBookFields(dto, f);
            },
            _ => (_, __) => "#INVALID_STREAM"
        };

        // Hook the stream subscription binder
        Action<Action<Guid>> bind = stream switch
        {
            MarketDataStream.Ticker => h => _realtimeApi.OnMarketTickerUpdated += h,
            MarketDataStream.Trade => h => _realtimeApi.OnMarketTradeUpdated += h,
            MarketDataStream.OrderBook => h => _realtimeApi.OnMarketBookUpdated += h,
            _ => _ => { }
        };

        // Each arm must mirror the matching bind arm, because removing a handler from a different
        // event leaves the original one attached and still firing.
        Action<Action<Guid>> unbind = stream switch
        {
            MarketDataStream.Ticker => h => _realtimeApi.OnMarketTickerUpdated -= h,
            MarketDataStream.Trade => h => _realtimeApi.OnMarketTradeUpdated -= h,
            MarketDataStream.OrderBook => h => _realtimeApi.OnMarketBookUpdated -= h,
            _ => _ => { }
        };

        // Excel-DNA identifies the topic by the name string plus the parameter array. Identical
        // calls, such as two cells watching the same venue, ticker, stream, field and depth, share
        // one observable. The factory runs only when no such topic exists yet.
        return ExcelAsyncUtil.Observe(
            $"OTS_MD_{stream}", 
            new object[] { subscriptionKey, fieldUpper, depth }, 
            () => new OtsMarketDataObservable(
                subscriptionKey,
                venueId,
                symbolId,
                stream,
                depth,
                fieldUpper,
                extractor,
                _marketData,
                bind,
                unbind));
    }

    /// <summary>
    /// Extracts a specific top order book field using the compiled CLR enum.
    /// </summary>
    private static object ExtractOrderBookFields(Application.Contracts.RealtimeApi.DTO.MarketOrderBookDto dto, string rawField)
    {
        // Only index 0 of each side is read, whatever depth was requested. An empty side yields
        // 0.0 rather than an error: with no bids, BestBidPrice shows 0. Values are cast to double
        // because Excel holds numbers as doubles.
        if (!Enum.TryParse(rawField, true, out RtdMarketDataFields fieldEnum))
        {
            return "#INVALID_FIELD";
        }

        return fieldEnum switch
        {
            RtdMarketDataFields.Venues => _cacheService.GetVenueName(dto.VenueIds),
            RtdMarketDataFields.BestBidPrice => dto.Bids.Length > 0 ? (double)dto.Bids[0].Price : 0.0,
            RtdMarketDataFields.BestBidQty => dto.Bids.Length > 0 ? (double)dto.Bids[0].Quantity : 0.0,
            RtdMarketDataFields.BestAskPrice => dto.Asks.Length > 0 ? (double)dto.Asks[0].Price : 0.0,
            RtdMarketDataFields.BestAskQty => dto.Asks.Length > 0 ? (double)dto.Asks[0].Quantity : 0.0,
            _ => "#INVALID_FIELD"
        };
    }

    /// <summary>
    /// Extracts a specific top ticker field using the compiled CLR enum.
    /// </summary>
    private static object ExtractTickerFields(Application.Contracts.RealtimeApi.DTO.MarketTickerDto dto, string rawField)
    {
        // The field was already upper-cased, so parsing depends on ignoreCase being true.
        if (!Enum.TryParse(rawField, true, out RtdMarketDataFields fieldEnum))
        {
            return "#INVALID_FIELD";
        }

        // A missing nullable value becomes 0.0, so a cell shows the same result for "no value" and
        // a real zero.
        return fieldEnum switch
        {
            RtdMarketDataFields.Venues => _cacheService.GetVenueName(dto.VenueId),
            RtdMarketDataFields.LastPrice => dto.LastPrice.HasValue ? (double)dto.LastPrice.Value : 0.0,
            RtdMarketDataFields.LastQty => dto.LastQuantity.HasValue ? (double)dto.LastQuantity.Value : 0.0,
            RtdMarketDataFields.BestBidPrice => dto.BestBidPrice.HasValue ? (double)dto.BestBidPrice.Value : 0.0,
            RtdMarketDataFields.BestBidQty => dto.BestBidQuantity.HasValue ? (double)dto.BestBidQuantity.Value : 0.0,
            RtdMarketDataFields.BestAskPrice => dto.BestAskPrice.HasValue ? (double)dto.BestAskPrice.Value : 0.0,
            RtdMarketDataFields.BestAskQty => dto.BestAskQuantity.HasValue ? (double)dto.BestAskQuantity.Value : 0.0,
            _ => "#INVALID_FIELD"
        };
    }

    /// <summary>
    /// Extracts a specific top trade field using the compiled CLR enum.
    /// </summary>
    private static object ExtractTradeFields(Application.Contracts.RealtimeApi.DTO.MarketTradeDto dto, string rawField)
    {
        if (!Enum.TryParse(rawField, true, out RtdMarketDataFields fieldEnum))
        {
            return "#INVALID_FIELD";
        }

        // The trade price and quantity are not nullable here, so they are cast directly with no
        // 0.0 fallback.
        return fieldEnum switch
        {
            RtdMarketDataFields.Venues => _cacheService.GetVenueName(dto.VenueId),
            RtdMarketDataFields.LastPrice => (double)dto.Price,
            RtdMarketDataFields.LastQty => (double)dto.Quantity,
            _ => "#INVALID_FIELD"
        };
    }

    // --- Discoverable String Constants for user formulas to avoid typos ---

    [ExcelFunction(Description = "Field constant: Monitoring venues list.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_VENUES() => RtdMarketDataFields.Venues.ToString();

    /// <summary>
    /// Each field constant returns the enum member name, for example "LastPrice", which TryParse in
    /// the watchers matches exactly. A formula can pass FIELD_LAST_PRICE() as the field argument.
    /// </summary>
    [ExcelFunction(Description = "Field constant: Last Traded Price.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_LAST_PRICE() => RtdMarketDataFields.LastPrice.ToString();

    [ExcelFunction(Description = "Field constant: Last Traded Quantity.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_LAST_QTY() => RtdMarketDataFields.LastQty.ToString();

    [ExcelFunction(Description = "Field constant: Best Bid Price.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BEST_BID_PRICE() => RtdMarketDataFields.BestBidPrice.ToString();

    [ExcelFunction(Description = "Field constant: Best Bid Quantity.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BEST_BID_QTY() => RtdMarketDataFields.BestBidQty.ToString();

    [ExcelFunction(Description = "Field constant: Best Ask (Offer) Price.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BEST_ASK_PRICE() => RtdMarketDataFields.BestAskPrice.ToString();

    [ExcelFunction(Description = "Field constant: Best Ask (Offer) Quantity.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BEST_ASK_QTY() => RtdMarketDataFields.BestAskQty.ToString();

    /// <summary>
    /// The BOOK constants go into the depth argument of OTS_WATCH_BOOK, not the field argument.
    /// Each returns one of the exact strings accepted by the depth check.
    /// </summary>
    [ExcelFunction(Description = "Matrix constant: Top 1 Order Book Best.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BOOK_1() => "BOOK_1";

    [ExcelFunction(Description = "Matrix constant: Top 2 Order Book levels.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BOOK_2() => "BOOK_2";

    [ExcelFunction(Description = "Matrix constant: Top 3 Order Book levels.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BOOK_3() => "BOOK_3";

    [ExcelFunction(Description = "Matrix constant: Top 4 Order Book levels.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BOOK_4() => "BOOK_4";

    /// <summary>
    /// "BOOK_5" is the deepest value the depth check accepts. Adding a deeper constant would also
    /// need that check and the depth switch extended.
    /// </summary>
    [ExcelFunction(Description = "Matrix constant: Top 5 Order Book levels.", Category = "Ralmezo.MarketData.Constants")]
    public static string FIELD_BOOK_5() => "BOOK_5";

}
