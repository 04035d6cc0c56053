namespace Ralmezo.OTS.Common.Enums.Orders;

/// <summary>
/// Determines the operational and post-submission lifecycle behavior of an order deployed to the venue.
/// </summary>
public enum SmartOrderExecutionIntent
{
    /// <summary>
    /// Default value. Indicates an unspecified parameter context.
    /// </summary>
    Empty = 0,

    /// <summary>
    /// Standard passive order execution. The system places the order onto the venue's order book
    /// and immediately marks the instance as completed to free up execution resources (Fire and Forget).
    /// </summary>
    Resting = 1,

    /// <summary>
    /// Active order execution. The system places the order, enters an active monitoring loop,
    /// and keeps the process executing until the overall Target Value is met, 
    /// triggering dynamic repricing, cancel/re-add processes, or backing off if the market moves away.
    /// </summary>
    ImmediateExecution = 2
}
