/*
 * Severity levels numbered 0 to 3, rising from Healthy to Critical.
 */
namespace Ralmezo.OTS.Common.Enums.Monitoring;

public enum HealthSeverity
{
    Healthy = 0,
    Warning,
    Degraded,
    Critical,
}
