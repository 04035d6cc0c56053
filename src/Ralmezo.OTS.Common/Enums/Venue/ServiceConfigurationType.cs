namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Represents the different types of service configurations that can be associated with a venue.
/// </summary>
public enum ServiceConfigurationType
{
    Empty,
    MarketData,
    VenueInfo,
    OrderManagement,
    WalletManager,
    /// <summary>
    /// All is 5, a plain value rather than a combination; this enum is not [Flags].
    /// </summary>
    All
}
