/*
 * Immutable record naming the order to cancel; both external order ids and the reason may be null.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public sealed record CancelOrderRequest(
    Guid VenueId,
    Guid SymbolId,
    Guid OrderId,
    string? ClientOrderId,
    string? VenueOrderId,
    string? Reason);
