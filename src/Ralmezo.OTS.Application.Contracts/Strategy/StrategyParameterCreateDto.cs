/*
 * Shared fields of a strategy parameter create request. System.Text.Json reads the dataType
 * property to pick the concrete class: for example, "Decimal" yields StrategyParameterDecimalDto
 * and "TimeSpan" yields StrategyParameterTimeSDto. Subclasses redeclare DefaultValue, and several
 * also redeclare MinValue and MaxValue, with typed versions that hide these base members. Code
 * holding the base type therefore sees the base members.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Domain.Shared.Constants.Strategy;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

/// <summary>
/// Base abstract class for different strategy parameter types to be used in updating/creation
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "dataType")]
[JsonDerivedType(typeof(StrategyParameterBoolDto), "Bool")]
[JsonDerivedType(typeof(StrategyParameterDateTimeDto), "DateTime")]
[JsonDerivedType(typeof(StrategyParameterDecimalDto), "Decimal")]
[JsonDerivedType(typeof(StrategyParameterDoubleDto), "Double")]
[JsonDerivedType(typeof(StrategyParameterEnumDto), "Enum")]
[JsonDerivedType(typeof(StrategyParameterGuidDto), "Guid")]
[JsonDerivedType(typeof(StrategyParameterIntegerDto), "Integer")]
[JsonDerivedType(typeof(StrategyParameterLongDto), "Long")]
[JsonDerivedType(typeof(StrategyParameterStringDto), "String")]
[JsonDerivedType(typeof(StrategyParameterTimeSDto), "TimeSpan")]
public abstract class StrategyParameterCreateDto
{
    [Required]
    [MaxLength(StrategyParameterConsts.ParameterNameMaxLength)]
    public string ParameterName { get; set; } = string.Empty;
    [Required]
    [MaxLength(StrategyParameterConsts.DisplayNameMaxLength)]
    public string DisplayName { get; set; } = string.Empty;
    /// <summary>
    /// Free text that defaults to typeof(string).Name, which is "String"; it is not tied to the
    /// dataType discriminator.
    /// </summary>
    public string ParameterType { get; set; } = typeof(string).Name;
    [Required]
    [MaxLength(StrategyParameterConsts.DescriptionMaxLength)]
    public string Description { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to Execution but is nullable, so a client may send null.
    /// </summary>
    public StrategyParameterCategory? ParameterCategory { get; set; } = StrategyParameterCategory.Execution;
    public bool IsRequired { get; set; }
    public string? ValidationRules { get; set; }
    /// <summary>
    /// The bounds are strings here; typed subclasses hide them with their own types.
    /// </summary>
    public string? MaxValue { get; set; }
    public string? MinValue { get; set; }
    public string[]? AllowedValues { get; set; }
    public object? DefaultValue { get; set; }
    public object? CurrentValue { get; set; }
}
