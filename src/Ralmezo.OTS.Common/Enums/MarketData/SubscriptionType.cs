/*
 * Subscription request kinds with fixed values; Snapshot is 0, the default.
 */
namespace Ralmezo.OTS.Common.Enums.MarketData;

public enum SubscriptionType
{
    Snapshot = 0,
    Subscribe = 1,
    Unsubscribe = 2,
}
