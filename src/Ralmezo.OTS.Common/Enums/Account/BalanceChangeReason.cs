namespace Ralmezo.OTS.Common.Enums.Account;

/// <summary>
/// Reason for balance change
/// </summary>
public enum BalanceChangeReason
{
    /// <summary>
    /// There is no Empty member, so an unset reason reads as Deposit (0).
    /// </summary>
    Deposit,
    Withdrawal,
    TradeExecution,
    Fee,
    Funding,
    Transfer,
    Correction,
    Others
}
