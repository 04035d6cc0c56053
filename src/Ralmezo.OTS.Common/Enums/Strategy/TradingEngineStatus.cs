namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the operational status of the TradingEngineService.
/// </summary>
public enum TradingEngineStatus
{
    /// <summary>
    /// Stopped is 0. KillSwitchActivated is 5, last by position.
    /// </summary>
    Stopped,
    Initializing,
    Running,
    Stopping,
    Error,
    KillSwitchActivated
}
