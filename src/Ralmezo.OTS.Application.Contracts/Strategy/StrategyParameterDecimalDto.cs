/*
 * Decimal parameter; its typed DefaultValue, MinValue and MaxValue hide the base members.
 */
namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterDecimalDto: StrategyParameterCreateDto
{
    public decimal DefaultValue { get; set; }
    public decimal? MinValue { get; set; }
    public decimal? MaxValue { get; set; }
}
