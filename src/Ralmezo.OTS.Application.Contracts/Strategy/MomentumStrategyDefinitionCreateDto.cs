using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

/// <summary>
/// Create request preset for momentum templates. Its constructor sets the base Type, PluginName and
/// Description, so code that reads the base type sees the preset.
/// </summary>
public class MomentumStrategyDefinitionCreateDto : StrategyDefinitionCreateDto
{
    public MomentumStrategyDefinitionCreateDto()
    {
        Type = StrategyType.Momentum;
        PluginName = "Momentum";
        Description = "Momentum Strategy Template";
    }
    /// <summary>
    /// The quantity and lot defaults are the smallest eight-place decimal step.
    /// </summary>
    public decimal OrderQuantity { get; set; } = 0.00000001m;
    public decimal MinOrderQuantity { get; set; } = 0.00000001m;
    public decimal MaxOrderQuantity { get; set; } = 100000m;
    public decimal RoundLot { get; set; } = 0.00000001m;
    public int WindowSize { get; set; } = 20;
    public decimal ThresholdUp { get; set; } = 0.005m;
    /// <summary>
    /// The down threshold is negative, so with the defaults a move between -0.5% and +0.5% crosses
    /// neither.
    /// </summary>
    public decimal ThresholdDown { get; set; } = -0.005m;
    /// <summary>
    /// Percentages are fractions, so 0.02 means 2% and 0.05 means 5%.
    /// </summary>
    public decimal StopLossPct { get; set; } = 0.02m;
    public decimal TakeProfitPct { get; set; } = 0.05m;
    /// <summary>
    /// Null for the cooldown and loss limits means no value was given.
    /// </summary>
    public int? CooldownPeriodMS { get; set; }
    public decimal? MaxLossAmount { get; set; }
    public decimal? MaxLossPct { get; set; }
}
