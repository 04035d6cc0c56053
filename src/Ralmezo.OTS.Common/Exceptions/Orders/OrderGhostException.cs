using Volo.Abp;
using Microsoft.Extensions.Logging;

namespace Ralmezo.OTS.Common.Exceptions.Orders;

/// <summary>
/// Represents an exception thrown when an order detected at the venue is not found in the local state cache.
/// </summary>
public class OrderGhostException : BusinessException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OrderGhostException"/> class.
    /// </summary>
    public OrderGhostException()
        : base("OTS:Order:001", "An untracked (ghost) order was detected during execution or synchronization.", logLevel: LogLevel.Warning)
    {
        // LogLevel is set again after the base call; it stays Warning in all three constructors.
        LogLevel = LogLevel.Warning;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OrderGhostException"/> class with the specified venue order id.
    /// </summary>
    /// <param name="venueOrderId">The identifier of the order at the venue.</param>
    public OrderGhostException(string venueOrderId) 
        : base("OTS:Order:001", $"Ghost order detected: {venueOrderId}. This order is active on the venue but missing from local cache.", logLevel: LogLevel.Warning)
    {
        // The venue order id is also kept in Data, so it can be read without parsing the message.
        this.WithData("VenueOrderId", venueOrderId);
        LogLevel = LogLevel.Warning;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OrderGhostException"/> class with a specified error message and optional inner exception.
    /// </summary>
    /// <param name="message">The error message.</param>
    /// <param name="innerException">The exception that caused the exception.</param>
    public OrderGhostException(string message, Exception? innerException = null) 
        : base("OTS:Order:001", message, innerException: innerException, logLevel: LogLevel.Warning)
    {
        LogLevel = LogLevel.Warning;
    }
}
