/*
 * Hedge fields selectable by name; Unknown is 0, the default value.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdHedgeFields
{
	Unknown,
	Ticker,
	ForwardPoints,
	LastTradePrice,
	SpotPrice,
	Exposure,
	Status
}
