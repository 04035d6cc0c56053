/*
 * Order fields, from routing identifiers to execution state; Unknown is 0, the default value.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdOrderFields
{
	Unknown,
	Portfolio,
	Venue,
	Ticker,
	ClientOrderId,
	VenueOrderId,
	StrategyInstance,
	OrderSide,
	OrderType,
	OrderQuantity,
	OrderPrice,
	ExecutedQuantity,
	AveragePrice,
	Status,
	IsActive,
	Text
}
