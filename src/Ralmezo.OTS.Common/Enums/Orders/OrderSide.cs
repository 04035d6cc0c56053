namespace Ralmezo.OTS.Common.Enums.Orders;

/// <summary>
/// Represents the side of an order in trading, specifying whether it is a buy or sell order.
/// </summary>
public enum OrderSide
{
    /// <summary>
    /// Empty is 0, so an order side left unset is neither Buy nor Sell.
    /// </summary>
    Empty,
    Buy,
    Sell
}
