/*
 * Exposes portfolio risk data to Excel as worksheet functions. Each streaming entry point first
 * checks AuthService.IsAuthenticated and returns #AUTH_REQUIRED when it fails. The table function
 * hands ExcelAsyncUtil.Observe a PortfolioObservable. The watch function validates its inputs and
 * builds an OtsCellObservable whose value factory reads one portfolio from the shared
 * RealtimeApiService and maps the requested field through ExtractPortfolioFields. The FIELD_
 * functions return enum names that the watch accepts back as its field argument, and
 * OTS_PORTFOLIO_FIELDS lists the same names for dropdowns.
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
public static class PortfolioFunctions
{
    /// <summary>
    /// Resolved once, when the class is first used, and shared by every cell observable built here.
    /// </summary>
    private static readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();

    [ExcelFunction(Description = "Spills a real-time consolidated matrix table of all active portfolios limits and allocations grouped by venue symbols.", Category = "Ralmezo.Portfolio")]
    public static object OTS_PORTFOLIOS_SPILL_TABLE() => AuthService.IsAuthenticated
        ? ExcelAsyncUtil.Observe(nameof(OTS_PORTFOLIOS_SPILL_TABLE), CallerParameters, () => new PortfolioObservable())
        : "#AUTH_REQUIRED";

    /// <summary>
    /// A fixed key: ExcelAsyncUtil.Observe identifies observables by function name plus these
    /// parameters, so every cell calling OTS_PORTFOLIOS_SPILL_TABLE shares one PortfolioObservable.
    /// </summary>
    private static readonly string[] CallerParameters = ["PORTFOLIO_LIMITS_STREAM"];

    [ExcelFunction(Description = "Returns real-time portfolio metrics data. Use OTS_PORTFOLIO_FIELDS() for fields.", Category = "Ralmezo.Portfolio")]
    public static object OTS_PORTFOLIO_WATCH(
        [ExcelArgument(Description = "The unique portfolio identifier GUID string.")] string portfolioId,
        [ExcelArgument(Description = "Field name token string or corporate enum constant.")] string field)
    {
        if (!AuthService.IsAuthenticated) return "#AUTH_REQUIRED";

        if (string.IsNullOrWhiteSpace(portfolioId)) return "#ID_MISSING";
        // The parse ignores case and also accepts numeric text, and Unknown is rejected. A number
        // such as "99" passes here, upper-cases to "99" and later yields #INVALID_FIELD from the
        // switch.
        if (string.IsNullOrWhiteSpace(field) || !Enum.TryParse<RtdPortfolioFields>(field, true, out var parsedField) || parsedField == RtdPortfolioFields.Unknown)
            return "#INVALID_FIELD";

        // The GUID is checked only after the field, so when both the field and the id are bad the
        // cell reports #INVALID_FIELD.
        if (!Guid.TryParse(portfolioId, out var id)) return "#INVALID_ID";

        // Normalising the field means "cantrade" and "CanTrade" map to the same observable key.
        // The id stays as typed, so different spellings of one GUID get separate observables.
        var fieldUpper = parsedField.ToString().ToUpperInvariant();

        return ExcelAsyncUtil.Observe(nameof(OTS_PORTFOLIO_WATCH), new object[] { portfolioId, fieldUpper }, () =>
            new OtsCellObservable(
                sessionValueFactory: () => {
                    var dto = _realtimeApi.GetPortfolio(id);
                    // The cell shows #WAITING until the cache holds a portfolio with this id.
                    if (dto is null) return "#WAITING";
                    return ExtractPortfolioFields(dto, fieldUpper);
                },
                onUpdate: handler => _realtimeApi.OnPortfolioCacheUpdated += handler,
                offUpdate: handler => _realtimeApi.OnPortfolioCacheUpdated -= handler
            ));
    }

    [ExcelFunction(Description = "Returns a list of all valid Portfolio risk fields for dropdowns.", Category = "Ralmezo.Portfolio")]
    public static object[,] OTS_PORTFOLIO_FIELDS()
    {
        // Returns every enum name except Unknown, one per row, as an n×1 vertical array.
        var fields = Enum.GetNames(typeof(RtdPortfolioFields)).Where(f => f != "Unknown").ToArray();
        var data = new object[fields.Length, 1];
        for (int i = 0; i < fields.Length; i++) data[i, 0] = fields[i];
        return data;
    }

    private static object ExtractPortfolioFields(RmsPortfolioTelemetryDto dto, string rawField)
    {
        // The upper-cased name from the watch function parses back here because the parse ignores
        // case. GUIDs become strings, decimals become doubles and booleans pass through unchanged.
        if (!Enum.TryParse<RtdPortfolioFields>(rawField, true, out var field)) return "#INVALID_FIELD";
        return field switch
        {
            RtdPortfolioFields.TraderId => dto.TraderId.ToString(),
            RtdPortfolioFields.PortfolioId => dto.PortfolioId.ToString(),
            RtdPortfolioFields.PortfolioName => dto.PortfolioName,
            RtdPortfolioFields.CanTrade => dto.CanTrade,
            RtdPortfolioFields.IsActive => dto.IsActive,
            RtdPortfolioFields.MaxNotionalLimit => (double)dto.MaxNotionalLimit,
            RtdPortfolioFields.CurrentOpenNotional => (double)dto.CurrentOpenNotional,
            RtdPortfolioFields.MaxDailyVolumeLimit => (double)dto.MaxDailyVolumeLimit,
            RtdPortfolioFields.CurrentDailyVolumeSpent => (double)dto.CurrentDailyVolumeSpent,
            _ => "#INVALID_FIELD"
        };
    }

    #region Field Constant Wrappers (For Excel Dropdown Menus)

    /// <summary>
    /// Each wrapper returns the enum member's name, which OTS_PORTFOLIO_WATCH parses back into the
    /// same field.
    /// </summary>
    [ExcelFunction(Description = "Field constant: Portfolio Name corporate convention.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_PORTFOLIO_NAME() => RtdPortfolioFields.PortfolioName.ToString();
    
    [ExcelFunction(Description = "Field constant: Global order entry permission state indicator status.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_PORTFOLIO_CAN_TRADE() => RtdPortfolioFields.CanTrade.ToString();
    
    [ExcelFunction(Description = "Field constant: Engine operational activity state indicator status.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_PORTFOLIO_IS_ACTIVE() => RtdPortfolioFields.IsActive.ToString();
    
    [ExcelFunction(Description = "Field constant: Absolute single maximum allowed nominal exposure boundary ceiling.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_PORTFOLIO_MAX_NOTIONAL() => RtdPortfolioFields.MaxNotionalLimit.ToString();
    
    [ExcelFunction(Description = "Field constant: Current outstanding combined nominal market exposure allocation tracks.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_PORTFOLIO_OPEN_NOTIONAL() => RtdPortfolioFields.CurrentOpenNotional.ToString();
    
    [ExcelFunction(Description = "Field constant: Absolute cumulative sessional trading volume cap threshold limit.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_PORTFOLIO_MAX_DAILY_VOLUME() => RtdPortfolioFields.MaxDailyVolumeLimit.ToString();
    
    [ExcelFunction(Description = "Field constant: Total cumulative nominal financial volume consumed since last clearing run.", Category = "Ralmezo.Portfolio.Constants")]
    public static string FIELD_PORTFOLIO_VOLUME_SPENT() => RtdPortfolioFields.CurrentDailyVolumeSpent.ToString();

    #endregion
}
