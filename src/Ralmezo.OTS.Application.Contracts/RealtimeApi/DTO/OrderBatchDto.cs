/*
 * Bundles order summaries and their executions into one record, passing RoutingId, UserId and
 * TraderId to RealtimeApiDtoBase.
 */
using System;
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record class OrderBatchDto(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId,
    List<OrderSummaryDto> Orders,
    List<OrderExecutionSummaryDto> Executions
) : RealtimeApiDtoBase(RoutingId, UserId, TraderId);
