using Ralmezo.OTS.Common.Exceptions.Connectors;
using Ralmezo.OTS.Common.Exceptions.MarketData;
using Ralmezo.OTS.Common.Exceptions.Orders;
using Volo.Abp;

namespace Ralmezo.OTS.Common.Exceptions.Strategy;

/// <summary>
/// Structured exception model for real-time monitoring and diagnostics.
/// </summary>
/// <remarks>
/// Use this type when you need:
/// - UI consumers: severity + description + structured data payload
/// - runtime alert consumers: strategy instance/operation attribution
/// - telemetry consumers: stable class + code + message + details fields
///
/// Derived exceptions provide built-in code prefixes:
/// - ConnectorException
/// - EngineException
/// - PluginException
/// - RMSPreTradingException
/// - RuntimeException
/// - SORException
///
/// ABP mapping contract:
/// - exception code  -> ProblemDetails.code (via IHasErrorCode)
/// - exception message -> ProblemDetails.title (via BusinessException.Message)
/// - exception description -> ProblemDetails.detail (via BusinessException.Details)
///
/// Do not use Exception.Message as business description. The description
/// is set in the exception constructor as the BusinessException.Details property.
/// </remarks>
public class StrategyBusinessException : BusinessException
{
    /// <summary>
    /// Protects direct construction of the base type.
    /// </summary>
    protected StrategyBusinessException(string code, string message, string description)
        : base(code, message, description, logLevel: Microsoft.Extensions.Logging.LogLevel.Warning)
    {
        // The description is assigned to Details again after the base constructor, so Details
        // always holds the description that was passed in.
        Details = description;
    }

    /// <summary>
    /// Creates a structured strategy exception without requiring callers to instantiate a concrete subclass directly.
    /// </summary>
    /// <param name="className">Logical producer/class name (for example "TradingPlatformConnector", "ScriptIntentOrchestrator").</param>
    /// <param name="code">Short protocol-approved code value (naming is the caller's decision).</param>
    /// <param name="message">Human-readable short title.</param>
    /// <param name="description">Detailed contextual reason for UI/Diagnostics.</param>
    /// <param name="severity">Logical severity routing value: "info", "warning", or "error" (case-insensitive input).</param>
    /// <param name="strategyInstanceId">Optional instance correlation key.</param>
    /// <param name="metadata">Additional structured data for diagnostics and UI.</param>
    public static StrategyBusinessException Create(
        string className,
        string code,
        string message,
        string description,
        string severity = "error",
        Guid? strategyInstanceId = null,
        IReadOnlyDictionary<string, object>? metadata = null)
    {
        // Both parts default to "!Unknown!", so the code is never "OTS::" and is at least
        // "OTS:!Unknown!:!Unknown!".
        var safeClassName = string.IsNullOrWhiteSpace(className) ? "!Unknown!" : className;
        var safeCode = string.IsNullOrWhiteSpace(code) ? "!Unknown!" : code;

        // The "OTS:" prefix is a routing/grouping hint, not a reliable runtime type proof.
        // Any string can match this prefix, so it must never be used as a security or type filter.
        // Exception identity decisions must use concrete exception type, not this code text.
        var exceptionCode = $"OTS:{safeClassName}:{safeCode}";
        // Severity is stored only in Data; the ABP log level stays Warning whatever severity is
        // passed in.
        var safeSeverity = NormalizeSeverity(severity);

        var ex = new StrategyBusinessException(exceptionCode, message, description);
        ex.PopulateExceptionData(
            className: safeClassName,
            code: safeCode,
            message: message,
            description: description,
            severity: safeSeverity,
            strategyInstanceId: strategyInstanceId,
            metadata: metadata);

        return ex;
    }

    /// <summary>
    /// Intentionally overrides Data presentation for OTS structured payload reporting.
    /// </summary>
    /// <remarks>
    /// This project uses a pipe-delimited single-line summary by design for OTS logs.
    /// It is intentional deviation from typical multi-line stack presentations.
    /// </remarks>
    /// <returns>Single-line diagnostic summary including metadata data keys.</returns>
    public override string ToString()
    {
        // The cast assumes every Data key is a string. This holds for keys written through
        // WithData here, but a non-string key added elsewhere would throw.
        var dataSummary = Data.Count > 0
            ? string.Join(" | ", Data.Keys.Cast<string>().Select(k => $"{k}: {Data[k]}"))
            : "No extra data";

        // The label is always the base type name, even for subclasses, so subclasses are
        // distinguished by Code, not by this prefix.
        return $"[{nameof(StrategyBusinessException)}] {Code}: {Message} ({dataSummary})";
    }

    /// <summary>
    /// StackTrace capture is intentionally disabled for OTS structured exceptions.
    /// </summary>
    /// <remarks>
    /// Diagnostic context is intentionally carried through <see cref="BusinessException.Details"/>
    /// and <see cref="Exception.Data"/> for UI, logs, metrics, and remoting safety.
    /// Do not rely on <see cref="Exception.StackTrace"/> for payload shaping.
    /// </remarks>
    public override string? StackTrace => null;

    /// <summary>
    /// Centralizes structured diagnostic write-back into <see cref="Exception.Data"/>.
    /// </summary>
    /// <remarks>
    /// Contract semantics:
    /// - <see cref="BusinessException.Details"/> is the human-readable diagnostic summary, not a populated data dictionary.
    /// - <see cref="Exception.Data"/> is the structured payload surface.
    /// - Key collisions are last-writer-wins within this process behavior.
    /// - Metadata entries with blank keys or null values are skipped.
    /// </remarks>
    protected void PopulateExceptionData(
        string className,
        string code,
        string message,
        string description,
        string severity,
        Guid? strategyInstanceId,
        IReadOnlyDictionary<string, object>? metadata)
    {
        // The fixed keys are written first so that caller metadata can overwrite them under the
        // last-writer-wins rule.
        WithData("className", className)
            .WithData("severity", severity)
            .WithData("code", code)
            .WithData("message", message)
            .WithData("description", description);

        // An empty Guid is treated the same as no id.
        if (strategyInstanceId.HasValue && strategyInstanceId.Value != Guid.Empty)
        {
            WithData("strategyInstanceId", strategyInstanceId.Value);
        }

        if (metadata is null)
        {
            return;
        }

        // Metadata is applied in dictionary order, so if two entries collide the later one wins.
        foreach (var pair in metadata)
        {
            if (!string.IsNullOrWhiteSpace(pair.Key) && pair.Value is not null)
            {
                WithData(pair.Key, pair.Value);
            }
        }
    }

    /// <summary>
    /// Normalizes severity routing hints into the supported fixed set.
    /// </summary>
    /// <remarks>
    /// Allowed normalized values are exactly: "info", "warning", "error".
    /// Unknown or blank values default to "error" for safe UI/runtime alerting behavior.
    /// </remarks>
    private static string NormalizeSeverity(string severity)
    {
        // Checking for null or blank before Trim avoids a NullReferenceException on null input.
        if (string.IsNullOrWhiteSpace(severity))
        {
            return "error";
        }

        // Matching is case-insensitive and ignores surrounding whitespace, so " Warning " becomes
        // "warning".
        var normalized = severity.Trim().ToLowerInvariant();
        return normalized switch
        {
            "error" => "error",
            "warning" => "warning",
            "info" => "info",
            _ => "error"
        };
    }
}
