/*
 * Fill fields selectable by name; Unknown is 0, the default value.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdFillFields
{
	Unknown,
	ExecutionId,
	OrderId,
	LastPrice,
	LastQty,
	Timestamp
}
