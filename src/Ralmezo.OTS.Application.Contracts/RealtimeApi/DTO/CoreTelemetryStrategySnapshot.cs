namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Прямое DTO-обертывание мгновенного снимка <see cref="StrategyInstanceSnapshotDto"/>.
/// Передается без аллокации укрупненных словарных коллекций.
/// </summary>
public sealed record CoreTelemetryStrategySnapshot(StrategyInstanceSnapshotDto Data) : CoreTelemetry;
