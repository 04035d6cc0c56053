namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Specifies the capabilities supported by a trading venue.
/// </summary>
[Flags]
public enum VenueCapabilities
{
    None = 0,
    SupportsRestApi = 1 << 0,
    SupportsWebSocket = 1 << 1,

    SupportsTCPStream = 1 << 2,
    SupportsFixApi = 1 << 3,

    SupportsWithdrawals = 1 << 4,
    SupportsDeposits = 1 << 5,

    /// <summary>
    /// All is 63, the six bits 1 through 32. Any new bit must be added here too.
    /// </summary>
    All = SupportsRestApi | SupportsWebSocket | SupportsTCPStream | SupportsFixApi | SupportsWithdrawals | SupportsDeposits
}
