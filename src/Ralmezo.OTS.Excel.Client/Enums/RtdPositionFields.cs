/*
 * Position fields selectable by name; Unknown is 0, the default value.
 */
using System;

namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdPositionFields
{
	Unknown,
	VenueId,
	VenueName,
	Currency,
	Ticker,
	Type,
	Side,
	Reserved,
	Available,
	AveragePrice,
	LastPrice
}
