/*
 * Immutable acknowledgement that a command was accepted, pairing its command and correlation ids
 * with the acceptance time, scope, an optional strategy instance and the requester.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record CommandAccepted(
    Guid CommandId,
    long CorrelationId,
    DateTime AcceptedAtUtc,
    string Scope,
    Guid? StrategyInstanceId,
    string RequestedBy);
