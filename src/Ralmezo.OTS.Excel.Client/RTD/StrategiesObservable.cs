/*
 * Lists strategy instances with their status, P&L, trade count and open order count. Each cached
 * status gets one row under a header row, rebuilt by the base class on each strategies-cache
 * update.
 */
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.RTD;

public sealed class StrategiesObservable : OtsBaseTableObservable
{
    private readonly RealtimeApiService _cache;

    public StrategiesObservable() : base(
        bindCacheEvent: (handler) => OtsContainer.GetRequiredService<RealtimeApiService>().OnStrategiesCacheUpdated += handler,
        unbindCacheEvent: (handler) => OtsContainer.GetRequiredService<RealtimeApiService>().OnStrategiesCacheUpdated -= handler)
    {
        _cache = OtsContainer.GetRequiredService<RealtimeApiService>();
    }

    protected override object[,] CompileMatrixPayload()
    {
        var statuses = _cache.GetAllStrategyStatuses();

        string[] headers =
        {
            "InstanceId",
            "Name",
            "Status",
            "ObjectivePnL",
            "RealizedPnL",
            "UnrealizedPnL",
            "TotalTrades",
            "OpenOrders"
        };

        // With no statuses the result is still a header row and a blank row.
        if (statuses.Count == 0)
        {
            var empty = new object[2, headers.Length];
            for (int i = 0; i < headers.Length; i++)
            {
                empty[0, i] = headers[i];
                empty[1, i] = string.Empty;
            }
            return empty;
        }

        // Headers take row 0, so status i goes to row i + 1; two statuses give a 3 by 8 array.
        var payload = new object[statuses.Count + 1, headers.Length];

        for (int i = 0; i < headers.Length; i++)
            payload[0, i] = headers[i];

        for (int i = 0; i < statuses.Count; i++)
        {
            var status = statuses[i];
            int row = i + 1;

            payload[row, 0] = status.StrategyInstanceId.ToString();
            payload[row, 1] = status.StrategyInstanceName;
            payload[row, 2] = status.Status;
            // Missing P&L values show as 0 rather than blank, and the decimals become doubles for
            // the cell.
            payload[row, 3] = (double)(status.ObjectivePnL ?? 0m);
            payload[row, 4] = (double)(status.RealizedPnl ?? 0m);
            payload[row, 5] = (double)(status.UnrealizedPnl ?? 0m);
            // The counts are written as they are, not converted to double like the P&L columns.
            payload[row, 6] = status.TotalTradesCount;
            payload[row, 7] = status.OpenOrdersCount;
        }

        return payload;
    }
}
