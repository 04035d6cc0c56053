/*
 * Routing priorities; None is 0 and the default, and Passive is 5.
 */
namespace Ralmezo.OTS.Common.Enums.Orders;

public enum SmartOrderRoutingPolicy
{
    None,
    Balanced,
    QuantityFirst,
    LatencyFirst,
    ReturnFirst,
    Passive
};
