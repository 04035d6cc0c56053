/*
 * Streams the fills of one order as a spilled table. The constructor binds the base class to the
 * realtime service's fills cache event and keeps the order id. CompileMatrixPayload turns that
 * order's executions into rows of execution id, price, quantity and timestamp, with no header row.
 */
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.RTD;

/// <summary>
/// Native high-frequency columnar observable mapping order execution history.
/// </summary>
public sealed class OrderFillsObservable : OtsBaseTableObservable
{
    private readonly Guid _orderId;
    private readonly RealtimeApiService _cache;

    public OrderFillsObservable(Guid orderId)
        : base(
            bindCacheEvent: handler => OtsContainer.GetRequiredService<RealtimeApiService>().OnFillsCacheUpdated += handler,
            unbindCacheEvent: handler => OtsContainer.GetRequiredService<RealtimeApiService>().OnFillsCacheUpdated -= handler)
    {
        _orderId = orderId;
        _cache = OtsContainer.GetRequiredService<RealtimeApiService>();
    }

    protected override object[,] CompileMatrixPayload()
    {
        var snapshots = _cache.GetExecutions(_orderId);
        // Before any fill arrives it returns a single 1×4 placeholder row whose timestamp is the
        // current UTC time at the moment the matrix is built.
        if (snapshots.Count == 0)
        {
            return new object[,] { { "NO_FILLS_YET", 0.0, 0.0, DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff") } };
        }

        var telemetry = new object[snapshots.Count, 4];

        for (int r = 0; r < snapshots.Count; r++)
        {
            var f = snapshots[r];

            telemetry[r, 0] = f.ExecutionId.ToString();
            // Price and quantity are cast to double so that Excel receives numbers.
            telemetry[r, 1] = (double)f.ExecutedPrice;
            telemetry[r, 2] = (double)f.ExecutedQuantity;
            telemetry[r, 3] = f.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        return telemetry;
    }
}
