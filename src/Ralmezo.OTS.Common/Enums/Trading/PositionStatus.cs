namespace Ralmezo.OTS.Common.Enums.Trading;

/// <summary>
/// Represents the operational lifecycle state of a strategic trading position within the execution engine and risk ledgers.
/// </summary>
public enum PositionStatus
{
    /// <summary>
    /// An unset status reads as Empty (0), neither Open nor Closed.
    /// </summary>
    Empty,
    Open,
    Closed
}
