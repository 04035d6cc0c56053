namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

// Phantom snapshot event from the Strategy Engine. Strategy instances run
// in a later phase and don't exist yet, but the subscription kind is
// reserved now so dedup hashing is forward-compatible.
public sealed record StrategySnapshot(
    Guid StrategyInstanceId,
    DateTime AtUtc,
    long CorrelationId,
    object Snapshot);
