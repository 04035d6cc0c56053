namespace Ralmezo.OTS.Common.Enums.Venue;

public enum MarginModelType
{
    Empty,
    /// <summary>
    /// A worked example of the formula beside it: price 100 × quantity 2 × rate 0.1 = 20.
    /// </summary>
    PercentageOfNotional,           // e.g., Binance/Mirae: requirement = price * quantity * rate
    FixedAmountPerContract,         // e.g., Deribit: requirement = constant_value * quantity
    PremiumBased,                   // e.g., Deribit Options: requirement based on option valuation premium
    RiskMatrixSpans                 // e.g., CME/ICE or Bitget Tiered Brackets
}
