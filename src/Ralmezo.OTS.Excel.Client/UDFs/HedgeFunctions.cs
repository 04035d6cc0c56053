/*
 * Exposes Excel worksheet functions over the single hedge snapshot held by the realtime API
 * service. OTS_HEDGE_WATCH checks authentication, parses the field name against RtdHedgeFields and
 * hands Excel-DNA an observable keyed by the normalised field. That observable's value factory
 * reads the current hedge DTO and maps the field to a cell value through ExtractHedgeFields.
 * OTS_HEDGE_FIELDS lists the accepted names for dropdowns, and the FIELD_ functions return those
 * names so formulas can pass them instead of typed text. The container holding the realtime
 * service must be built before any function here is first called.
 */
using ExcelDna.Integration;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Enums;
using Ralmezo.OTS.Excel.Client.RTD;
using Ralmezo.OTS.Excel.Client.Services;
using System;
using System.Linq;
using System.Runtime.Versioning;

namespace Ralmezo.OTS.Excel.Client.UDFs;

[SupportedOSPlatform("windows")]
public static class HedgeFunctions
{
    /// <summary>
    /// Resolved once on first use of the class; the container must be ready before any hedge
    /// function is called.
    /// </summary>
    static readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();

    /// <summary>
    /// Takes no venue or symbol argument, because the service holds one hedge snapshot and the
    /// field alone selects the value.
    /// </summary>
    [ExcelFunction(
        Description = "Returns real-time hedge data. Tips: Use OTS_HEDGE_FIELDS() to see available fields.",
        Category = "Ralmezo.Hedge")]
    public static object OTS_HEDGE_WATCH(
        [ExcelArgument(Description = "Field name (string or constant)")] string field)
    {
        // Checked on every recalculation, before any observable exists; an unauthenticated cell
        // shows the text #AUTH_REQUIRED rather than an Excel error value.
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // Case-insensitive parse; Unknown is rejected explicitly so it never reaches the
        // observable.
        if (string.IsNullOrWhiteSpace(field) || !Enum.TryParse<RtdHedgeFields>(field, true, out var parsedField) || parsedField == RtdHedgeFields.Unknown)
        {
            return "#INVALID_FIELD";
        }

        // Normalised name is the sole key parameter, so all cells watching one field share a
        // single observable.
        var fieldUpper = parsedField.ToString().ToUpperInvariant();
        // The observable receives matching add and remove delegates for OnHedgeCacheUpdated, so it
        // has the means to detach the same handler it attached.
        return ExcelAsyncUtil.Observe(
            "OTS_HEDGE_WATCH",
            new object[] { fieldUpper },
            () => new OtsCellObservable(
                sessionValueFactory: () => 
                {
                    // Re-read on each hedge cache update; #WAITING is shown until the first
                    // snapshot arrives.
                    var dto = _realtimeApi.GetHedge();
                    if (dto == null)
                    {
                        return "#WAITING";
                    }
                    // The field name captured when the observable was created is reused on every
                    // update, so one observable always maps the same field.
                    return ExtractHedgeFields(dto, fieldUpper);
                },
                onUpdate: (Action handler) => { _realtimeApi.OnHedgeCacheUpdated += handler; },
                offUpdate: (Action handler) => { _realtimeApi.OnHedgeCacheUpdated -= handler; }
            )
        );
    }

    [ExcelFunction(
        Description = "Returns a list of all valid Hedge fields for dropdowns.",
        Category = "Ralmezo.Hedge")]
    public static object[,] OTS_HEDGE_FIELDS()
    {
        // Unknown is excluded so the listed names match what OTS_HEDGE_WATCH accepts.
        var fields = Enum.GetNames<RtdHedgeFields>().Where(f => f != RtdHedgeFields.Unknown.ToString()).ToArray();
        // Shaped n-by-1 so the names spill down a single column, one per row, ordered by enum
        // value.
        var result = new object[fields.Length, 1];
        for (int i = 0; i < fields.Length; i++)
        {
            result[i, 0] = fields[i];
        }
        return result;
    }

    /// <summary>
    /// The rawField argument arrives already upper-cased, e.g. "SPOTPRICE", and still parses back
    /// to SpotPrice because parsing ignores case.
    /// </summary>
    private static object ExtractHedgeFields(HedgeExposureDto dto, string rawField)
    {
        if (!Enum.TryParse<RtdHedgeFields>(rawField, true, out var field))
        {
            return "#INVALID_FIELD";
        }

        // Numeric fields are cast to double so Excel receives numbers, not text, and they can be
        // used in calculations.
        return field switch
        {
            RtdHedgeFields.Ticker => dto.Ticker,
            RtdHedgeFields.ForwardPoints => (double)dto.ForwardPoints,
            RtdHedgeFields.LastTradePrice => (double)dto.LastTradePrice,
            RtdHedgeFields.SpotPrice => (double)dto.SpotPrice,
            RtdHedgeFields.Exposure => (double)dto.NetExposure,
            RtdHedgeFields.Status => dto.Status,
            _ => "#INVALID_FIELD"
        };
    }

    /// <summary>
    /// Each constant returns the enum name with its own casing; e.g. FIELD_FORWARD_POINTS() yields
    /// "ForwardPoints", which OTS_HEDGE_WATCH normalises to the same key as a typed
    /// "forwardpoints".
    /// </summary>
    [ExcelFunction(
        Description = "Field constant: Represents the asset ticker symbol (e.g., WDOF30).",
        Category = "Ralmezo.Hedge.Constants")]
    public static string FIELD_TICKER() => RtdHedgeFields.Ticker.ToString();

    [ExcelFunction(
        Description = "Field constant: Represents the manual adjustment in points used for Spot BRL calculation.",
        Category = "Ralmezo.Hedge.Constants")]
    public static string FIELD_FORWARD_POINTS() => RtdHedgeFields.ForwardPoints.ToString();

    [ExcelFunction(
        Description = "Field constant: Represents the last traded price of the hedge symbol.",
        Category = "Ralmezo.Hedge.Constants")]
    public static string FIELD_LAST_TRADE_PRICE() => RtdHedgeFields.LastTradePrice.ToString();

    [ExcelFunction(
        Description = "Field constant: Represents the calculated spot BRL price used for currency exposure.",
        Category = "Ralmezo.Hedge.Constants")]
    public static string FIELD_SPOT_PRICE() => RtdHedgeFields.SpotPrice.ToString();

    /// <summary>
    /// Selects the DTO's NetExposure value, which ExtractHedgeFields returns as a double.
    /// </summary>
    [ExcelFunction(
        Description = "Field constant: Represents the total net exposure managed by the hedge engine.",
        Category = "Ralmezo.Hedge.Constants")]
    public static string FIELD_EXPOSURE() => RtdHedgeFields.Exposure.ToString();

    [ExcelFunction(
        Description = "Field constant: Represents the operational health status of the hedge (Active, Throttled, Error).",
        Category = "Ralmezo.Hedge.Constants")]
    public static string FIELD_STATUS() => RtdHedgeFields.Status.ToString();
}
