/*
 * Runs global feature setup at most once per process through a OneTimeRunner; the delegate body is
 * empty.
 */
using Volo.Abp.Threading;

namespace Ralmezo.OTS.Domain.Shared;

public static class OTSGlobalFeatureConfigurator
{
    private static readonly OneTimeRunner OneTimeRunner = new OneTimeRunner();

    public static void Configure()
    {
        OneTimeRunner.Run(() =>
        {
        });
    }
}
