/*
 * Length limits for an asset's code, full name and network.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Trading;

public static class AssetInfoConsts
{
    public const int AssetMaxLength = 10;
    public const int FullNameMaxLength = 100;
    public const int NetworkMaxLength = 50;
}
