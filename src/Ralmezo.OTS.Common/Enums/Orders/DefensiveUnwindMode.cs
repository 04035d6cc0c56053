/*
 * Unwind approaches; CancelThenMarket is 0 and therefore the default.
 */
namespace Ralmezo.OTS.Common.Enums.Orders;

public enum DefensiveUnwindMode
{
    CancelThenMarket,
    MarketOnly,
    AggressiveLimitWithinCap 
}
