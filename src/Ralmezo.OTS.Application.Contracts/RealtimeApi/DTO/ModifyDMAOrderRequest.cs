/*
 * Immutable request describing an order modification: the identifiers locate the order, and
 * NewQuantity is the only required new value, while the other New fields and Reason default to
 * null.
 */
using System;
using Ralmezo.OTS.Common.Enums.Orders;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record ModifyDMAOrderRequest(
    long CorrelationId,
    Guid PortfolioId,
    Guid VenueId,
    Guid OrderId,
    Guid SymbolId,
    OrderType OrderType,
    OrderSide OrderSide,
    string Ticker,
    string Currency,
    string ClientOrderId,
    string VenueOrderId,
    decimal NewQuantity,
    decimal? NewLimitPrice = null,
    decimal? NewStopPrice = null,
    TimeInForce? NewTimeInForce = null,
    DateTime? NewExpirationDate = null,
    string? Reason = null)
{
    /// <summary>
    /// Stamped with the UTC creation time; the private init stops callers from setting it, though a
    /// with-expression copies it unchanged.
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
