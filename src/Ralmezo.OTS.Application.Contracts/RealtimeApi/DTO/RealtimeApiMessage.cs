/*
 * Connector health records for the realtime API: one per venue connector instance, plus a batch
 * that groups them.
 */
using System;
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record ConnectorHealthDto(
    Guid VenueId,
    string VenueName,
    Guid InstanceId,
    string? InstanceName,
    string? ServiceStatus,
    string? CacheManagerStatus,
    string? MarketDataStatus,
    string? VenueInfoStatus,
    string? OrderManagementStatus,
    string? WalletStatus,
    bool IsOperational,
    DateTime? LastHeartbeat
) : RealtimeApiDtoBase;

/// <summary>
/// Forwards the three identifiers to the base record, while each listed health entry's base is
/// built without them.
/// </summary>
public sealed record ConnectorHealthStatusBatchDto(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId,
    List<ConnectorHealthDto> ConnectorHealth
) : RealtimeApiDtoBase(RoutingId, UserId, TraderId);
