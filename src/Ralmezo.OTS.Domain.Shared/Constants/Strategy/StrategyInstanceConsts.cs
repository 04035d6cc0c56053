/*
 * Length limits for strategy instance text; the action message limit is int.MaxValue, so in
 * practice it is unbounded.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Strategy;

public static class StrategyInstanceConsts
{
    public const int NameMaxLength = 100;
    public const int PluginNameMaxLength = 200;
    public const int ActionCodeMaxLength = 100;
    public const int ActionMessageMaxLength = int.MaxValue;
}
