/*
 * Units of measure for metric values. They are numbered implicitly from Nanoseconds at 0, so
 * default(MetricUnit) is Nanoseconds rather than Empty.
 */
namespace Ralmezo.OTS.Common.Enums.Monitoring;

/// <summary>
/// Defines units of measurement for metric values.
/// </summary>
public enum MetricUnit
{
    Nanoseconds,
    Microseconds,
    Milliseconds,
    Seconds,
    Minutes,
    Hours,
    Percentage,
    BasisPoints,
    Bytes,
    Kilobytes,
    Megabytes,
    Gigabytes,
    Terabytes,
    Count,
    Rate,
    RequestsPerSecond,
    OrdersPerSecond,
    MessagesPerSecond,
    USD,
    BTC,
    ETH,
    Currency,
    Pips,       
    Ticks,      
    Lots,       
    Contracts,  
    Mbps,
    Kbps,       
    PacketsPerSecond,
    CpuCores,
    ThreadCount,
    ConnectionCount,
    QueueDepth,
    Ratio,
    Score,
    Index,
    /// <summary>
    /// As the last member, Empty has the value 36, not 0.
    /// </summary>
    Empty
}
