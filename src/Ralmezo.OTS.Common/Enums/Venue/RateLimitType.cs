namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Defines the type/category of a rate limit received from venue.
/// </summary>
public enum RateLimitType
{
    /// <summary>
    /// There is no Empty member, so an unset type reads as RequestWeight (0).
    /// </summary>
    RequestWeight,
    Orders,                    
    RawRequests                // Pure volume count (e.g., Binance RAW_REQUESTS)
}
