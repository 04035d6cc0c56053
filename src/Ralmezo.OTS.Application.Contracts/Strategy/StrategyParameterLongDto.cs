/*
 * Long parameter; its typed DefaultValue and nullable bounds hide the base members.
 */
namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterLongDto:StrategyParameterCreateDto
{
    public long DefaultValue { get; set; }
    public long? MinValue { get; set; }
    public long? MaxValue { get; set; }
}
