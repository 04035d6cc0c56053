namespace Ralmezo.OTS.Common.Exceptions.Orders;

/// <summary>
/// Exception thrown when an order cannot be found.
/// </summary>
public class OrderNotFoundException : Exception
{
    /// <summary>
    /// The parameterless form gives a generic message that names no order.
    /// </summary>
    public OrderNotFoundException() : base("The requested order could not be found.")
    {
    }

    public OrderNotFoundException(string message) : base(message)
    {
    }

    public OrderNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
