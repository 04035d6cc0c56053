using Ralmezo.OTS.Common.Enums.Account;
using System.Runtime.CompilerServices;

namespace Ralmezo.OTS.Common.Extensions.Account;

/// <summary>
/// Extension methods for AccountPermissionFlags enum providing fast, type-safe operations.
/// </summary>
public static class AccountPermissionFlagsExtensions
{
    /// <summary>
    /// Checks if the current permissions contain all of the required permissions.
    /// This is equivalent to CurrentPermissions.HasFlag(RequiredPermissions)
    /// </summary>
    /// <param name="currentPermissions">The permissions the account currently has.</param>
    /// <param name="requiredPermissions">The permissions that are required.</param>
    /// <returns>True if the account has all required permissions; otherwise, false.</returns>
    
    public static bool HasAllFlags(this AccountPermissionFlags currentPermissions, AccountPermissionFlags requiredPermissions)
    {
        // With an empty required set this returns true for any current permissions, because x & 0
        // == 0.
        return (currentPermissions & requiredPermissions) == requiredPermissions;
    }

    /// <summary>
    /// Checks if the current permissions contain any of the required permissions.
    /// </summary>
    /// <param name="currentPermissions">The permissions the account currently has.</param>
    /// <param name="requiredPermissions">The permissions that are required.</param>
    /// <returns>True if the account has any of the required permissions; otherwise, false.</returns>

    public static bool HasAnyFlag(this AccountPermissionFlags currentPermissions, AccountPermissionFlags requiredPermissions)
    {
        // With an empty required set this always returns false, which is the opposite of
        // HasAllFlags for the same input.
        return (currentPermissions & requiredPermissions) != 0;
    }
}
