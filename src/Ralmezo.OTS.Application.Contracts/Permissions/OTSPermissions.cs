/*
 * Holds the constant name of the OTS permission group.
 */
namespace Ralmezo.OTS.Application.Contracts.Permissions;

public static class OTSPermissions
{
    public const string GroupName = "OTS";
}
