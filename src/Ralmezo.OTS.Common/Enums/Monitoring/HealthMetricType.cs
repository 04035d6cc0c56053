namespace Ralmezo.OTS.Common.Enums.Monitoring;

/// <summary>
/// Defines the different types of performance metrics.
/// </summary>
public enum HealthMetricType
{
    /// <summary>
    /// MarketDataLatency is 0, so an unset metric type reads as latency. Other is 7.
    /// </summary>
    MarketDataLatency,
    CpuUsage,
    MemoryUsage,
    OrderExecutionLatency,
    VenueApiLatency,
    ErrorRate,
    Uptime,
    Other
}
