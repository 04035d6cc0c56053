namespace Ralmezo.OTS.Common.Enums.Monitoring;

/// <summary>
/// Represents the operational lifecycle status of a monitoring engine loop.
/// </summary>
public enum HealthMonitorStatus
{
    /// <summary>
    /// Values are explicit and differ from RiskMonitorStatus, where Error is 4 and Degraded is 5.
    /// </summary>
    Stopped = 0,
    Initializing = 1,
    Running = 2,
    Stopping = 3,
    Degraded = 4,
    Error = 5
}
