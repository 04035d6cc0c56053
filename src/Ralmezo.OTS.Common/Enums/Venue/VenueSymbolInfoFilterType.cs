namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Defines the symbol filter types, explicitly covering all constraint 
/// types supported by major crypto and fiat venues.
/// </summary>
public enum VenueSymbolInfoFilterType
{
    /// <summary>
    /// Empty is 0 and PERCENT_PRICE is 7 by position.
    /// </summary>
    Empty,
    PRICE_FILTER,
    LOT_SIZE,
    MIN_NOTIONAL,
    MAX_NOTIONAL,
    MAX_NUM_ORDERS,
    MAX_NUM_ALGO_ORDERS,
    PERCENT_PRICE
}
