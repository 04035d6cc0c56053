namespace Ralmezo.OTS.Common.Exceptions.Strategy;

/// <summary>
/// Exception raised for Risk Management Service (RMS) pre-trading failures.
/// </summary>
public sealed class RMSPreTradingException : StrategyBusinessException
{
    private RMSPreTradingException(string code, string message, string description)
        : base($"OTS:RiskManagementService:PreTrading:{code}", message, description)
    {
    }

    /// <summary>
    /// Creates an RMSPreTradingException with structured payloads for UI, logs, and telemetry.
    /// </summary>
    public static RMSPreTradingException Create(
        string code,
        string message,
        string description,
        Guid? strategyInstanceId = null,
        IReadOnlyDictionary<string, object>? metadata = null)
    {
        code = string.IsNullOrWhiteSpace(code) ? "!Unknown!" : code;

        var ex = new RMSPreTradingException(code, message, description);
        // The Data code gets the "PreTrading:" segment as well, matching the tail of the exception
        // code, for example "PreTrading:LimitBreach".
        ex.PopulateExceptionData(
            className: "RiskManagementService",
            code: $"PreTrading:{code}",
            message: message,
            description: description,
            severity: "error",
            strategyInstanceId: strategyInstanceId,
            metadata: metadata);
        return ex;
    }
}
