/*
 * Length limits for performance metric text fields; the last error message uses int.MaxValue, so
 * it has no practical limit.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Monitoring;

public static class PerformanceMetricsConsts
{
    public const int StrategyInstanceNameMaxLength = 100;
    public const int AlgorithmNameMaxLength = 100;
    public const int RuntimeVersionMaxLength = 20;
    public const int LastErrorCodeMaxLength = 50;
    public const int LastErrorMessageMaxLength = int.MaxValue;
}
