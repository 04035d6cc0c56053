/*
 * Mutable defaults and limits for strategy snapshotting. Each property starts with a built-in
 * value, so any option left unset keeps that value.
 */
using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public sealed class StrategySnapshotOptions
{
    /// <summary>
    /// DefaultMode, DefaultIntervalSeconds and DefaultKeepLast match by name the Mode,
    /// IntervalSeconds and KeepLast fields of StrategySnapshotDto.
    /// </summary>
    public StrategySnapshotMode DefaultMode { get; set; } = StrategySnapshotMode.Deterministic;
    public int DefaultIntervalSeconds { get; set; } = 5;
    public int MaxParallelism { get; set; } = 4;
    public int ScheduleRefreshSeconds { get; set; } = 300;
    public int DefaultKeepLast { get; set; } = 50;
    public int SaveStateTimeoutSeconds { get; set; } = 2;
    public int ErrorBackoffSeconds { get; set; } = 5;
}
