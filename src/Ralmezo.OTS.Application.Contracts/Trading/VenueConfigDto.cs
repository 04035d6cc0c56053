using System;
using System.ComponentModel.DataAnnotations;
using Ralmezo.OTS.Common.Enums.Venue;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Reduced connection config with validation attributes. Its defaults are 500 orders per second,
/// 600 requests per second, a 5000 ms timeout, a 30000 ms ping interval, 10 retries and enabled set
/// to true. These are not the same as the defaults in the connectivity config DTOs, which use a
/// 50000 ms timeout and zero for the rest. Required on value types rejects nothing; on SettingsJson
/// it rejects null and empty text.
/// </summary>
public class VenueConfigDto
{
    /// <summary>Gets or sets the unique identifier of the configuration.</summary>
    [Required]
    public Guid Id { get; set; } = Guid.Empty;

    /// <summary>Gets or sets the unique identifier of the parent venue.</summary>
    [Required]
    public Guid VenueId { get; set; } = Guid.Empty;

    /// <summary>Gets or sets the communication protocol used by the connection.</summary>
    [Required]
    public ConnectivityProtocol Protocol { get; set; }

    /// <summary>Gets or sets the deployment environment.</summary>
    [Required]
    public VenueEnvironment Environment { get; set; }

    /// <summary>Gets or sets the maximum number of order submit and cancel requests allowed per second.</summary>
    [Required]
    public int MaxOrdersPerSec { get; set; } = 500;

    /// <summary>Gets or sets the maximum number of metadata requests allowed per second.</summary>
    [Required]
    public int MaxRequestsPerSec { get; set; } = 600;

    /// <summary>Gets or sets the default timeout threshold for request response operations in milliseconds.</summary>
    [Required]
    public int DefaultTimeoutMs { get; set; } = 5000;

    /// <summary>Gets or sets the heartbeat transmission interval in milliseconds.</summary>
    [Required]
    public int DefaultPingIntervalMs { get; set; } = 30000;

    /// <summary>Gets or sets the maximum number of subsequent retry attempts.</summary>
    [Required]
    public int MaxRetryAttempts { get; set; } = 10;

    /// <summary>Gets or sets a value indicating whether this connection config is active.</summary>
    [Required]
    public bool IsEnabled { get; set; } = true;

    /// <summary>Gets or sets the dynamic venue settings as JSON document.</summary>
    [Required]
    public string SettingsJson { get; set; } = "{}";
}
