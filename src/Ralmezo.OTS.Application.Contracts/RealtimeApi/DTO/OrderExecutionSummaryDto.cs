/*
 * Records one order execution, with its executed quantity, price and time, and passes the routing,
 * user and trader identifiers to RealtimeApiDtoBase.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record class OrderExecutionSummaryDto(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId,
    Guid ExecutionId,
    Guid OrderId,
    string Symbol,
    decimal ExecutedQuantity,
    decimal ExecutedPrice,
    DateTime ExecutionTime
) : RealtimeApiDtoBase(RoutingId, UserId, TraderId);
