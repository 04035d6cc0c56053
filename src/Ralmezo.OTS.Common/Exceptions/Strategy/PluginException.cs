/*
 * Wraps plugin execution failures under an "OTS:Plugin:" code, using the plugin name as the class
 * name in the structured data.
 */
namespace Ralmezo.OTS.Common.Exceptions.Strategy;

/// <summary>
/// Exception raised for plugin-scope execution failures.
/// </summary>
public sealed class PluginException : StrategyBusinessException
{
    private PluginException(string code, string message, string description)
        : base($"OTS:Plugin:{code}", message, description)
    {
    }

    /// <summary>
    /// Creates a PluginException with structured payloads for UI, logs, and telemetry.
    /// </summary>
    public static PluginException Create(
        string code,
        string message,
        string description,
        string pluginName,
        Guid strategyInstanceId,
        IReadOnlyDictionary<string, object>? metadata = null)
    {
        // Unlike the sibling factories, this one trims its values. For example, code " P01 "
        // becomes "P01" and gives "OTS:Plugin:P01".
        var safeCode = string.IsNullOrWhiteSpace(code) ? "!Unknown!" : code.Trim();
        var safePluginName = string.IsNullOrWhiteSpace(pluginName) ? "UnknownPlugin" : pluginName.Trim();

        var ex = new PluginException(safeCode, message, description);
        ex.PopulateExceptionData(
            className: safePluginName,
            code: safeCode,
            message: message,
            description: description,
            severity: "error",
            strategyInstanceId: strategyInstanceId,
            metadata: metadata);
        // Written after the metadata, so it replaces any "pluginName" metadata entry. A Guid.Empty
        // strategyInstanceId is dropped by the shared payload writer.
        ex.WithData("pluginName", safePluginName);
        return ex;
    }
}
