/*
 * Market phases with fixed values; Unspecified is 0 and the default.
 */
namespace Ralmezo.OTS.Common.Enums.MarketData;

public enum MarketState
{
    Unspecified = 0,
    Open = 1,
    Pause = 2,
    Close = 3,
    Forbidden = 4,
    Preopen = 5,
    FinalClosingCall = 6
}
