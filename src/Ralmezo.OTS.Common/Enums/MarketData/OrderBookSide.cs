namespace Ralmezo.OTS.Common.Enums.MarketData;

/// <summary>
/// Represents the side of an order book, either Bid or Ask.
/// </summary>
public enum OrderBookSide
{
    /// <summary>
    /// Both is 3, a plain value rather than Bid | Ask; this enum is not [Flags].
    /// </summary>
    Empty,
    Bid,
    Ask,
    Both
}
