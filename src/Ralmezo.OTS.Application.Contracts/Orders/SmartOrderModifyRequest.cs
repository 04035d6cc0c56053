using System;
using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.Orders;

namespace Ralmezo.OTS.Application.Contracts.Orders;

/// <summary>
/// Smart order to modify existing order
/// </summary>
public sealed record SmartOrderModifyRequest(
    Guid StrategyInstanceId,
    Guid? PortfolioId,
    Guid VenueId,
    Guid SymbolId,
    Guid OrderId,
    OrderType OrderType,
    OrderSide OrderSide,
    string Ticker,
    string Currency,
    string? ClientOrderId,
    string? VenueOrderId,
    decimal NewQuantity,
    decimal? NewLimitPrice = null,
    decimal? NewStopPrice = null,
    TimeInForce? NewTimeInForce = null,
    DateTime? NewExpirationDate = null,
    string? Reason = null,
    Guid? SignalId = null,
    Dictionary<string, object>? Metadata = null)
{
    /// <summary>
    /// Gets unique message identifier
    /// </summary>
    public Guid Id { get; private init; } = Guid.CreateVersion7();
    
    /// <summary>
    /// Gets message creation timestamp
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
