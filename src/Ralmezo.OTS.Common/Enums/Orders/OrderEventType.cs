/*
 * Order lifecycle events. None is 0 and the default, and the rest count from 1 to 9.
 */
namespace Ralmezo.OTS.Common.Enums.Orders;

public enum OrderEventType
{
    None,
    OrderPlaced,
    OrderUpdated,
    OrderReplaced,
    OrderCancelled,
    OrderExecuted,
    OrderRejected,
    OrderFailed,
    OrderCancelRequestRejected,
    OrderOnError
}
