namespace Ralmezo.OTS.Common.Exceptions.Strategy;

/// <summary>
/// Exception raised for Smart Order Router (SOR) routing validation failures.
/// </summary>
public sealed class SORException : StrategyBusinessException
{
    private SORException(string code, string message, string description)
        : base($"OTS:SmartOrderRouterService:{code}", message, description)
    {
    }

    /// <summary>
    /// Creates an SORException with structured payloads for UI, logs, and telemetry.
    /// </summary>
    public static SORException Create(
        string code,
        string message,
        string description,
        Guid venueId,
        Guid? strategyInstanceId = null,
        IReadOnlyDictionary<string, object>? metadata = null)
    {
        code = string.IsNullOrWhiteSpace(code) ? "!Unknown!" : code;

        var ex = new SORException(code, message, description);
        ex.PopulateExceptionData(
            className: "SmartOrderRouterService",
            code: code,
            message: message,
            description: description,
            severity: "error",
            strategyInstanceId: strategyInstanceId,
            metadata: metadata);
        // An empty venue id is treated as absent, and its key is left out.
        if (venueId != Guid.Empty)
        {
            ex.WithData("venueId", venueId);
        }

        return ex;
    }
}
