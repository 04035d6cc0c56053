namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Represents the type of runtime events that can occur for a strategy instance.
/// </summary>
public enum StrategyRuntimeEventType
{
    /// <summary>
    /// Tick is 0, so an unset event reads as Tick. DeleteCurrencyPair is 13.
    /// </summary>
    Tick,
    MarketState,
    OrderBook,
    Ticker,
    Trade,
    OrderUpdate,
    Execution,
    CommandFailed,
    RiskParameterUpdate,
    ParameterUpdate,
    
    EngineInfrastructureFailure,
    AddCurrencyPair,
    ModifyCurrencyPair,
    DeleteCurrencyPair
}
