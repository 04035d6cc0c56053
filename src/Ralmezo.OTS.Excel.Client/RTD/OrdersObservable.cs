/*
 * Builds the orders table for an Excel real-time range. The base class calls CompileMatrixPayload
 * on subscribe and after every orders-cache update, and this class turns the cached orders into a
 * header row plus one row per order. Strategy, venue and symbol ids become names looked up in
 * CacheDataService, enums become their names, and amounts become doubles.
 */
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.RTD;

public sealed class OrdersObservable : OtsBaseTableObservable
{
    private readonly RealtimeApiService _cache;
    private readonly CacheDataService _cacheService;

    /// <summary>
    /// The bind and unbind lambdas resolve RealtimeApiService each time they run, because instance
    /// fields such as _cache cannot be reached in a base-constructor argument.
    /// </summary>
    public OrdersObservable() : base(
        bindCacheEvent: (handler) => OtsContainer.GetRequiredService<RealtimeApiService>().OnOrdersCacheUpdated += handler,
        unbindCacheEvent: (handler) => OtsContainer.GetRequiredService<RealtimeApiService>().OnOrdersCacheUpdated -= handler)
    {
        _cache = OtsContainer.GetRequiredService<RealtimeApiService>();
        _cacheService = OtsContainer.GetRequiredService<CacheDataService>();
    }

    protected override object[,] CompileMatrixPayload()
    {
        var orders = _cache.GetAllOrders();

        // Column order here must match the indices written below; for example, index 7 is
        // OrderPrice.
        string[] headers =
        {
            "OrderId",
            "StrategyInstance",
            "ClientOrderId",
            "Venue",
            "Ticker",
            "OrderSide",
            "OrderType",
            "OrderPrice",
            "OrderQuantity",
            "ExecutedQuantity",
            "AveragePrice",
            "Status",
            "Text"
        };

        // With no orders the result is still two rows: the headers and a blank row.
        if (orders.Count == 0)
        {
            var empty = new object[2, headers.Length];
            for (int i = 0; i < headers.Length; i++)
            {
                empty[0, i] = headers[i];
                empty[1, i] = string.Empty;
            }
            return empty;
        }

        // One extra row holds the headers, so three orders give a 4 by 13 array.
        var payload = new object[orders.Count + 1, headers.Length];

        for (int i = 0; i < headers.Length; i++)
            payload[0, i] = headers[i];

        for (int i = 0; i < orders.Count; i++)
        {
            var order = orders[i];
            int row = i + 1;

            payload[row, 0] = order.OrderId.ToString();
            payload[row, 1] = _cacheService.GetStrategyInstanceName(order.StrategyInstanceId);
            // A missing client order id shows as "N/A", while a missing Text shows as empty.
            payload[row, 2] = order.ClientOrderId ?? "N/A";
            payload[row, 3] = _cacheService.GetVenueName(order.VenueId);
            payload[row, 4] = _cacheService.GetSymbolTicker(order.SymbolId);
            payload[row, 5] = order.OrderSide.ToString();
            payload[row, 6] = order.OrderType.ToString();
            payload[row, 7] = (double)order.OrderPrice;
            payload[row, 8] = (double)order.OrderQuantity;
            payload[row, 9] = (double)order.ExecutedQuantity;
            payload[row, 10] = (double)order.AveragePrice;
            payload[row, 11] = order.Status.ToString();
            payload[row, 12] = order.Text ?? string.Empty;
        }

        return payload;
    }
}
