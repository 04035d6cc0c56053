using System;
using Ralmezo.OTS.Common.Enums.Monitoring;
using Ralmezo.OTS.Common.Enums.Venue;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Full read shape of a connection profile, covering FIX, REST, WebSocket and wallet endpoints, and
/// it includes Password, ApiKey, ApiSecret and PassPhraseSecret. AvailabilityWindow is declared
/// non-null but has no initial value, so it stays null until whatever fills this object sets it. It
/// shares the 50000 ms timeout default with the create/update shape.
/// </summary>
public class VenueConnectivityConfigDto
{
    /// <summary>Gets or sets the unique identifier of the configuration.</summary>
    public Guid Id { get; set; }

    /// <summary>Gets or sets the unique identifier of the venue this config belongs to.</summary>
    public Guid VenueId { get; set; }

    /// <summary>Gets or sets the communication protocol used by the connection.</summary>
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

    /// <summary>Gets or sets the password used for authenticating.</summary>
    public string Password { get; set; } = string.Empty;

    /// <summary>Gets or sets the HTTP/REST connectivity endpoint URI.</summary>
    public string RestApiBaseUrl { get; set; } = string.Empty;

    /// <summary>Gets or sets the WebSocket streaming message endpoint URI.</summary>
    public string? WebSocketStreamUrl { get; set; }

    /// <summary>Gets or sets the wallet API URI.</summary>
    public string? WalletApiUrl { get; set; }

    /// <summary>Gets or sets the secret key used for authenticating.</summary>
    public string? ApiKey { get; set; }

    /// <summary>Gets or sets the secret key used for authenticating API credential.</summary>
    public string? ApiSecret { get; set; }

    /// <summary>Gets or sets the secret key used for authenticating API passphrase.</summary>
    public string? PassPhraseSecret { get; set; }

    /// <summary>Gets or sets the Availability Window schedule configuration.</summary>
    public AvailabilityWindowDto AvailabilityWindow { get; set; } = null!;
}
