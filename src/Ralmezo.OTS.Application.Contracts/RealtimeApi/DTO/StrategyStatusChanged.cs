namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

// Phantom status event. Reserved for the Strategy Engine.
public sealed record StrategyStatusChanged(
    Guid StrategyInstanceId,
    string? OldStatus,
    string NewStatus,
    DateTime AtUtc,
    long CorrelationId);
