namespace Ralmezo.OTS.Common.Enums.Trading;

/// <summary>
/// Defines how brokerage fees are calculated.
/// </summary>
public enum CommissionType
{
    /// <summary>
    /// None is 0, so an unset commission type reads as None.
    /// </summary>
    None,
    Fixed,
    Percentage
}
