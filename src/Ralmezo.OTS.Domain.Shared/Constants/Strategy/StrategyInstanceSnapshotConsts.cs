/*
 * Length limits for strategy instance snapshots, with the same values as the performance metrics
 * limits, including an effectively unbounded last error message.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Strategy;

public static class StrategyInstanceSnapshotConsts
{
    public const int StrategyInstanceNameMaxLength = 100;
    public const int AlgorithmNameMaxLength = 100;
    public const int RuntimeVersionMaxLength = 20;
    public const int LastErrorCodeMaxLength = 50;
    public const int LastErrorMessageMaxLength = int.MaxValue;
}
