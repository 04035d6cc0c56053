// Stand-in for the ABP module packages that the OTS modules depend on (none is served here):
// each is a plain module with nothing to configure.
using Volo.Abp.Modularity;

namespace Volo.Abp.AuditLogging { public class AbpAuditLoggingDomainSharedModule : AbpModule { } }
namespace Volo.Abp.BackgroundJobs { public class AbpBackgroundJobsDomainSharedModule : AbpModule { } }
namespace Volo.Abp.BlobStoring.Database { public class BlobStoringDatabaseDomainSharedModule : AbpModule { } }
namespace Volo.Abp.OpenIddict { public class AbpOpenIddictDomainSharedModule : AbpModule { } }
namespace Volo.Abp.Account { public class AbpAccountApplicationContractsModule : AbpModule { } }

namespace Volo.Abp.FeatureManagement
{
    /// <summary>
    /// The ABP packages named here mark their dependencies with DependsOn and register localization
    /// resources and embedded files; these stubs declare and register none of them.
    /// </summary>
    public class AbpFeatureManagementDomainSharedModule : AbpModule { }
    public class AbpFeatureManagementApplicationContractsModule : AbpModule { }
}

namespace Volo.Abp.PermissionManagement
{
    public class AbpPermissionManagementDomainSharedModule : AbpModule { }
    public class AbpPermissionManagementApplicationContractsModule : AbpModule { }
}

namespace Volo.Abp.SettingManagement
{
    public class AbpSettingManagementDomainSharedModule : AbpModule { }
    public class AbpSettingManagementApplicationContractsModule : AbpModule { }
}

namespace Volo.Abp.Identity
{
    public class AbpIdentityDomainSharedModule : AbpModule { }
    public class AbpIdentityApplicationContractsModule : AbpModule { }
}

namespace Volo.Abp.TenantManagement
{
    public class AbpTenantManagementDomainSharedModule : AbpModule { }
    public class AbpTenantManagementApplicationContractsModule : AbpModule { }
}
