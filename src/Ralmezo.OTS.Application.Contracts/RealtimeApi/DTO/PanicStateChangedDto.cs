/*
 * Immutable realtime API record describing a panic change: its reason, who activated it and the
 * cancelled-order count.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record PanicStateChangedDto(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId,
    bool IsGlobal,
    Guid? StrategyInstanceId,
    string Reason,
    Guid ActivatedBy,
    int RequestedOrdersCancelled) : RealtimeApiDtoBase(RoutingId, UserId, TraderId);
