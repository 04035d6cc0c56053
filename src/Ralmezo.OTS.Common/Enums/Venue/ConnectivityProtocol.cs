/*
 * Venue transport protocols; Empty is 0 and TCPStream is 4.
 */
namespace Ralmezo.OTS.Common.Enums.Venue;

public enum ConnectivityProtocol
{
    Empty,
    Fix,
    Rest,
    WebSocket,
    TCPStream
}
