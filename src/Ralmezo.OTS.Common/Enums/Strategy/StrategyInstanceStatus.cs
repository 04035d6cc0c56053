namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the operational lifecycle status of an isolated strategy execution thread context.
/// </summary>
public enum StrategyInstanceStatus
{
    /// <summary>
    /// Values are explicit, so reordering lines keeps the numbers. Created (0) is the default.
    /// </summary>
    Created = 0,
    Loading = 1,
    Started = 2,
    Paused = 3,
    Mismatched = 4,
    Stopping = 5,
    Stopped = 6,
    StoppedByRecovery = 7,
    Completed = 8,
    LossLimitExceeded = 9,
    Error = 10
}
