/*
 * Enum parameter; its string default and AllowedValues hide the base members and stay null until
 * set, which Required then rejects.
 */
using System.ComponentModel.DataAnnotations;
namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterEnumDto:StrategyParameterCreateDto
{
    [Required]
    public string EnumTypeName { get; set; } = string.Empty;
    [Required]
    public string DefaultValue { get; set; } = default!;
    [Required]
    public string[] AllowedValues { get; set; } = default!;
}
