using Ralmezo.OTS.Application.Contracts.Strategy;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Прямое DTO-обертывание объекта статуса <see cref="StrategyInstanceStatusDto"/>.
/// Передается без аллокации укрупненных словарных коллекций.
/// </summary>
public sealed record CoreTelemetryStrategyStatus(StrategyInstanceStatusDto Data) : CoreTelemetry;
