/*
 * Declares the ABP module for the application contracts layer. Its DependsOn list makes ABP load
 * the shared domain module and the listed ABP contract modules first. Before any service
 * registration, it runs the DTO extension setup.
 */
using Ralmezo.OTS.Domain.Shared;
using Volo.Abp.Account;
using Volo.Abp.FeatureManagement;
using Volo.Abp.Identity;
using Volo.Abp.Modularity;
using Volo.Abp.PermissionManagement;
using Volo.Abp.SettingManagement;
using Volo.Abp.TenantManagement;

namespace Ralmezo.OTS.Application.Contracts;

[DependsOn(
    typeof(OTSDomainSharedModule),
    typeof(AbpFeatureManagementApplicationContractsModule),
    typeof(AbpSettingManagementApplicationContractsModule),
    typeof(AbpIdentityApplicationContractsModule),
    typeof(AbpAccountApplicationContractsModule),
    typeof(AbpTenantManagementApplicationContractsModule),
    typeof(AbpPermissionManagementApplicationContractsModule)
    )]
public class OTSApplicationContractsModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        // Placed in PreConfigureServices because ABP runs that phase for every module before any
        // ConfigureServices.
        OTSDtoExtensions.Configure();
    }
}
