namespace Ralmezo.OTS.Common.Enums.Account;

/// <summary>
/// Type of trading account
/// </summary>
public enum AccountType
{
    /// <summary>
    /// An unset account type reads as Empty (0). Cex is 1 and Margin is 7 by position.
    /// </summary>
    Empty = 0,
    Cex,           // Centralized
    Dex,           // Decentralized
    Futures,       // Futures trading
    Derivatives,   // Derivatives
    Spot,          // Spot trading
    SubAccount,    // Sub-account
    Margin         // Margin account
}
