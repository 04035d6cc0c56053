/*
 * Builds a spilled table of connector health. The constructor gives the base class two lambdas
 * that attach and detach a handler on the realtime service's connectors cache event.
 * CompileMatrixPayload reads every connector snapshot from that service and lays them out as a
 * header row plus one row per connector, across nine fixed columns. The header array and the
 * column writes below must stay in the same order.
 */
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.RTD;

/// <summary>
/// Native columnar observable mapping connector health snapshots to spilled columns.
/// </summary>
public sealed class ConnectorsObservable : OtsBaseTableObservable
{
    private readonly RealtimeApiService _cache;

    public ConnectorsObservable()
        : base(
            bindCacheEvent: handler => OtsContainer.GetRequiredService<RealtimeApiService>().OnConnectorsCacheUpdated += handler,
            unbindCacheEvent: handler => OtsContainer.GetRequiredService<RealtimeApiService>().OnConnectorsCacheUpdated -= handler)
    {
        _cache = OtsContainer.GetRequiredService<RealtimeApiService>();
    }

    protected override object[,] CompileMatrixPayload()
    {
        var snapshots = _cache.GetAllConnectors();
        const int cols = 9;
        var feedbackHeaders = new[] { "VenueName", "InstanceName", "IsOperational", "Service", "MarketData", "OrderMgmt", "Wallet", "CacheMgr", "LastHeartbeat" };

        // With no connectors it still returns the nine headers over one row of empty strings, a
        // 2×9 block, so the spill keeps its header shape.
        if (snapshots.Count == 0)
        {
            var empty = new object[2, cols];
            for (int c = 0; c < cols; c++)
            {
                empty[0, c] = feedbackHeaders[c];
                empty[1, c] = string.Empty;
            }
            return empty;
        }

        // One extra row holds the header: three connectors give a 4×9 matrix with data in rows 1
        // to 3.
        int rows = snapshots.Count + 1;
        var telemetry = new object[rows, cols];

        for (int c = 0; c < cols; c++)
        {
            telemetry[0, c] = feedbackHeaders[c];
        }

        for (int r = 0; r < snapshots.Count; r++)
        {
            var c = snapshots[r];
            int rowIdx = r + 1;

            telemetry[rowIdx, 0] = c.VenueName;
            telemetry[rowIdx, 1] = c.InstanceName;
            telemetry[rowIdx, 2] = c.IsOperational ? "YES" : "NO";
            telemetry[rowIdx, 3] = c.ServiceStatus;
            telemetry[rowIdx, 4] = c.MarketDataStatus;
            // Null order-management or wallet statuses show as "-", and a missing heartbeat shows
            // as Never rather than as a blank cell.
            telemetry[rowIdx, 5] = c.OrderManagementStatus ?? "-";
            telemetry[rowIdx, 6] = c.WalletStatus ?? "-";
            telemetry[rowIdx, 7] = c.CacheManagerStatus;
            telemetry[rowIdx, 8] = c.LastHeartbeat.HasValue ? c.LastHeartbeat.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : "Never";
        }

        return telemetry;
    }
}
