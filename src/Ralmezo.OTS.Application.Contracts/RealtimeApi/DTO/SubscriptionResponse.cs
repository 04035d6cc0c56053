namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

// Reply to a SubscriptionRequest. `SubscriptionId` is present on
// success regardless of whether the server was a dedup-hit (existing
// id returned) or a fresh subscription. On failure `IsSuccess=false`
// and `ErrorMessage` / `ErrorCode` describe the rejection.
public sealed record SubscriptionResponse(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId,
    long CorrelationId,
    Guid SubscriptionId,
    Guid SubscriptionRequestId,
    bool IsSuccess,
    string? ErrorMessage = null,
    string? ErrorCode = null) : RealtimeApiDtoBase(RoutingId, UserId, TraderId);
