/*
 * Read model of a stored strategy parameter. Unlike the create hierarchy it is one class: the
 * default, bounds and current value are untyped objects, and ParameterCategory is not nullable.
 */
using System;
using Ralmezo.OTS.Common.Enums.Strategy;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterOutputDto : EntityDto<Guid>
{
    public string ParameterName { get; set; } = string.Empty;
    public string DisplayName { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to typeof(string).Name, that is "String", when not set.
    /// </summary>
    public string ParameterType { get; set; } = typeof(string).Name;
    public string Description { get; set; } = string.Empty;
    public object? DefaultValue { get; set; }
    public object? MinValue { get; set; }
    public object? MaxValue { get; set; }
    public StrategyParameterCategory ParameterCategory { get; set; }
    public bool IsRequired { get; set; }
    public string[]? AllowedValues { get; set; }
    public object? CurrentValue { get; set; }
    public string? ValidationRules { get; set; }
}
