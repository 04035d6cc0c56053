/*
 * Wraps strategy-runtime failures under an "OTS:Runtime:" code. The class name is fixed as
 * "StrategyRuntime" whatever plugin name is passed.
 */
namespace Ralmezo.OTS.Common.Exceptions.Strategy;

/// <summary>
/// Exception raised for strategy-runtime execution failures.
/// </summary>
public sealed class RuntimeException : StrategyBusinessException
{
    private RuntimeException(string code, string message, string description)
        : base($"OTS:Runtime:{code}", message, description)
    {
    }

    /// <summary>
    /// Creates a RuntimeException with structured payloads for UI, logs, and telemetry.
    /// </summary>
    public static RuntimeException Create(
        string code,
        string message,
        string description,
        string pluginName,
        Guid strategyInstanceId,
        IReadOnlyDictionary<string, object>? metadata = null)
    {
        code = string.IsNullOrWhiteSpace(code) ? "!Unknown!" : code;
        // A blank plugin name falls back to "StrategyRuntime", so the pluginName key is always
        // present.
        pluginName = string.IsNullOrWhiteSpace(pluginName) ? "StrategyRuntime" : pluginName;

        var ex = new RuntimeException(code, message, description);
        ex.PopulateExceptionData(
            className: "StrategyRuntime",
            code: code,
            message: message,
            description: description,
            severity: "error",
            strategyInstanceId: strategyInstanceId,
            metadata: metadata);
        // Written after the metadata, so it overrides a "pluginName" metadata entry.
        ex.WithData("pluginName", pluginName);
        return ex;
    }
}
