/*
 * Immutable record of an order's ids and previous status, with optional modify and cancel
 * requests. Timestamp is set to UTC creation time unless an initializer replaces it.
 */
using Ralmezo.OTS.Common.Enums.Orders;
using System;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public sealed record OrderRequestCacheEntry(
    OrderCancelRejection OrderCancelRejection,
    Guid SignalId,
    Guid OrderId,
    string ClientOrderId,
    string VenueOrderId,
    OrderStatus PreviousOrderStatus,
    ModifyOrderRequest? ModifyRequest,
    CancelOrderRequest? CancelRequest)
{
    public DateTime Timestamp { get; init; } = DateTime.UtcNow;
}
