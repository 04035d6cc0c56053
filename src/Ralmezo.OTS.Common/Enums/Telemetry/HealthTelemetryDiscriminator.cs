/*
 * Discriminator values for health telemetry. They start at 1, so 0 matches no member.
 */
namespace Ralmezo.OTS.Common.Enums.Telemetry;

public enum HealthTelemetryDiscriminator
{
    HealthCheck = 0x01,
    PerformanceMetrics = 0x02,
    SystemAlert = 0x03
}
