/*
 * Carries one order request: its Id comes from the ABP EntityDto base. Trader, venue and symbol
 * ids are required. Portfolio, strategy, signal and smart-order links are nullable, so a request
 * may stand alone.
 */
using System;
using Ralmezo.OTS.Common.Enums.Orders;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class OrderRequestDto : EntityDto<Guid>
{
    public Guid TraderId { get; set; }

    public Guid? PortfolioId { get; set; }

    public Guid? StrategyInstanceId { get; set; }

    public Guid? SignalId { get; set; }

    public Guid? SmartOrderRequestId { get; set; }

    public Guid VenueId { get; set; }

    public Guid SymbolId { get; set; }

    /// <summary>
    /// Defaults to an empty string rather than null, so a new instance always has a non-null
    /// ticker.
    /// </summary>
    public string ApiTicker { get; set; } = string.Empty;

    public OrderSide OrderSide { get; set; }

    public OrderType OrderType { get; set; }

    public decimal OrderQuantity { get; set; }

    /// <summary>
    /// Nothing in this class ties LimitPrice, StopPrice or PegPriceType to OrderType, and all three
    /// may be null together.
    /// </summary>
    public decimal? LimitPrice { get; set; }

    public decimal? StopPrice { get; set; }

    public PegPriceType? PegPriceType { get; set; }

    public TimeInForce TimeInForce { get; set; }

    public DateTime? ExpirationTime { get; set; }

    public bool? IsReduceOnly { get; set; }

    public bool? IsPostOnly { get; set; }

    public OrderRequestStatus Status { get; set; }

    public decimal? MaxSlippagePercent { get; set; }

    /// <summary>
    /// Nullable and unset by default; no code here links it to Status.
    /// </summary>
    public string? ValidationError { get; set; }

    public DateTime CreatedAt { get; set; }

    public DateTime? UpdatedAt { get; set; }
}
