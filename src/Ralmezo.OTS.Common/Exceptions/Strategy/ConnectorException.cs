/*
 * Builds connector-scope strategy exceptions through a factory only, since the constructor is
 * private. Create replaces blank text fields with "!Unknown!", fills the shared payload, and then
 * adds venue, instance and status entries.
 */
using Ralmezo.OTS.Common.Enums.Orders;

namespace Ralmezo.OTS.Common.Exceptions.Strategy;

/// <summary>
/// Exception raised for connector-scope failures.
/// </summary>
public sealed class ConnectorException : StrategyBusinessException
{
    private ConnectorException(string code, string message, string description)
        : base($"OTS:ConnectorException:{code}", message, description)
    {
    }

    /// <summary>
    /// Creates a ConnectorException with structured payloads for UI, logs, and telemetry.
    /// </summary>
    public static ConnectorException Create(
        Guid venueId,
        string venueName,
        Guid instanceId,
        string instanceName,
        string connectorStatus,
        string code,
        string message,
        string description,
        OrderCancelRejection? rejectionToken = null,
        Guid? strategyInstanceId = null,
        IReadOnlyDictionary<string, object>? metadata = null)
    {
        // Only these four strings are normalized. The message and description pass through
        // unchanged.
        code = string.IsNullOrWhiteSpace(code) ? "!Unknown!" : code;
        venueName = string.IsNullOrWhiteSpace(venueName) ? "!Unknown!" : venueName;
        instanceName = string.IsNullOrWhiteSpace(instanceName) ? "!Unknown!" : instanceName;
        connectorStatus = string.IsNullOrWhiteSpace(connectorStatus) ? "!Unknown!" : connectorStatus;

        var ex = new ConnectorException(code, message, description);
        // The class name joins venue and instance, so a blank venue name gives "!Unknown!-Main"
        // for an instance named "Main". The code entry in the data is the bare code, while the
        // exception code carries the "OTS:ConnectorException:" prefix.
        ex.PopulateExceptionData(
            className: $"{venueName}-{instanceName}",
            code: code,
            message: message,
            description: description,
            severity: "error",
            strategyInstanceId: strategyInstanceId,
            metadata: metadata);
        // These keys are written after the metadata, so they overwrite metadata entries with the
        // same key.
        ex.WithData("venueId", venueId);
        ex.WithData("venueName", venueName);
        ex.WithData("instanceId", instanceId);
        ex.WithData("instanceName", instanceName);
        ex.WithData("connectorStatus", connectorStatus);
        // The rejection token is added only when one was given. Otherwise no rejectionToken key
        // exists.
        if (rejectionToken.HasValue)
        {
            ex.WithData("rejectionToken", rejectionToken);
        }

        return ex;
    }
}
