/*
 * Limits for strategy executions: text length limits, plus a 5-minute warning threshold that sits
 * below the 60-minute maximum duration.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Strategy;

public static class StrategyExecutionConsts
{
    public const int ExecutionDetailsMaxLength = 500;
    public const int ErrorMessageMaxLength = 1000;
    public const int MaxExecutionDurationMinutes = 60;
    public const int WarningExecutionDurationMinutes = 5;
}
