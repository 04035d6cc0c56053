namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the categorization of a strategy parameter for organization and validation.
/// </summary>
public enum StrategyParameterCategory
{
    Empty,
    General,
    Risk,
    Entry,
    Exit,
    Timing,
    Filters,
    Advanced,
    Alerts,
    Optimization,
    Execution
}
