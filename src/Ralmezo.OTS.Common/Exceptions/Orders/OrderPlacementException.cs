namespace Ralmezo.OTS.Common.Exceptions.Orders;

/// <summary>
/// Exception thrown when order placement fails due to venue rejection or technical errors.
/// </summary>
public class OrderPlacementException : Exception
{
    /// <summary>
    /// The parameterless form gives a generic message that names no order.
    /// </summary>
    public OrderPlacementException() : base("Failed to place the specified order on the venue.")
    {
    }

    public OrderPlacementException(string message) : base(message)
    {
    }

    public OrderPlacementException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
