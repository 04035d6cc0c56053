namespace Ralmezo.OTS.Common.Enums.Trading;

/// <summary>
/// Represents the current state of a daily emergency credit exception request.
/// </summary>
public enum AllocationStatus
{
    /// <summary>
    /// Default value. Indicates an unspecified request state.
    /// </summary>
    Empty = 0,

    /// <summary>
    /// The request has been registered and is waiting for internal approval from a supervisor.
    /// </summary>
    Pending = 1,

    /// <summary>
    /// The request has been approved, and the additional shift exposure limit is active in the system.
    /// </summary>
    Approved = 2,

    /// <summary>
    /// The request has been denied by internal risk oversight.
    /// </summary>
    Rejected = 3,

    /// <summary>
    /// The window for the requested allocation window passed without activation or the validity limit expired.
    /// </summary>
    Expired = 4
}
