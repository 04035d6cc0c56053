namespace Ralmezo.OTS.Common.Enums.Orders;

/// <summary>
/// Represents the type of order to be executed on the trading venue.
/// Classification includes market, limit, stop, take-profit, and advanced routing types.
/// </summary>
public enum OrderType
{
    /// <summary>
    /// Values follow position: Limit is 1, Market is 2 and TakeProfitLimit is 8. Append new types
    /// to keep them.
    /// </summary>
    Empty,
    Limit,
    Market,
    StopLoss,
    StopLimit,
    MarketWithLeftoverAsLimit,
    Pegged,
    TakeProfit,
    TakeProfitLimit
}
