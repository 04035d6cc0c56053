/*
 * Double parameter; its typed DefaultValue, MinValue and MaxValue hide the base members.
 */
namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterDoubleDto:StrategyParameterCreateDto
{
    public double DefaultValue { get; set; }
    public double? MinValue { get; set; }
    public double? MaxValue { get; set; }
}
