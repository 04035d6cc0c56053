namespace Ralmezo.OTS.Common.Enums.MarketData;

/// <summary>
/// Defines the types of actions that can be taken on an order book update.
/// </summary>
public enum OrderBookUpdateAction
{
    /// <summary>
    /// New is 0, so an action left unset is read as New.
    /// </summary>
    New = 0,
    Change = 1,
    Delete = 2, // Should not be used in snapshots due the process of snapshots.
}
