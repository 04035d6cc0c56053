namespace Ralmezo.OTS.Common.Exceptions.Orders;

/// <summary>
/// Exception thrown when order cancellation fails due to venue rejection or technical errors.
/// </summary>
public class OrderCancellationException : Exception
{
    /// <summary>
    /// The parameterless form gives a generic message that names no order.
    /// </summary>
    public OrderCancellationException() : base("Failed to cancel the specified order.")
    {
    }

    public OrderCancellationException(string message) : base(message)
    {
    }

    public OrderCancellationException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
