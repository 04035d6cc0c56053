namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the type of strategy execution.
/// </summary>
public enum StrategyExecutionType
{
    /// <summary>
    /// Empty is 0 and SystemCheck is 7 by position, so append new types.
    /// </summary>
    Empty,
    CalculateSignal,
    PlaceOrder,
    CancelOrder,
    ModifyOrder,
    HedgePosition,
    ManagePosition,
    SystemCheck
}
