namespace Ralmezo.OTS.Common.Enums.Monitoring;

/// <summary>
/// Indicates the overall health status of the system or a component.
/// </summary>
public enum HealthStatus
{
    /// <summary>
    /// The system or component is operating normally.
    /// </summary>
    Healthy,
    
    /// <summary>
    /// The system or component is operating with some issues but is still functional.
    /// </summary>
    Degraded,
    
    /// <summary>
    /// The system or component is not operating properly and requires attention.
    /// </summary>
    Unhealthy
}
