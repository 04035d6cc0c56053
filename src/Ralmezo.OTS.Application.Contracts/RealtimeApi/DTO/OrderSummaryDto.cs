/*
 * Immutable record describing one order's identifiers, side, type, quantities, prices and status
 * for the realtime API.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// The first three values pass to the base record; Text alone is optional and defaults to null.
/// </summary>
public sealed record OrderSummaryDto(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId,
    Guid? SignalId,
    Guid OrderId,
    Guid PortfolioId,
    Guid VenueId,
    Guid SymbolId,
    string Ticker,
    string? ClientOrderId,
    string? VenueOrderId,
    Guid StrategyInstanceId,
    string OrderSide,
    string OrderType,
    string Currency,
    decimal OrderQuantity,
    decimal OrderPrice,
    decimal ExecutedQuantity,
    decimal AveragePrice,
    string Status,
    bool IsActive,
    string? Text = null) : RealtimeApiDtoBase(RoutingId, UserId, TraderId);
