namespace Ralmezo.OTS.Common.Enums.Monitoring;

/// <summary>
/// Defines the severity levels for alerts in the monitoring system.
/// </summary>
public enum AlertLevel
{
    Empty = 0,
    /// <summary>
    /// Values rise with severity from Debuger 1 to Critical 5, so levels compare numerically.
    /// </summary>
    Debuger,        // Information - no action needed
    Info,           // Information - no action needed
    Warning,        // Requires attention
    Error,          // Requires immediate attention
    Critical        // Requires immediate attention
}
