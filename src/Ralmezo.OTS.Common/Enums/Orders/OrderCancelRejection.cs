/*
 * Tells which cancel request kind was rejected, with fixed values 0 and 1.
 */
namespace Ralmezo.OTS.Common.Enums.Orders;

public enum OrderCancelRejection
{
    OrderCancelRequest = 0,
    OrderCancelReplaceRequest = 1
}
