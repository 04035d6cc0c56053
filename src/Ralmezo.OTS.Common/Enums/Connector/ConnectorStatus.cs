namespace Ralmezo.OTS.Common.Enums.Connector;

/// <summary>
/// Represents the status of a connector within the trading engine system.
/// </summary>
/// <remarks>
/// Enum types such as Created, Connecting, WaitingMarket, Connected, Degraded, OnError, EmergencyStopped, Disconnecting, and Disconnected are used
/// to track the lifecycle stages of connectors, ensuring accurate health and operational monitoring.
/// </remarks>
public enum ConnectorStatus
{
    /// <summary>
    /// From WaitingMarket onward the numbers differ from ConnectionStatus: Connected is 4 here and
    /// 3 there. Map by name, not by cast.
    /// </summary>
    Empty = 0,
    
    // Initial Sequence
    Created = 1,
    Connecting = 2,

    // Waiting States
    WaitingMarket = 3,

    // Stream Healthcheck Status
    Connected = 4,
    Healthy = 5,

    // Non-Healthy Status
    Degraded = 6,
    EmergencyStopped = 7,

    // Error Status
    OnError = 8,

    // Closing Sequence
    Disconnecting = 9,
    Disconnected = 10,
}
