/*
 * Names connector service kinds; MarketData is 0 and the default.
 */
namespace Ralmezo.OTS.Common.Enums.Connector;

public enum ConnectorServiceType
{
    MarketData,
    OrderManagement,
    Cache,
    VenueInfo,
    Wallet,
    ConnectorTransport
}
