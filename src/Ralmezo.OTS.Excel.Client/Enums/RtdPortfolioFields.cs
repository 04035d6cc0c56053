/*
 * Portfolio limit and usage fields; Unknown is 0, the default value.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdPortfolioFields
{
	Unknown,
	TraderId,
	PortfolioId,
	PortfolioName,
	CanTrade,
	IsActive,
	MaxNotionalLimit,
	CurrentOpenNotional,
	MaxDailyVolumeLimit,
	CurrentDailyVolumeSpent
}
