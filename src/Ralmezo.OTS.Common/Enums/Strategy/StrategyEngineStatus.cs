namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the operational status of the StrategyEngineService.
/// </summary>
public enum StrategyEngineStatus
{
    Empty,
    Stopped,
    Starting,
    Running,
    Stopping,
    ShuttingDown,
    Faulted,
    Unreachable
}
