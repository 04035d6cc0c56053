/*
 * Per-strategy snapshot settings: mode, how many snapshots to keep, the interval in seconds and an
 * optional time of the last snapshot.
 */
using System;
using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategySnapshotDto
{
    public StrategySnapshotMode Mode { get; set; }

    public int KeepLast { get; set; }

    public int IntervalSeconds { get; set; }

    public DateTime? LastSnapshot { get; set; }
}
