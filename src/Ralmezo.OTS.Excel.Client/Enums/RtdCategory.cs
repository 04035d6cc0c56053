/*
 * Top-level data categories; Unknown is 0, so an unset value reads Unknown.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdCategory
{
	Unknown,
	OrderBook,
	Ticker,
	Trade,
	Hedge,
	Strategy,
	Portfolio,
	Order,
	Fills,
	Connectors,
	Telemetry
}
