/*
 * Immutable tag pairing a contract version string with a correlation id and a creation time.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;

public sealed record ContractMetadata(
    string ContractVersion,
    long CorrelationId,
    DateTime CreatedAtUtc);
