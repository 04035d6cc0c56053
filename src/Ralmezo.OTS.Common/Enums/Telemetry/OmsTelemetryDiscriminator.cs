/*
 * Discriminator values for order telemetry. They start at 1, so 0 matches none.
 */
namespace Ralmezo.OTS.Common.Enums.Telemetry;

public enum OmsTelemetryDiscriminator
{
    OrderRequest = 0x01,
    Order = 0x02
}
