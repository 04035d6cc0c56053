/*
 * Packs a list of strategy instance status changes into one realtime message, with routing, user
 * and trader ids passed to the shared base record.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record StrategyBatchDto(Guid RoutingId, Guid UserId, Guid TraderId, List<StrategyInstanceStatusDto> StatusChanges) : RealtimeApiDtoBase(RoutingId, UserId, TraderId);
