/*
 * Wraps engine orchestration failures. The exception code is prefixed "OTS:Engine:", and the class
 * name is always "StrategyEngineService".
 */
namespace Ralmezo.OTS.Common.Exceptions.Strategy;

/// <summary>
/// Exception raised for engine-scope orchestration failures.
/// </summary>
public sealed class EngineException : StrategyBusinessException
{
    private EngineException(string code, string message, string description)
        : base($"OTS:Engine:{code}", message, description)
    {
    }

    /// <summary>
    /// Creates an EngineException with structured payloads for UI, logs, and telemetry.
    /// </summary>
    public static EngineException Create(
        string code,
        string message,
        string description,
        string? pluginName = null,
        Guid? strategyInstanceId = null,
        IReadOnlyDictionary<string, object>? metadata = null)
    {
        // Only the code gets the "!Unknown!" fallback. The message and description are left as
        // given.
        code = string.IsNullOrWhiteSpace(code) ? "!Unknown!" : code;

        var ex = new EngineException(code, message, description);
        ex.PopulateExceptionData(
            className: "StrategyEngineService",
            code: code,
            message: message,
            description: description,
            severity: "error",
            strategyInstanceId: strategyInstanceId,
            metadata: metadata);
        // With a blank plugin name no key is written, so a "pluginName" entry from the metadata
        // survives. A non-blank name overwrites it.
        if (!string.IsNullOrWhiteSpace(pluginName))
        {
            ex.WithData("pluginName", pluginName);
        }
        return ex;
    }
}
