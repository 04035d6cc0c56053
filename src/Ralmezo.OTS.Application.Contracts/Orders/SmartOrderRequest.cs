/*
 * Defines the immutable smart-order request, which carries identifiers, routing policy, order
 * objective and execution limits, plus optional split settings that default to splitting being
 * off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ralmezo.OTS.Common.Enums.Orders;
namespace Ralmezo.OTS.Application.Contracts.Orders;
public sealed record SmartOrderRequest(
    Guid TraderId,
    Guid SignalId,
    Guid StrategyInstanceId,
    Guid? PortfolioId,
    IEnumerable<Guid> VenuePoolIds,
    Guid SymbolId,
    Guid SubscriptionId,
    SmartOrderRoutingPolicy SmartOrderRoutingPolicy,
    OrderSide OrderSide,
    OrderType OrderType,
    decimal ObjectiveQuantity,
    decimal ObjectiveLimitPrice,
    decimal? ObjectiveStopPrice,
    TimeInForce ObjectiveTimeInForce,
    DateTime? ObjectiveExpirationDate,
    SmartOrderExecutionIntent ExecutionIntent,
    TimeSpan MaxExecutionDuration,
    decimal MaxSlippagePercent,
    decimal MaxOrderValue,
    SmartOrderSplitOptions? SplitOptions = null,
    Common.DTO.Strategy.UnwindOptions? UnwindOptions = null,
    string? Reason = null,
    Dictionary<string, object?>? Metadata = null
)
{
    /// <summary>
    /// The version-7 GUID is time-ordered and created once per construction; a with-expression copy
    /// keeps the same Id and Timestamp.
    /// </summary>
    public Guid Id { get; private init; } = Guid.CreateVersion7();
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
    /// <summary>
    /// This is the only settable member, so it can change after the request is built.
    /// </summary>
    public decimal ReferencialPrice { get; set; }
}

public sealed record SmartOrderSplitOptions(
    bool Enabled,
    int MaxChildOrders,
    bool ConservativeStopOnChildFailure = true
)
{
    /// <summary>
    /// This is a single shared instance with Enabled false, MaxChildOrders 1, and
    /// ConservativeStopOnChildFailure left at its default of true.
    /// </summary>
    public static SmartOrderSplitOptions Disabled { get; } = new(false, 1);
}
