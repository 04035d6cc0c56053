namespace Ralmezo.OTS.Common.Enums.Trading;

/// <summary>
/// Represents the different types of financial trading instruments.
/// </summary>
public enum SymbolType
{
    /// <summary>
    /// Empty is 0 and Option is 9 by position, so append new types.
    /// </summary>
    Empty,
    Fiat,
    FXSpot,    // Minor
    FXReady,   // Outright
    Stablecoin,
    Equity,
    ETF,
    CryptoSpot,
    Future,
    Option
}
