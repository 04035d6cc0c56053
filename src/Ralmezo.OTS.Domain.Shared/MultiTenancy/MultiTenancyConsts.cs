/*
 * Compile-time flag for multi-tenancy, set to false.
 */
namespace Ralmezo.OTS.Domain.Shared.MultiTenancy;

public static class MultiTenancyConsts
{
    public const bool IsEnabled = false;
}
