/*
 * Exposes per-portfolio position data to Excel. OTS_POSITIONS_SPILL_TABLE streams a
 * PositionsObservable under one fixed key once the user is authenticated. OTS_POSITION_WATCH
 * validates a portfolio GUID and a RtdPositionFields name, then observes an OtsCellObservable.
 * That observable reads the portfolio from the shared RealtimeApiService and is tied to its
 * portfolio cache event, the same data and event the portfolio watch uses. ExtractPortfolioFields
 * takes the first asset exposure or cash balance from that portfolio and returns the field. The
 * FIELD_ functions and OTS_POSITION_FIELDS supply the field names it accepts.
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
public static class PositionFunctions
{
    /// <summary>
    /// Resolved once, on first use of the class, and every watch cell reads through it.
    /// </summary>
    private static readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();

    [ExcelFunction(Description = "Spills a high-speed unified inventory table of all cash balances and asset exposures across operational venues.", Category = "Ralmezo.Portfolio")]
    public static object OTS_POSITIONS_SPILL_TABLE() => AuthService.IsAuthenticated
        ? ExcelAsyncUtil.Observe(nameof(OTS_POSITIONS_SPILL_TABLE), CallerParametersArray, () => new PositionsObservable())
        : "#AUTH_REQUIRED";

    /// <summary>
    /// ExcelAsyncUtil.Observe keys observables by function name and these parameters, so all cells
    /// calling the spill table share one PositionsObservable.
    /// </summary>
    private static readonly string[] CallerParametersArray = ["PORTFOLIO_BALANCES_STREAM"];

    [ExcelFunction(Description = "Returns real-time individual position and inventory data. Use OTS_POSITION_FIELDS() to see available fields.", Category = "Ralmezo.Portfolio")]
    public static object OTS_POSITION_WATCH(
        [ExcelArgument(Description = "The unique portfolio identifier GUID string.")] string portfolioId,
        [ExcelArgument(Description = "Field name token string or corporate enum constant.")] string field)
    {
        if (!AuthService.IsAuthenticated) return "#AUTH_REQUIRED";

        if (string.IsNullOrWhiteSpace(portfolioId)) return "#ID_MISSING";
        // The parse ignores case, and numeric text also parses. An undefined number passes this
        // check only to become #INVALID_FIELD in ExtractPortfolioFields.
        if (string.IsNullOrWhiteSpace(field) || !Enum.TryParse<RtdPositionFields>(field, true, out var parsedField) || parsedField == RtdPositionFields.Unknown)
            return "#INVALID_FIELD";

        // This check is only reached once the field is valid, so the field error wins when both
        // arguments are bad.
        if (!Guid.TryParse(portfolioId, out var id)) return "#INVALID_ID";

        // Upper-casing makes differently cased field names share an observable key. Because nameof
        // gives this function its own key, a position watch never shares an observable with
        // OTS_PORTFOLIO_WATCH on the same id.
        var fieldUpper = parsedField.ToString().ToUpperInvariant();

        return ExcelAsyncUtil.Observe(nameof(OTS_POSITION_WATCH), new object[] { portfolioId, fieldUpper }, () =>
            new OtsCellObservable(
                sessionValueFactory: () => {
                    // Positions come from the portfolio snapshot rather than from a separate
                    // lookup, and #WAITING shows until that portfolio is cached.
                    var dto = _realtimeApi.GetPortfolio(id);
                    if (dto is null) return "#WAITING";
                    return ExtractPortfolioFields(dto, fieldUpper);
                },
                onUpdate: handler => _realtimeApi.OnPortfolioCacheUpdated += handler,
                offUpdate: handler => _realtimeApi.OnPortfolioCacheUpdated -= handler
            ));
    }

    [ExcelFunction(Description = "Returns a list of all valid Position inventory fields for dropdowns.", Category = "Ralmezo.Portfolio")]
    public static object[,] OTS_POSITION_FIELDS()
    {
        // Returns all names but Unknown, as one column that can serve as a dropdown source.
        var fields = Enum.GetNames(typeof(RtdPositionFields)).Where(f => f != "Unknown").ToArray();
        var data = new object[fields.Length, 1];
        for (int i = 0; i < fields.Length; i++) data[i, 0] = fields[i];
        return data;
    }

    /// <summary>
    /// The field arrives already upper-cased, and the parse here ignores case. The portfolio's first
    /// asset exposure answers, or its first cash balance when it holds no asset.
    /// </summary>
    private static object ExtractPortfolioFields(RmsPortfolioTelemetryDto dto, string rawField)
    {
        if (!Enum.TryParse<RtdPositionFields>(rawField, true, out var field)) return "#INVALID_FIELD";
        // Only the first entry of each collection is used, and a null or empty collection counts
        // as absent.
        var cash = dto.CashBalances?.FirstOrDefault();
        var asset = dto.AssetExposures?.FirstOrDefault();
        // From here on at least one of cash and asset is set. The cash! dereferences in the switch
        // rely on this whenever asset is null.
        if (cash is null && asset is null) return "#NO_POSITION";
        return field switch
        {
            RtdPositionFields.VenueId => (asset?.VenueId ?? cash!.VenueId).ToString(),
            RtdPositionFields.VenueName => asset?.VenueName ?? cash!.VenueName,
            RtdPositionFields.Currency => cash?.Currency ?? "-",
            RtdPositionFields.Ticker => asset?.Ticker ?? cash!.Currency,
            RtdPositionFields.Type => asset?.Type ?? cash!.Type,
            RtdPositionFields.Side => asset?.Side ?? cash!.Side,
            RtdPositionFields.Reserved => (double)(asset?.Reserved ?? cash!.Reserved),
            RtdPositionFields.Available => (double)(asset?.Available ?? cash!.Available),
            RtdPositionFields.AveragePrice => (double)(asset?.AveragePrice ?? 0m),
            RtdPositionFields.LastPrice => (double)(asset?.LastPrice ?? 0m),
            _ => "#INVALID_FIELD"
        };
    }

    #region Field Constant Wrappers (For Excel Dropdown Menus)

    /// <summary>
    /// Each wrapper returns its enum member's name, which OTS_POSITION_WATCH parses back to the
    /// same field.
    /// </summary>
    [ExcelFunction(Description = "Field constant: Associated execution venue unique GUID.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_VENUE_ID() => RtdPositionFields.VenueId.ToString();

    [ExcelFunction(Description = "Field constant: Descriptive clearing network venue gateway name.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_VENUE_NAME() => RtdPositionFields.VenueName.ToString();
    
    [ExcelFunction(Description = "Field constant: ISO 4217 standard currency code mapping.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_CURRENCY() => RtdPositionFields.Currency.ToString();
    
    [ExcelFunction(Description = "Field constant: Human-readable security identification ticker string.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_TICKER() => RtdPositionFields.Ticker.ToString();
    
    [ExcelFunction(Description = "Field constant: Operational accounting classification layout type.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_TYPE() => RtdPositionFields.Type.ToString();
    
    [ExcelFunction(Description = "Field constant: Dynamic market directional exposure vector (Long/Short/Flat).", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_SIDE() => RtdPositionFields.Side.ToString();
    
    [ExcelFunction(Description = "Field constant: Temporary quantity volume currently locked by pending orders.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_RESERVED() => RtdPositionFields.Reserved.ToString();

    [ExcelFunction(Description = "Field constant: Clean net disposable volume ready to sustain transactions.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_AVAILABLE() => RtdPositionFields.Available.ToString();

    [ExcelFunction(Description = "Field constant: Volume-weighted algebraic average purchase price.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_AVG_PRICE() => RtdPositionFields.AveragePrice.ToString();

    [ExcelFunction(Description = "Field constant: Last observed mark-to-market execution ticker price.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_POSITION_LAST_PRICE() => RtdPositionFields.LastPrice.ToString();

    #endregion Field Constant Wrappers
}
