/*
 * Length limits for a strategy definition leg's name, group and execution condition text.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Strategy;

public static class StrategyDefinitionLegConsts
{
    public const int NameMaxLength = 100;
    public const int StrategyGroupMaxLength = 50;
    public const int ExecutionConditionMaxLength = 500;
}
