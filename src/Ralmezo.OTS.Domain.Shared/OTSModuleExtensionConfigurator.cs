/*
 * Guards module extension setup with a OneTimeRunner, so repeated Configure calls run the two
 * property configuration steps only once; both steps have empty bodies.
 */
using Volo.Abp.Threading;

namespace Ralmezo.OTS.Domain.Shared;

public static class OTSModuleExtensionConfigurator
{
    private static readonly OneTimeRunner OneTimeRunner = new OneTimeRunner();

    public static void Configure()
    {
        OneTimeRunner.Run(() =>
        {
            // Existing properties are configured before extra properties.
            ConfigureExistingProperties();
            ConfigureExtraProperties();
        });
    }

    private static void ConfigureExistingProperties()
    {
    }

    private static void ConfigureExtraProperties()
    {
    }
}
