namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents a runtime control command for manipulating the state of a strategy at execution.
/// </summary>
public enum StrategyRuntimeControlCommand
{
    /// <summary>
    /// Initialize is 0, so an unset command reads as Initialize.
    /// </summary>
    Initialize,
    Start,
    Pause,
    Stop,
    Complete,
    Mismatch,
    SaveState,
    RestoreState,
    ResetState
}
