namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Defines the level at which a rate limit applies.
/// </summary>
public enum RateLimitScope
{
    /// <summary>
    /// Empty (0) and Unknown (7) are separate: an unset scope reads as Empty, while Unknown is an
    /// explicit member.
    /// </summary>
    Empty,
    Global,         // Global across the entire trading venue (e.g., Binance IP Limits)
    ApiKey,         // Assigned to a specific API Key (e.g., Binance UID Limits)
    Account,        // Assigned to a specific trading account (e.g., Deribit Private Requests)
    FixSession,     // Assigned to a specific FIX session
    Endpoint,       // Local limit applied by our system wrapper for specific routes
    IpAddress,      // Specific to an IP address (e.g., Bitget API limits)
    Unknown
}
