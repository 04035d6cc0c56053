namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Represents the operational statuses of a trading venue.
/// </summary>
public enum VenueStatus
{
    /// <summary>
    /// An unset status reads as Empty (0), not Online (1). Offline is 5.
    /// </summary>
    Empty,
    Online,            // Active with full functions.
    Maintenance,       // API Inactive for new connections. 
    CancelOnly,        // Orders are not accepted - only cancel ones.
    PostOnly,          // Under Algorithms order are rejected if they don't support marker status .
    Offline            // Venue is down. No actions are allowed.
};
