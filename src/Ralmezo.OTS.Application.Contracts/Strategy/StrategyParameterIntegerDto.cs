/*
 * Int parameter; its typed DefaultValue and nullable bounds hide the base members.
 */
namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterIntegerDto:StrategyParameterCreateDto
{
    public int DefaultValue { get; set; }
    public int? MinValue { get; set; }
    public int? MaxValue { get; set; }
}
