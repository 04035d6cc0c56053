/*
 * Hedge direction; Empty is 0, Buy is 1 and Sell is 2.
 */
namespace Ralmezo.OTS.Common.Enums.Strategy;

public enum HedgeIntent
{
    Empty,
    Buy,
    Sell
}
