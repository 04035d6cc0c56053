/*
 * Limits a health check's last stored error message to 1000 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Monitoring;

public static class HealthCheckConsts
{
    public const int LastErrorMessageMaxLength = 1000;
}
