namespace Ralmezo.OTS.Common.Exceptions.MarketData;

/// <summary>
/// Exception thrown when a market data subscription operation fails.
/// </summary>
public class SubscriptionException : Exception
{
    /// <summary>
    /// The parameterless form gives a generic message that names no subscription.
    /// </summary>
    public SubscriptionException() : base("An error occurred during a market data subscription operation.")
    {
    }

    public SubscriptionException(string message) : base(message)
    {
    }

    public SubscriptionException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
