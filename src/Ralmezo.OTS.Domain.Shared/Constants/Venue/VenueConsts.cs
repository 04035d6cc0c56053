/*
 * Limits and defaults for venue records: text length limits, a UTC default time zone, and minimum,
 * default and maximum values for timeouts, logon, ping, buffer, latency, book validity, retries
 * and rate limits, plus a fixed FIX heartbeat interval.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Venue;

public static class VenueConsts
{
    public const int VenueNameMaxLength = 50;
    public const int DisplayNameMaxLength = 100;
    public const int ConnectorAssemblyNameMaxLength = 150;
    public const int TimeZoneMaxLength = 50;
    public const string DefaultTimeZone = "UTC";

    /// <summary>
    /// Default values from CQGCEL.ini - Connection & Timeout Settings
    /// </summary>
    public const int MinTimeoutMs = 1000;
    /// <summary>
    /// Each setting below comes as a Min/Default/Max triple, and each default lies inside its
    /// range; for example, timeouts run 1000 ≤ 5000 ≤ 120000 ms.
    /// </summary>
    public const int DefaultTimeoutMs = 5000;
    public const int MaxTimeoutMs = 120000;
    /// <summary>
    /// Logon timeouts are measured in seconds, while the neighbouring timing values are in
    /// milliseconds.
    /// </summary>
    public const int MinLogonTimeoutSec = 5;
    public const int DefaultLogonTimeoutSec = 10;
    public const int MaxLogonTimeoutSec = 30;
    public const int MinPingIntervalMs = 5000;
    public const int DefaultPingIntervalMs = 30000;
    public const int MaxPingIntervalMs = 300000;
    public const int MinBufferSize = 1024;
    public const int DefaultBufferSize = 8192;
    /// <summary>
    /// 1048576 bytes is 1 MiB, and the default of 8192 is 8 KiB.
    /// </summary>
    public const int MaxBufferSize = 1048576;
    public const int MinLatencyMs = 50;
    public const int DefaultLatencyMs = 1000;
    public const int MaxLatencyMs = 10000;
    public const int MinBookValidityMs = 300;
    public const int DefaultBookValidityMs = 500;
    public const int MaxBookValidityMs = 60000;

    /// <summary>
    /// Default values from CQGCEL.ini - Order Processing Settings
    /// </summary>
    public const int MinRetryAttempts = 0;
    /// <summary>
    /// Because the minimum is 0, the range includes making no retries at all.
    /// </summary>
    public const int DefaultRetryAttempts = 3;
    public const int MaxRetryAttempts = 10;
    public const decimal DefaultCommissionRate = 0.0M;

    /// <summary>
    /// Default values from CQGCEL.ini - Rate Limiting Settings
    /// </summary>
    public const int MinBurstLimit = 1;
    /// <summary>
    /// The default burst limit of 120 is twice the default of 60 requests per second.
    /// </summary>
    public const int DefaultBurstLimit = 120;
    public const int MaxBurstLimit = 1100;
    public const int MinRequestsPerSecond = 1;
    public const int DefaultRequestsPerSecond = 60;
    public const int MaxRequestsPerSecond = 600;
    public const int MinOrdersPerSecond = 1;
    public const int DefaultOrdersPerSecond = 100;
    public const int MaxOrdersPerSecond = 500;

    /// <summary>
    /// Default values from CQGCEL.ini - FIX Session Settings
    /// </summary>
    public const int FixHeartbeatIntervalSec = 30;
}
