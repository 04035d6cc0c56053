/*
 * Discriminator values for risk telemetry. They start at 1, so 0 matches none.
 */
namespace Ralmezo.OTS.Common.Enums.Telemetry;

public enum RmsTelemetryDiscriminator
{
    TradePosition = 0x01,
    ManualPosition = 0x02,
    MultilateralTransferPosition = 0x03,
    RiskAudit = 0x04
}
