namespace Ralmezo.OTS.Common.Enums.Connector;

/// <summary>
/// Represents the various states of the connection process, including
/// successful connection, disconnection, and error handling states.
/// </summary>
public enum ConnectionStatus
{
    /// <summary>
    /// Values are explicit and differ from ConnectorStatus, where Connected is 4 rather than 3.
    /// Convert between them by name, not by cast.
    /// </summary>
    Empty = 0,

    // Initial Sequence
    Created = 1,
    Connecting = 2,

    // Stream Status
    Connected = 3,

    // Health Status
    Healthy = 4,

    // Non-Healthy Status
    Degraded = 5,
    EmergencyStopped = 6,

    // Error Status
    OnError = 7,

    // Closing Sequence
    Disconnecting = 8,
    Disconnected = 9,
}
