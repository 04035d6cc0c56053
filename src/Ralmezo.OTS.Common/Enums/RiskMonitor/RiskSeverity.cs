namespace Ralmezo.OTS.Common.Enums.RiskMonitor;

/// <summary>
/// Defines the severity level of an evaluated risk violation.
/// </summary>
public enum RiskSeverity
{
    /// <summary>
    /// Low is 0, so an unset severity reads as Low. Values rise with severity.
    /// </summary>
    Low,
    Medium,
    High,
    Critical
}
