namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the data type of a strategy parameter for validation and storage.
/// </summary>
public enum StrategyParameterDataType
{
    /// <summary>
    /// Empty is 0 and String is 9 by position.
    /// </summary>
    Empty,
    Bool,
    DateTime,
    Decimal,
    Double,
    Enum,
    Guid,
    Integer,
    Long,
    String
}
