namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

using System;

/// <summary>
/// Request to unsubscribe from realtime data feeds.
/// </summary>
/// <param name="CorrelationId">Correlation identifier for request/response matching.</param>
/// <param name="SubscriptionId">Identifier of the subscription to cancel.</param>
/// <param name="SubscriptionRequestId">Identifier of the original subscription request.</param>
public sealed record UnsubscriptionRequest(
    long CorrelationId,
    Guid SubscriptionId,
    Guid SubscriptionRequestId)
{
    /// <summary>
    /// Identifier that uniquely identifies this unsubscription request instance.
    /// </summary>
    public Guid UnsubscriptionRequestId { get; private init; } = Guid.CreateVersion7();

    /// <summary>
    /// Request timestamp.
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
