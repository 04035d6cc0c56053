namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Represents the legal and geographical regions for legal and compliance constraints on a trading venue.
/// </summary>
public enum VenueRegion
{
    /// <summary>
    /// Empty is 0. Global (1) is a real region value, distinct from unset.
    /// </summary>
    Empty,
    Global,
    Asia,
    Europe,
    NorthAmerica,
    SouthAmerica
};
