/*
 * Immutable request to cancel one order, carrying correlation, venue, order and symbol
 * identifiers, both order id strings, and a reason.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record CancelDMAOrderRequest(
    long CorrelationId,
    Guid VenueId,
    Guid OrderId,
    Guid SymbolId,
    string ClientOrderId,
    string VenueOrderId,
    string Reason)
{
    /// <summary>
    /// The initializer runs only at construction, so a copy made with a with expression keeps the
    /// original timestamp rather than taking a new one.
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
