/*
 * Builds a rate-limit error with code OTS:00105 that records venue, instance and timestamp in the
 * exception data. The detailed constructor chains to the simple one with a message made by
 * BuildMessage, then adds the limit fields. Because of that chaining, the venue and instance
 * entries are always written before the limit entries.
 */
using Microsoft.Extensions.Logging;
using Ralmezo.OTS.Common.Enums.Monitoring;
using Volo.Abp;


namespace Ralmezo.OTS.Common.Exceptions.Connectors;

public sealed class RateLimitExceededException : BusinessException
{
    /// <summary>
    /// A null or whitespace message falls back to "Rate limit exceeded.". Timestamp is the UTC time
    /// at construction, not the time of the breach.
    /// </summary>
    public RateLimitExceededException(Guid venueId, Guid instanceId, InstanceName instanceName, string message)
        : base("OTS:00105", string.IsNullOrWhiteSpace(message) ? "Rate limit exceeded." : message, logLevel: LogLevel.Warning)
    {
        this.WithData("VenueId", venueId);
        this.WithData("InstanceId", instanceId);
        this.WithData("InstanceName", instanceName.ToString());
        this.WithData("Timestamp", DateTime.UtcNow);
    }

    /// <summary>
    /// BuildMessage never returns blank text, so the fallback message in the chained constructor is
    /// never used from here.
    /// </summary>
    public RateLimitExceededException(
        Guid venueId,
        Guid instanceId,
        InstanceName instanceName,
        string rateLimitType,
        int limit,
        TimeSpan window,
        string scope,
        string? scopeId = null,
        string? selector = null)
        : this(venueId, instanceId, instanceName, BuildMessage(rateLimitType, limit, window, scope, scopeId, selector))
    {
        // The data keeps the raw type, scope, scopeId and selector, not the normalized text shown
        // in the message.
        this.WithData("RateLimitType", rateLimitType);
        this.WithData("Limit", limit);
        this.WithData("Window", window.ToString());
        this.WithData("Scope", scope);
        this.WithData("ScopeId", scopeId ?? string.Empty);
        this.WithData("Selector", selector ?? string.Empty);
    }

    public static string BuildMessage(
        string rateLimitType,
        int limit,
        TimeSpan window,
        string scope,
        string? scopeId,
        string? selector)
    {
        var normalizedType = string.IsNullOrWhiteSpace(rateLimitType) ? "Unknown" : rateLimitType;
        var normalizedScope = string.IsNullOrWhiteSpace(scope) ? "Unknown" : scope;
        var normalizedSelector = string.IsNullOrWhiteSpace(selector) ? "*" : selector;
        var normalizedScopeId = string.IsNullOrWhiteSpace(scopeId) ? "<none>" : scopeId;

        return $"Rate limit exceeded. Type={normalizedType}, Limit={limit}, Window={window}, Scope={normalizedScope}, ScopeId={normalizedScopeId}, Selector={normalizedSelector}.";
    }
}
