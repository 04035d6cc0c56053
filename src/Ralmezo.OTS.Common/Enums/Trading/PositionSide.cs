namespace Ralmezo.OTS.Common.Enums.Trading;

/// <summary>
/// Represents the direction or the side of a trading position.
/// </summary>

public enum PositionSide
{
    /// <summary>
    /// An unset side reads as Empty (0), not Flat (1).
    /// </summary>
    Empty,
    Flat,
    Long,
    Short
}
