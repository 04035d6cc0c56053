namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Request for strategy instance operations.
/// </summary>
public sealed record StrategyOperationRequest(
    Guid StrategyInstanceId,
    long CorrelationId,
    string? Reason,
    IReadOnlyDictionary<string, object>? Metadata = null) {
    /// <summary>
    /// Gets the timestamp of the request.
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
