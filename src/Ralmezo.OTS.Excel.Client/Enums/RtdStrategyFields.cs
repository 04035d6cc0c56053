/*
 * Strategy fields selectable by name; Unknown is 0, the default value.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdStrategyFields
{
	Unknown,
	Name,
	RealizedPnL,
	UnrealizedPnL,
	Status,
	TtlTrades,
	TtlOrders
}
