namespace Ralmezo.OTS.Common.Enums.Trading;

/// <summary>
/// Represents the side of the market aggressing.
/// </summary>
public enum TradeDirection
{
    /// <summary>
    /// Empty (0) and Unspecified (3) are separate members. An unset direction reads as Empty.
    /// </summary>
    Empty,
    Buy,
    Sell,
    Unspecified
}
