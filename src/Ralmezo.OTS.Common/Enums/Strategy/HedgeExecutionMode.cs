namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Defines the mathematical and temporal approach can be used by an external asset manager 
/// on how execute the hedge.
/// </summary>
public enum HedgeExecutionMode
{
    /// <summary>
    /// AccumulateAndTrigger is 0, so an unset mode reads as AccumulateAndTrigger.
    /// </summary>
    AccumulateAndTrigger,
    Immediate,
    Scheduled
}
