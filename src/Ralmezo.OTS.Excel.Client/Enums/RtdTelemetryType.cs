/*
 * Telemetry kinds. There is no Unknown member, so the default value 0 is Strategies.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdTelemetryType
{
	Strategies,
	Portfolios,
	Connectors,
	Orders,
	Fills
}
