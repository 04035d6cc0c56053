/*
 * Registers the OTS permission group with ABP's permission system; Define adds the group only,
 * with no permissions beneath it.
 */
using Ralmezo.OTS.Domain.Shared.Localization;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.Localization;

namespace Ralmezo.OTS.Application.Contracts.Permissions;

public class OTSPermissionDefinitionProvider : PermissionDefinitionProvider
{
    public override void Define(IPermissionDefinitionContext context)
    {
        context.AddGroup(OTSPermissions.GroupName);
    }

    /// <summary>
    /// Wraps a permission name as a string localized through OTSResource.
    /// </summary>
    private static LocalizableString L(string name)
    {
        return LocalizableString.Create<OTSResource>(name);
    }
}
