namespace Ralmezo.OTS.Common.Enums.Monitoring;

/// <summary>
/// Defines specific operations related to market data latency monitoring.
/// Tracks the lifecycle of incoming market data and the outbound command response times.
/// </summary>
public enum LatencyOperationType
{
    /// <summary>
    /// Values are explicit and grouped by T1 dispatch and T2 arrival. Other is fixed at 99, so new
    /// operations can take 16 to 98 without moving it.
    /// </summary>
    Empty = 0,

    // Market Data Arrival - Received from Venue (T2)
    ReceivedSecurityList = 1,
    ReceivedOrderBook = 2,
    ReceivedTicker = 3,
    ReceivedTrade = 4,

    // Subscription Dispatch - Sent to Venue (T1)
    SubscriptionTickerDispatchCall = 5,
    SubscriptionOrderBookDispatchCall = 6,
    SubscriptionTradeDispatchCall = 7,
    MarketDataRequestReject = 8,

    // Dispatch Operations
    UnsubscriptionDispatchCall = 9,
    PlaceOrderDispatchCall = 10,
    ModifyOrderDispatchCall = 11,
    CancelOrderDispatchCall = 12,

    // Arrival Operations - Responses from Venue
    ExecutionReportArrival = 13,
    RejectionArrival = 14,

    // System Operations
    ConnectionHandshakeCall = 15,

    // Fallback
    Other = 99
}
