namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Represents the market types supported by the trading venue.
/// </summary>
[Flags]

public enum VenueType
{
    Empty = 0,
    Spot = 1 << 0,
    Futures = 1 << 1,
    Derivatives = 1 << 2,
    P2P = 1 << 3,
    /// <summary>
    /// All is 15, the bits 1, 2, 4 and 8. Extend it when adding a type.
    /// </summary>
    All = Spot | Futures | Derivatives | P2P
}
