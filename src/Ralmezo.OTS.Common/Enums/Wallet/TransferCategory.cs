/*
 * Purposes for a transfer; Empty is 0 and the default value.
 */
namespace Ralmezo.OTS.Common.Enums.Wallet;

public enum TransferCategory
{
    Empty,
    TradingAllocation,
    RiskManagement,
    CommissionPayment,
    ProfitDistribution,
    SystemOperation,
    CollateralAdjustment,
    PortfolioRebalancing
}
