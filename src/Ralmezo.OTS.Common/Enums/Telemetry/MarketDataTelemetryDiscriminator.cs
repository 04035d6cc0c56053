/*
 * Discriminator values for market data telemetry. They start at 1, so 0 matches none.
 */
namespace Ralmezo.OTS.Common.Enums.Telemetry;

public enum MarketDataTelemetryDiscriminator
{
    OrderBook = 0x01,
    Ticker = 0x02,
    Trade = 0x03,
    AggregatedOrderBook = 0x04
}
