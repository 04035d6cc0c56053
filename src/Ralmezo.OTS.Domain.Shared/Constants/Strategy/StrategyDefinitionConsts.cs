/*
 * Length limits for a strategy definition's name, description and plugin name.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Strategy;

public static class StrategyDefinitionConsts
{
    public const int NameMaxLength = 100;
    public const int DescriptionMaxLength = 1000;
    public const int PluginNameMaxLength = 200;
}
