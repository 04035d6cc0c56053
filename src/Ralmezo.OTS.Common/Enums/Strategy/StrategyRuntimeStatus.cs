namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the current runtime status of a strategy instance.
/// </summary>
public enum StrategyRuntimeStatus

{
    /// <summary>
    /// Loading is 0 here but 1 in StrategyInstanceStatus, so map the two enums by name.
    /// </summary>
    Loading,
    Paused,
    Started,
    Unmatched,
    Stopping,
    Stopped,
    Completed,
    Error
}
