using System.ComponentModel.DataAnnotations;
using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Represents a strategy parameter with metadata.
/// </summary>
public sealed record StrategyParameter {
    /// <summary>
    /// Gets the parameter name.
    /// </summary>
    public string Name { get; init; } = string.Empty;

    /// <summary>
    /// Gets the parameter data type.
    /// </summary>
    public StrategyParameterDataType Type { get; init; }

    /// <summary>
    /// Gets the parameter value.
    /// </summary>
    public string Value { get; init; } = string.Empty;

    /// <summary>
    /// Gets the parameter description.
    /// </summary>
    public string? Description { get; init; }

    /// <summary>
    /// Gets the minimum value (for numeric parameters).
    /// </summary>
    public string? MinValue { get; init; }

    /// <summary>
    /// Gets the maximum value (for numeric parameters).
    /// </summary>
    public string? MaxValue { get; init; }

    /// <summary>
    /// Gets the allowed values (for enum parameters).
    /// </summary>
    public string? AllowedValues { get; init; }

    /// <summary>
    /// Gets whether this parameter is required.
    /// </summary>
    public bool IsRequired { get; init; } = true;

    /// <summary>
    /// Gets the parameter category.
    /// </summary>
    public StrategyParameterCategory? Category { get; init; }

    /// <summary>
    /// Get a new instance of StrategyParameter.
    /// </summary>
    public StrategyParameter() {
    }

    /// <summary>
    /// Get a new instance of StrategyParameter.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public StrategyParameter(string name, StrategyParameterDataType type, string value) {
        // Only Name, Type and Value are set here; every other property keeps its initializer, so
        // IsRequired stays true and Description, MinValue, MaxValue, AllowedValues and Category
        // stay null.
        this.Name = name;
        this.Type = type;
        // Value is kept as text whatever Type says, so a numeric value such as "0.5" is not parsed
        // or checked against MinValue or MaxValue when the parameter is built.
        this.Value = value;
    }
}
