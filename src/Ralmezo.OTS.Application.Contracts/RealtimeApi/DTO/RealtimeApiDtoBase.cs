using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Base record for all front-end to back-end transfer objects.
/// 
/// All API DTOs should inherit from this to ensure consistent metadata
/// like timestamps and routing identification.
/// </summary>
public abstract record RealtimeApiDtoBase(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId)
{
    protected RealtimeApiDtoBase() : this(Guid.Empty, Guid.Empty, Guid.Empty) { }

    /// <summary>
    /// Set in UTC at construction and copied unchanged by with-expressions, so every derived DTO
    /// carries its creation time rather than the time it was sent.
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
