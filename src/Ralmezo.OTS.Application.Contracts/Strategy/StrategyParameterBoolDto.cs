/*
 * Bool parameter; its DefaultValue hides the base object-typed DefaultValue.
 */
namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterBoolDto:StrategyParameterCreateDto
{
    public bool DefaultValue { get; set; }
}
