namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Defines the capability/scope limits of a strategy's symbol allocation array.
/// </summary>
public enum StrategySymbolScope
{
    /// <summary>
    /// Classic single-symbol execution model. 
    /// Maximum allowed currencies within the assignment collection must be exactly 1.
    /// </summary>
    SingleSymbolOnly,
    
    /// <summary>
    /// High-frequency or multiple-leg execution model (e.g., market making, grids, or triangle arbitrage).
    /// Allows multiple assigned pair tickers tracked simultaneously.
    /// </summary>
    MultiSymbol
}
