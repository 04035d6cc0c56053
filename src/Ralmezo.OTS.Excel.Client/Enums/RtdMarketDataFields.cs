/*
 * Market data fields selectable by name; Unknown is 0, the default value.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdMarketDataFields
{
	Unknown,
	Venues,
	LastPrice,
	LastQty,
	BestBidPrice,
	BestBidQty,
	BestAskPrice,
	BestAskQty
}
