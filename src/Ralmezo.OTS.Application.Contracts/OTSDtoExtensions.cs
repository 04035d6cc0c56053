/*
 * A static OneTimeRunner makes the setup run at most once, however often Configure is called.
 */
using Volo.Abp.Threading;

namespace Ralmezo.OTS.Application.Contracts;

public static class OTSDtoExtensions
{
    private static readonly OneTimeRunner OneTimeRunner = new OneTimeRunner();

    public static void Configure()
    {
        OneTimeRunner.Run(() =>
        {
        });
    }
}
