/*
 * Connector identity and per-service status fields; Unknown is 0, the default value.
 */
namespace Ralmezo.OTS.Excel.Client.Enums;

public enum RtdConnectorFields
{
	Unknown,
	VenueId,
	VenueName,
	InstanceId,
	InstanceName,
	ServiceStatus,
	CacheManagerStatus,
	MarketDataStatus,
	VenueInfoStatus,
	OrderManagementStatus,
	WalletStatus,
	IsOperational,
	LastHeartbeat
}
