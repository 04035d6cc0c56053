/*
 * String parameter; its DefaultValue hides the base object member and starts empty.
 */
namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterStringDto : StrategyParameterCreateDto
{
    public string DefaultValue { get; set; } = string.Empty;
}
