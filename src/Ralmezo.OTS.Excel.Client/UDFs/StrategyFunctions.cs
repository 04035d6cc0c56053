/*
 * Exposes live strategy instances to Excel. OTS_STRATEGY_WATCH checks authentication, the instance
 * GUID and a RtdStrategyFields name. It then observes an OtsCellObservable whose factory reads the
 * instance snapshot from the shared RealtimeApiService and maps the field through
 * ExtractStrategyFields, with handlers tied to the strategies cache event.
 * OTS_STRATEGIES_SPILL_TABLE streams a StrategiesObservable under a fixed key, and the remaining
 * functions supply field names.
 */
using ExcelDna.Integration;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Enums;
using Ralmezo.OTS.Excel.Client.RTD;
using Ralmezo.OTS.Excel.Client.Services;
using System.Runtime.Versioning;

namespace Ralmezo.OTS.Excel.Client.UDFs;

[SupportedOSPlatform("windows")]
public static class StrategyFunctions
{
    /// <summary>
    /// Resolved once, on first use of the class, and captured by every cell observable created
    /// here.
    /// </summary>
    private static readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();

    [ExcelFunction(Description = "Returns real-time strategy data. Use OTS_STRATEGY_FIELDS() for available fields.", Category = "Ralmezo.Strategy")]
    public static object OTS_STRATEGY_WATCH(
        [ExcelArgument(Description = "The strategy instance GUID.")] string instanceId,
        [ExcelArgument(Description = "Field name (string or constant).")] string field)
    {
        if (!AuthService.IsAuthenticated) return "#AUTH_REQUIRED";

        if (string.IsNullOrWhiteSpace(instanceId))
            return "#ID_MISSING";

        // The checks run in order: blank field, unparseable name, then Unknown. The parse ignores
        // case and also accepts numeric text, which ExtractStrategyFields turns into
        // #INVALID_FIELD when no member matches.
        if (string.IsNullOrWhiteSpace(field) ||
            !Enum.TryParse<RtdStrategyFields>(field, ignoreCase: true, out var parsedField) ||
            parsedField == RtdStrategyFields.Unknown)
            return "#INVALID_FIELD";

        // The id is validated after the field, so a bad field reports #INVALID_FIELD even if the
        // id is also bad.
        if (!Guid.TryParse(instanceId, out Guid id))
            return "#INVALID_ID";

        // The observable key is the id as typed plus the upper-cased field, so "realizedpnl" and
        // "RealizedPnL" on the same id share one observable.
        var fieldUpper = parsedField.ToString().ToUpperInvariant();

        return ExcelAsyncUtil.Observe( nameof(OTS_STRATEGY_WATCH),
                                      new object[] { instanceId, fieldUpper },
                                      () => new OtsCellObservable(
                                          sessionValueFactory: () => {
                                              var dto = _realtimeApi.GetSnapshot(id);
                                              // The cell shows #WAITING until a snapshot for this
                                              // instance is in the cache.
                                              if (dto is null) return "#WAITING";
                                              return ExtractStrategyFields(dto, fieldUpper);
                                          },
                                          onUpdate: h => _realtimeApi.OnStrategiesCacheUpdated += h,
                                          offUpdate: h => _realtimeApi.OnStrategiesCacheUpdated -= h
                                      ));
    }

    [ExcelFunction(Description = "Spills a real-time consolidated matrix table of all live strategy instances.", Category = "Ralmezo.Strategy")]
    public static object OTS_STRATEGIES_SPILL_TABLE() => AuthService.IsAuthenticated
        ? ExcelAsyncUtil.Observe(nameof(OTS_STRATEGIES_SPILL_TABLE), StrategyCallerParams, () => new StrategiesObservable())
        : "#AUTH_REQUIRED";

    /// <summary>
    /// One constant key, so every cell calling the spill table shares a single
    /// StrategiesObservable.
    /// </summary>
    private static readonly string[] StrategyCallerParams = ["LIVE_STRATEGIES_STREAM"];

    [ExcelFunction(Description = "Returns a list of all valid Strategy fields for dropdowns.", Category = "Ralmezo.Strategy")]
    public static object[,] OTS_STRATEGY_FIELDS()
    {
        // Filtering with Unknown.ToString() ties the excluded name to the enum member. The result
        // is an n×1 column.
        var fields = Enum.GetNames(typeof(RtdStrategyFields)).Where( f => f != RtdStrategyFields.Unknown.ToString()).ToArray();
        var data = new object[fields.Length, 1];

        for (int i = 0; i < fields.Length; i++)
            data[i, 0] = fields[i];

        return data;
    }

    private static object ExtractStrategyFields(StrategyInstanceStatusDto dto, string rawField) {
        
        // The upper-cased name from the watch parses back here because matching ignores case.
        var success = Enum.TryParse<RtdStrategyFields>(rawField, true, out var field);
        if (!success) return "#INVALID_FIELD";

        return field switch
        {
            RtdStrategyFields.Name => dto.StrategyInstanceName,
            RtdStrategyFields.UnrealizedPnL => (double)dto.UnrealizedPnl.GetValueOrDefault(),
            RtdStrategyFields.RealizedPnL => (double)dto.RealizedPnl.GetValueOrDefault(),
            RtdStrategyFields.Status => dto.Status,
            RtdStrategyFields.TtlTrades => dto.TotalTradesCount,
            RtdStrategyFields.TtlOrders => dto.OpenOrdersCount,
            _ => "#INVALID_FIELD"
        };
    }
    #region Field Constant Wrappers (For Excel Dropdown Menus)

    /// <summary>
    /// Each wrapper returns the enum member name, which OTS_STRATEGY_WATCH accepts as its field
    /// argument.
    /// </summary>
    [ExcelFunction(Description = "Field constant: Strategy Realized PnL.", Category = "Ralmezo.Strategy.Constants")]
    public static string FIELD_REALIZED_PNL() => RtdStrategyFields.RealizedPnL.ToString();

    [ExcelFunction(Description = "Field constant: Strategy Unrealized PnL.", Category = "Ralmezo.Strategy.Constants")]
    public static string FIELD_UNREALIZED_PNL() => RtdStrategyFields.UnrealizedPnL.ToString();


    [ExcelFunction(Description = "Field constant: Strategy operational status.", Category = "Ralmezo.Strategy.Constants")]
    public static string FIELD_STRATEGY_STATUS() => RtdStrategyFields.Status.ToString();

    [ExcelFunction(Description = "Field constant: Total executed trades.", Category = "Ralmezo.Strategy.Constants")]
    public static string FIELD_TOTAL_TRADES() => RtdStrategyFields.TtlTrades.ToString();

    [ExcelFunction(Description = "Field constant: Total sent orders.", Category = "Ralmezo.Strategy.Constants")]
    public static string FIELD_TOTAL_ORDERS() => RtdStrategyFields.TtlOrders.ToString();

    #endregion Field Constant Wrappers

}
