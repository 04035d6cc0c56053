namespace Ralmezo.OTS.Common.Enums.Trading;

/// <summary>
/// Represents the classification of trading positions.
/// </summary>
public enum PositionType
{
    /// <summary>
    /// Empty is 0 and Transitory is 10 by position.
    /// </summary>
    Empty,
    Collateral,
    Asset,
    Crypto,
    DerivativeOption,
    Fiat,
    Margin,
    DerivativeFuture,
    Borrowed,
    Locked,
    Transitory
}
