/*
 * Maps a connector status to a health severity. Healthy and Connected map to Healthy, and Degraded
 * maps to Degraded. Connecting and Disconnecting map to Warning.
 */
using Ralmezo.OTS.Common.Enums.Connector;
using Ralmezo.OTS.Common.Enums.Monitoring;

namespace Ralmezo.OTS.Common.Extensions.Monitoring;

/// <summary>
/// Extension methods for mapping status enums
/// </summary>
public static class StatusMappingExtensions
{
    /// <summary>
    /// Converts ConnectorStatus to HealthSeverity
    /// </summary>
    public static HealthSeverity ToHealthSeverity(ConnectorStatus status)
    {
        // The discard arm sends every other status to Critical, including undefined numeric
        // values.
        return status switch
        {
            ConnectorStatus.Healthy => HealthSeverity.Healthy,
            ConnectorStatus.Connected => HealthSeverity.Healthy,
            ConnectorStatus.Degraded => HealthSeverity.Degraded,
            ConnectorStatus.Connecting => HealthSeverity.Warning,
            ConnectorStatus.Disconnecting => HealthSeverity.Warning,
            _ => HealthSeverity.Critical
        };
    }
}
