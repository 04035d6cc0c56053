/*
 * Gathers everything needed to place an order: who places it (trader, strategy instance,
 * portfolio), optional signal and smart-order links, the venue and symbol, and the side, type,
 * quantity, prices and time in force. Unlike the other inputs here, it has no validation
 * attributes, so nothing in this type checks its values.
 */
using Ralmezo.OTS.Common.Enums.Orders;
using System;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class CreateOrderRequestDto
{
    public Guid TraderId { get; set; }
    public Guid StrategyInstanceId { get; set; }
    public Guid PortfolioId { get; set; }
    public Guid? SignalId { get; set; }
    public Guid? SmartOrderRequestId { get; set; }
    public Guid VenueId { get; set; }
    public Guid SymbolId { get; set; }
    public OrderSide OrderSide { get; set; }
    public OrderRegulatoryIntent OrderRegulatoryIntent { get; set; }
    public OrderType OrderType { get; set; }
    public decimal OrderQuantity { get; set; }
    public decimal? LimitPrice { get; set; }
    public decimal? StopPrice { get; set; }
    public PegPriceType? PegPriceType { get; set; }
    public TimeInForce TimeInForce { get; set; }
    public DateTime? ExpireData { get; set; }
    public int? Account { get; set; }
    public bool? IsReduceOnly { get; set; }
    public bool? IsPostOnly { get; set; }
}
