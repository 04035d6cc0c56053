using System;
using Ralmezo.OTS.Common.Enums.Orders;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// High-level DMA order placement request straight from trader hottkeys or UI.
/// Simple, user-friendly structure — no protocol jargon.
/// </summary>
public sealed record PlaceDMAOrderRequest(
    long CorrelationId,
    Guid PortfolioId,
    Guid VenueId,
    Guid SymbolId,
    string Ticker,
    OrderType OrderType,
    OrderSide OrderSide,
    decimal Quantity,
    
    decimal? LimitPrice = null,
    decimal? StopPrice = null,
    PegPriceType? PegPriceType = null,
    
    TimeInForce TimeInForce = TimeInForce.Day,
    DateTime? ExpirationDate = null,
    
    int? Account = null)
{
    /// <summary>
    /// Stamped in UTC when the record is constructed, not when the order reaches a venue. The
    /// private init means callers cannot set it, though a with-expression copies the original value
    /// rather than taking a fresh one.
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
    
    // Set by the mapor of front-end to be able to calculate RMS checks
    public decimal? ReferencialPrice { get; set; }
}
