/*
 * Engine status record that stamps the UTC server time once, when each instance is constructed.
 */
using Ralmezo.OTS.Common.Enums.Strategy;
using System;

namespace Ralmezo.OTS.Application.Contracts.Strategy;
public sealed record EngineStatusDto(StrategyEngineStatus? Status)
{
    public StrategyEngineStatus? Status { get; init; } = Status;
    public DateTime ServerTime { get; private init; } = DateTime.UtcNow;
}
