namespace Ralmezo.OTS.Common.Enums.Trading;

/// <summary>
/// Type of product/service for fee definition
/// </summary>
public enum FeeType
{
    /// <summary>
    /// Empty (0) is explicit. Spot is 1 and Lending is 6 by position, so append new fee types to
    /// keep these values.
    /// </summary>
    Empty = 0,
    /// <summary>
    /// Spot trading commissions (Maker/Taker fees)
    /// </summary>
    Spot,

    /// <summary>
    /// Futures trading commissions and overnight funding/financing fees
    /// </summary>
    Futures,

    /// <summary>
    /// Margin account interest/borrowing rates
    /// </summary>
    Margin,

    /// <summary>
    /// Fiat or asset withdrawal processing fees
    /// </summary>
    Withdrawal,

    /// <summary>
    /// Fiat or asset deposit settlement fees (usually zero)
    /// </summary>
    Deposit,

    /// <summary>
    /// Securities lending or borrowing interest fees
    /// </summary>
    Lending
}
