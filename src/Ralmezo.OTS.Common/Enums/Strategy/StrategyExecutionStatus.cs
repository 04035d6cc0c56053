namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the status of a strategy execution.
/// </summary>
public enum StrategyExecutionStatus
{
    /// <summary>
    /// Empty is 0. Pending 1 through Failed 4 follow position.
    /// </summary>
    Empty,
    Pending,
    InProgress,
    Completed,
    Failed
}
