namespace Ralmezo.OTS.Common.Enums.Orders;

/// <summary>
/// Represents the operational lifecycle status of an execution order in the trading system.
/// Incorporates synchronized 1:1 matching constants with target trading venue status enumerations.
/// </summary>
public enum OrderStatus : int
{
    /// <summary>
    /// Indicates the order request has just coordinated and is awaiting processing at the venue.
    /// </summary>
    Empty,

    /// <summary>
    /// Active awaiting for exchange confirmation.
    /// </summary>
    PendingNew,

    /// <summary>
    /// Rejection résultat.
    /// </summary>
    Rejected,

    /// <summary>
    /// Active order successfully resting in the order book matching engine.
    /// </summary>
    New,

    /// <summary>
    /// Order has been partially filled; the remaining open quantity is still active in the market.
    /// </summary>
    PartiallyFilled,

    /// <summary>
    /// Cancellation request has been dispatched to the exchange, awaiting venue confirmation.
    /// </summary>
    PendingCancel,

    /// <summary>
    /// Amendment request has been dispatched to the exchange, awaiting venue confirmation.
    /// </summary>
    PendingReplace,

    /// <summary>
    /// Order has been modified/amended and replaced on the exchange matching engine.
    /// </summary>
    Replaced,

    /// <summary>
    /// Order is completely executed; the total requested quantity has been filled.
    /// </summary>
    Filled,

    /// <summary>
    /// Order has been successfully canceled on the exchange.
    /// </summary>
    Cancelled,

    /// <summary>
    /// General execution or dispatch failure within the gateway infrastructure.
    /// </summary>
    Failed,

    /// <summary>
    /// Order reached its expiration time constraint (e.g., GTC or GTD) without being fully filled.
    /// </summary>
    Expired,

    /// <summary>
    /// Order or transaction tracking encountered an error state.
    /// </summary>
    OnError
}
