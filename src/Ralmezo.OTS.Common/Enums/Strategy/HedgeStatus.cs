namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Defines the aggregated execution status of the active hedge pool.
/// </summary>
public enum HedgeStatus
{
    /// <summary>
    /// Created is 0, so an unset status reads as Created.
    /// </summary>
    Created,
    PartiallyCovered,
    Covered,
    Cancelled,
    Expired
}
