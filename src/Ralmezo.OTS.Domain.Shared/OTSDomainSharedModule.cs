/*
 * ABP module for the shared domain layer. It declares the framework domain-shared modules it
 * depends on and runs the one-time global feature and module extension setup before services are
 * configured. It then registers embedded files, the OTS localization resource with its languages,
 * and the mapping from exception codes to text.
 */
using Volo.Abp.Reflection;
using Volo.Abp.FeatureManagement;
using Volo.Abp.Localization;
using Volo.Abp.Localization.ExceptionHandling;
using Volo.Abp.Modularity;
using Volo.Abp.SettingManagement;
using Volo.Abp.VirtualFileSystem;
using Volo.Abp.TenantManagement;
using Volo.Abp.Validation.Localization;
using Volo.Abp.Threading;
using Ralmezo.OTS.Domain.Shared.Localization;
using Volo.Abp.Identity;
using Volo.Abp.OpenIddict;
using Volo.Abp.PermissionManagement;
using Ralmezo.OTS.Domain.Shared.MultiTenancy;
using Volo.Abp.BackgroundJobs;
using Volo.Abp.AuditLogging;
using Volo.Abp.BlobStoring.Database;

namespace Ralmezo.OTS.Domain.Shared;

[DependsOn(
    typeof(AbpAuditLoggingDomainSharedModule),
    typeof(AbpBackgroundJobsDomainSharedModule),
    typeof(AbpFeatureManagementDomainSharedModule),
    typeof(AbpPermissionManagementDomainSharedModule),
    typeof(AbpSettingManagementDomainSharedModule),
    typeof(AbpIdentityDomainSharedModule),
    typeof(AbpOpenIddictDomainSharedModule),
    typeof(AbpTenantManagementDomainSharedModule),
    typeof(BlobStoringDatabaseDomainSharedModule)
)]
public class OTSDomainSharedModule : AbpModule
{
    /// <summary>
    /// ABP runs PreConfigureServices for every module before any ConfigureServices, so this setup
    /// happens ahead of regular service configuration.
    /// </summary>
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        OTSGlobalFeatureConfigurator.Configure();
        OTSModuleExtensionConfigurator.Configure();
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpVirtualFileSystemOptions>(options =>
        {
            // Embeds this assembly's resources in the virtual file system, which lets the
            // /Localization/OTS JSON path below resolve.
            options.FileSets.AddEmbedded<OTSDomainSharedModule>();
        });

        Configure<AbpLocalizationOptions>(options =>
        {
            // English is the resource's default culture; inheriting from AbpValidationResource
            // lets validation texts come from ABP when OTS has no entry of its own.
            options.Resources
                .Add<OTSResource>("en")
                .AddBaseTypes(typeof(AbpValidationResource))
                .AddVirtualJson("/Localization/OTS");

            options.DefaultResourceType = typeof(OTSResource);
            
            // Registers English and Brazilian Portuguese as selectable languages, each using the
            // same code for culture and UI culture.
            options.Languages.Add(new LanguageInfo("en", "en", "English"));
            options.Languages.Add(new LanguageInfo("pt-BR", "pt-BR", "Portuguese (Brazil)"));
        });

        Configure<AbpExceptionLocalizationOptions>(options =>
        {
            // Error codes in the OTS namespace are resolved to messages through OTSResource.
            options.MapCodeNamespace("OTS", typeof(OTSResource));
        });
    }
}
