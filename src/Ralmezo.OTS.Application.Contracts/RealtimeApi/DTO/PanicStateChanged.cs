/*
 * Immutable record reporting a panic state switch, its scope and UTC time.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record PanicStateChanged(
    string Scope,
    Guid? StrategyInstanceId,
    bool IsActive,
    DateTime AtUtc,
    long CorrelationId);
