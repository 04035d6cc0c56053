/*
 * Provides Excel worksheet functions for venue connector health: a spilled status board, a live
 * cell for one venue and field, a vertical list of field names, and constant functions that return
 * field names. The live functions go through ExcelAsyncUtil.Observe, which keys each subscription
 * on the function name plus its caller parameters, so cells with the same key share one
 * observable. The watch cell re-reads the realtime API's connector cache whenever that cache
 * raises its update event. The board and watch functions return an error string without
 * subscribing when the user is not authenticated.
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
public static class ConnectorFunctions
{
    /// <summary>
    /// Resolved once when the class initializes and shared by every watch cell; its connector cache
    /// and update event feed all live values.
    /// </summary>
    static readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();
    /// <summary>
    /// The fixed parameter array gives every spill-table call the same subscription key, so all
    /// such cells share one board observable.
    /// </summary>
    static readonly string[] CallerParametersArray = { "VENUE_CONNECTORS_STREAM" };

    [ExcelFunction(
        Description = "Spills a real-time matrix status board of all live venue gateway connectors sub-services health.",
        Category = "Ralmezo.Infrastructure")]
    public static object OTS_CONNECTORS_SPILL_TABLE()
    {
        // This check runs before Observe, so no subscription is created while signed out and the
        // cell shows a plain text error.
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        return ExcelAsyncUtil.Observe("OTS_CONNECTORS_SPILL_TABLE", CallerParametersArray, () => new ConnectorsObservable());
    }

    [ExcelFunction(
        Description = "Returns real-time gateway connector health diagnostics data. Use OTS_CONNECTOR_FIELDS() for fields.",
        Category = "Ralmezo.Infrastructure")]
    public static object OTS_CONNECTOR_WATCH(
        [ExcelArgument(Description = "The human-readable description name of the target venue.")] string venueName,
        [ExcelArgument(Description = "Field name token string or corporate enum constant.")] string field)
    {
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        if (string.IsNullOrWhiteSpace(venueName))
        {
            return "#VENUE_MISSING";
        }

        // Parsing ignores case; a numeric string such as "99" also parses, reaches
        // ExtractConnectorFields as "99" and falls to its default "#INVALID_FIELD".
        if (string.IsNullOrWhiteSpace(field) || !Enum.TryParse<RtdConnectorFields>(field, true, out var parsedField) || parsedField == RtdConnectorFields.Unknown)
        {
            return "#INVALID_FIELD";
        }

        // Normalizing to the canonical enum name makes "marketdatastatus" and "MarketDataStatus"
        // produce the same key "MARKETDATASTATUS", so those cells share a subscription.
        var fieldUpper = parsedField.ToString().ToUpperInvariant();
        // The upper-cased name is used both in the key and in the cache lookup, so "btc" and "BTC"
        // watch the same connector.
        string venueUpper = venueName.ToUpperInvariant();
        object[] callerParams = { venueUpper, fieldUpper };
        
        return ExcelAsyncUtil.Observe(
            "OTS_CONNECTOR_WATCH",
            callerParams,
            () => new OtsCellObservable(
                sessionValueFactory: () => 
                {
                    // Runs on every cache update; a null result means the venue is not in the
                    // cache yet, so the cell shows "#WAITING" until it appears.
                    var dto = _realtimeApi.GetConnectorByVenueName(venueUpper);
                    if (dto == null)
                    {
                        return "#WAITING";
                    }
                    return ExtractConnectorFields(dto, fieldUpper);
                },
                onUpdate: (Action handler) => { _realtimeApi.OnConnectorsCacheUpdated += handler; },
                offUpdate: (Action handler) => { _realtimeApi.OnConnectorsCacheUpdated -= handler; }
            )
        );
    }

    [ExcelFunction(
        Description = "Returns a list of all valid Connector health sub-service fields for dropdowns.",
        Category = "Ralmezo.Infrastructure")]
    public static object[,] OTS_CONNECTOR_FIELDS()
    {
        // Enum.GetNames returns names ordered by underlying value; Unknown is dropped because the
        // watch function rejects it.
        var fields = Enum.GetNames<RtdConnectorFields>().Where(f => f != RtdConnectorFields.Unknown.ToString()).ToArray();
        // An n-by-1 array makes Excel spill the names down one column.
        var result = new object[fields.Length, 1];
        for (int i = 0; i < fields.Length; i++)
        {
            result[i, 0] = fields[i];
        }
        return result;
    }

    /// <summary>
    /// Receives the upper-cased name from the watch function, which is why it parses again with
    /// case ignored.
    /// </summary>
    private static object ExtractConnectorFields(ConnectorHealthDto dto, string rawField)
    {
        if (!Enum.TryParse<RtdConnectorFields>(rawField, true, out var field))
        {
            return "#INVALID_FIELD";
        }

        // OrderManagementStatus and WalletStatus fall back to "-" when null, IsOperational becomes
        // "YES" or "NO", and LastHeartbeat prints to milliseconds, for example "2024-01-02
        // 03:04:05.678", or "Never" when absent.
        return field switch
        {
            RtdConnectorFields.VenueId => dto.VenueId.ToString(),
            RtdConnectorFields.VenueName => dto.VenueName,
            RtdConnectorFields.InstanceId => dto.InstanceId.ToString(),
            RtdConnectorFields.InstanceName => dto.InstanceName,
            RtdConnectorFields.ServiceStatus => dto.ServiceStatus,
            RtdConnectorFields.CacheManagerStatus => dto.CacheManagerStatus,
            RtdConnectorFields.MarketDataStatus => dto.MarketDataStatus,
            RtdConnectorFields.VenueInfoStatus => dto.VenueInfoStatus,
            RtdConnectorFields.OrderManagementStatus => dto.OrderManagementStatus ?? "-",
            RtdConnectorFields.WalletStatus => dto.WalletStatus ?? "-",
            RtdConnectorFields.IsOperational => dto.IsOperational ? "YES" : "NO",
            RtdConnectorFields.LastHeartbeat => dto.LastHeartbeat.HasValue ? dto.LastHeartbeat.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : "Never",
            _ => "#INVALID_FIELD"
        };
    }

    /// <summary>
    /// Each constant returns an enum name to pass as the field argument; fields without a constant
    /// can be typed directly or taken from OTS_CONNECTOR_FIELDS.
    /// </summary>
    [ExcelFunction(Description = "Field constant: Associated execution venue unique GUID.", Category = "Ralmezo.Infrastructure.Constants")]
    public static string FIELD_CONNECTOR_VENUE_ID() => RtdConnectorFields.VenueId.ToString();

    [ExcelFunction(Description = "Field constant: Descriptive gateway name.", Category = "Ralmezo.Infrastructure.Constants")]
    public static string FIELD_CONNECTOR_VENUE_NAME() => RtdConnectorFields.VenueName.ToString();

    [ExcelFunction(Description = "Field constant: Root operational orchestration container status.", Category = "Ralmezo.Infrastructure.Constants")]
    public static string FIELD_CONNECTOR_SERVICE_STATUS() => RtdConnectorFields.ServiceStatus.ToString();

    [ExcelFunction(Description = "Field constant: High-speed live Market Data pipe connection health feed.", Category = "Ralmezo.Infrastructure.Constants")]
    public static string FIELD_CONNECTOR_MARKET_DATA() => RtdConnectorFields.MarketDataStatus.ToString();

    [ExcelFunction(Description = "Field constant: Private Order Entry and management execution pipeline lane health.", Category = "Ralmezo.Infrastructure.Constants")]
    public static string FIELD_CONNECTOR_ORDER_MGMT() => RtdConnectorFields.OrderManagementStatus.ToString();

    [ExcelFunction(Description = "Field constant: Custodial or exchange spot wallet balance tracking ledger health.", Category = "Ralmezo.Infrastructure.Constants")]
    public static string FIELD_CONNECTOR_WALLET() => RtdConnectorFields.WalletStatus.ToString();

    [ExcelFunction(Description = "Field constant: Core business capability operational indicator switch.", Category = "Ralmezo.Infrastructure.Constants")]
    public static string FIELD_CONNECTOR_IS_OPERATIONAL() => RtdConnectorFields.IsOperational.ToString();

    [ExcelFunction(Description = "Field constant: High-precision UTC round-trip network heartbeat timestamp.", Category = "Ralmezo.Infrastructure.Constants")]
    public static string FIELD_CONNECTOR_LAST_HEARTBEAT() => RtdConnectorFields.LastHeartbeat.ToString();
}
