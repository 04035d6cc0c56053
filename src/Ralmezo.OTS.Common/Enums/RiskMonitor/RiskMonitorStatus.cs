namespace Ralmezo.OTS.Common.Enums.RiskMonitor;

/// <summary>
/// Represents the operational status of the Risk Monitoring System.
/// </summary>
public enum RiskMonitorStatus
{
    /// <summary>
    /// The risk monitor service is stopped.
    /// </summary>
    Stopped,
    
    /// <summary>
    /// The risk monitor service is initializing.
    /// </summary>
    Initializing,
    
    /// <summary>
    /// The risk monitor service is running normally.
    /// </summary>
    Running,
    
    /// <summary>
    /// The risk monitor service is in the process of stopping.
    /// </summary>
    Stopping,
    
    /// <summary>
    /// The risk monitor service has encountered an error.
    /// </summary>
    Error,
    
    /// <summary>
    /// The risk monitor service is running in a degraded state.
    /// </summary>
    Degraded
}
