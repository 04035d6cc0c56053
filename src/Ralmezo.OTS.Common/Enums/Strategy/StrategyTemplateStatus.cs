namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the availability status of a strategy template.
/// </summary>
public enum StrategyTemplateStatus
{
    /// <summary>
    /// Draft is 0, so an unset template status reads as Draft.
    /// </summary>
    Draft,
    Active,
    Deprecated,
    Archived
}
