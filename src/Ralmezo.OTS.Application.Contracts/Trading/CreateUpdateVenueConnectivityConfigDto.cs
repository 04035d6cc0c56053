using System;
using Ralmezo.OTS.Common.Enums.Monitoring;
using Ralmezo.OTS.Common.Enums.Venue;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Write shape of a venue connection profile. Its defaults differ from VenueConfigDto: here the
/// rate limits, ping interval and retry count default to 0, the timeout to 50000 ms and IsEnabled
/// to false. Password is sent in clear text within this input. A null Port means none was given,
/// and a null AvailabilityWindow means no schedule was sent. This input has no fields for REST or
/// WebSocket endpoints, API keys or API secrets, even though VenueConnectivityConfigDto carries
/// them.
/// </summary>
public class CreateUpdateVenueConnectivityConfigDto
{
    /// <summary>Gets or sets the unique identifier of the configuration.</summary>
    public Guid Id { get; set; }

    /// <summary>Gets or sets the unique identifier of the venue this config belongs to.</summary>
    public Guid VenueId { get; set; }

    /// <summary>Gets or sets the communication protocol.</summary>
    public ConnectivityProtocol Protocol { get; set; }

    /// <summary>Gets or sets the deployment environment.</summary>
    public VenueEnvironment Environment { get; set; }

    /// <summary>Gets or sets the ServiceConfigurationType for this configuration.</summary>
    public ServiceConfigurationType ServiceConfigurationType { get; set; }

    /// <summary>Gets or sets the InstanceName for this configuration.</summary>
    public InstanceName InstanceName { get; set; }

    /// <summary>Gets or sets the maximum number of order submission and cancellation operations allowed per second.</summary>
    public int MaxOrdersPerSec { get; set; }

    /// <summary>Gets or sets the maximum number of metadata query tasks allowed per second.</summary>
    public int MaxRequestsPerSec { get; set; }

    /// <summary>Gets or sets the default maximum response time allowed for request-response remote tasks.</summary>
    public int DefaultTimeoutMs { get; set; } = 50000;

    /// <summary>Gets or sets the default heartbeat frame broadcast rate in milliseconds.</summary>
    public int DefaultPingIntervalMs { get; set; }

    /// <summary>Gets or sets the maximum number of subsequent retry attempts.</summary>
    public int MaxRetryAttempts { get; set; }

    /// <summary>Gets or sets a value indicating whether this connection profile is enabled.</summary>
    public bool IsEnabled { get; set; }

    /// <summary>Gets or sets the dynamic configurations settings as JSON document.</summary>
    public string SettingsJson { get; set; } = "{}";

    /// <summary>Gets or sets the local filesystem directory path for persisting FIX message metadata.</summary>
    public string FileStorePath { get; set; } = string.Empty;

    /// <summary>Gets or sets the local filesystem directory path for logging transmission events.</summary>
    public string FileLogPath { get; set; } = string.Empty;

    /// <summary>Gets or sets the connection host commonly.</summary>
    public string Host { get; set; } = string.Empty;

    /// <summary>Gets or sets the port number used to connect.</summary>
    public int? Port { get; set; }

    /// <summary>Gets or sets the technical sender identification.</summary>
    public string SenderCompId { get; set; } = string.Empty;

    /// <summary>Gets or sets the technical target identification.</summary>
    public string TargetCompId { get; set; } = string.Empty;

    /// <summary>Gets or sets the custom username or login ID.</summary>
    public string Username { get; set; } = string.Empty;

    /// <summary>Gets or sets the secret key used for authenticating.</summary>
    public string Password { get; set; } = string.Empty;

    /// <summary>Gets or sets the optional Availability Window configuration.</summary>
    public CreateUpdateAvailabilityWindowDto? AvailabilityWindow { get; set; }
}
