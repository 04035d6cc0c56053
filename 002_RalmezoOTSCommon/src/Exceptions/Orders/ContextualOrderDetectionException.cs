using System.Runtime.Serialization;

namespace Ralmezo.OTS.Common.Exceptions.Orders;

/// <summary>
/// Serialization keeps only Strategy and RowNumber; the Exception base fields are not restored by
/// this constructor.
/// </summary>
[Serializable]
public class ContextualOrderDetectionException : Exception
{
    public int? RowNumber { get; }

    /// <summary>
    /// Strategy defaults to "Unknown" unless the four-argument constructor or deserialization sets
    /// it, and that constructor may set it to null.
    /// </summary>
    public string? Strategy { get; } = "Unknown";

    public ContextualOrderDetectionException() : base("Failed to detect a valid Order ID in the current Excel context.") { }

    public ContextualOrderDetectionException(string message) : base(message) { }

    public ContextualOrderDetectionException(string message, Exception innerException) : base(message, innerException) { }

    public ContextualOrderDetectionException(string message, string strategy, int? rowNumber, Exception innerException) : base(message, innerException)
    {
        Strategy = strategy;
        RowNumber = rowNumber;
    }

    #region Serialization

    /// <summary>
    /// This constructor does not chain to base(info, context), so the message and inner exception
    /// are not restored.
    /// </summary>
    protected ContextualOrderDetectionException(SerializationInfo info, StreamingContext context)
    {
        if (info != null)
        {
            // A missing or null stored strategy falls back to "Unknown", keeping the same default
            // as construction.
            Strategy = info.GetString("Strategy") ?? "Unknown";
            RowNumber = (int?)info.GetValue("RowNumber", typeof(int?));
        }
    }

    #endregion 
}
