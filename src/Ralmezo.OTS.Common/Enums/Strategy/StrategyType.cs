namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the type of trading strategy.
/// </summary>
public enum StrategyType
{
    Arbitrage,
    Basket,
    MeanReversion,
    Momentum,
    MarketMaking,
    Statistical,
    Hedge,
    Infrastructure,
    Custom,
    Unknown
}
