namespace Ralmezo.OTS.Common.Enums.Account;

/// <summary>
/// Fine-grained permissions for API keys and accounts
/// </summary>
[Flags]
public enum AccountPermissionFlags
{
    Empty = 0,
    CanViewAccount = 1 << 0,     // 1
    CanCreateApiKeys = 1 << 1,   // 2
    CanRevokeApiKeys = 1 << 2,   // 4
    CanWithdraw = 1 << 3,        // 8
    /// <summary>
    /// All is 15 (1 | 2 | 4 | 8). A new flag must be added here too.
    /// </summary>
    All = CanViewAccount | CanCreateApiKeys | CanRevokeApiKeys | CanWithdraw
}
