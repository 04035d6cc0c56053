using System.Runtime.Serialization;

namespace Ralmezo.OTS.Common.Exceptions.Orders;

/// <summary>
/// Serialization keeps Strategy and RowNumber beside the Exception base fields.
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
    /// Chains to base(info, context), so the message and inner exception are restored too.
    /// </summary>
    protected ContextualOrderDetectionException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        if (info != null)
        {
            // A null stored strategy falls back to "Unknown", keeping the same default
            // as construction.
            Strategy = info.GetString("Strategy") ?? "Unknown";
            RowNumber = (int?)info.GetValue("RowNumber", typeof(int?));
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("Strategy", Strategy);
        info.AddValue("RowNumber", RowNumber, typeof(int?));
    }

    #endregion 
}
