namespace Ralmezo.OTS.Common.Enums.Orders;

/// <summary>
/// Represents the status of an order request in the system.
/// </summary>
public enum OrderRequestStatus
{
    /// <summary>
    /// Indicates the order request is in an unspecified state.
    /// </summary>
    Empty,

    /// <summary>
    /// Indicates that the order request was created but not sent.
    /// </summary>
    Pending,

    /// <summary>
    /// Indicates that the request failed due to pre-validation (Risk, Balance, or Constraints).
    /// </summary>
    Failed,

    /// <summary>
    /// Indicates the order request has been cleared by the Risk Engine.
    /// </summary>
    Approved,

    /// <summary>
    /// Indicates that the order request has been submitted to the venue.
    /// </summary>
    Submitted,

    /// <summary>
    /// Indicates the order request has been rejected (e.g., exceeds risk limits, invalid parameters).
    /// </summary>
    Rejected,

    /// <summary>
    /// Indicates the order request has been cancelled before execution.
    /// </summary>
    Cancelled
}
