/*
 * Order lifetime rules; Empty is 0, so it is the default value.
 */
namespace Ralmezo.OTS.Common.Enums.Orders;

public enum TimeInForce
{
    Empty,
    Day,
    GoodTillCancelled,
    ImmediateOrCancel,
    FillOrKill,
    GoodTillDate
}
