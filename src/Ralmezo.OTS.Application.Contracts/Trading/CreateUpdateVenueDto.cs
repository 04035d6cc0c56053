using System;
using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.Venue;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Input for creating or updating a venue together with its child collections. Id is a non-nullable
/// Guid, so a new venue arrives with Guid.Empty unless the caller sets it. Empty child lists are
/// the defaults, and this class alone does not show whether an empty list removes existing children
/// or leaves them in place. VenueSymbols uses CreateUpdateVenueSymbolDto, whose Id is nullable.
/// </summary>
public class CreateUpdateVenueDto
{
    /// <summary>Gets or sets the unique identifier of the venue.</summary>
    public Guid Id { get; set; }

    /// <summary>Gets or sets the technical unique name of the venue.</summary>
    public string VenueName { get; set; } = string.Empty;

    /// <summary>Gets or sets the human readable display name of the venue.</summary>
    public string DisplayName { get; set; } = string.Empty;

    /// <summary>Gets or sets the assembly namespace of the backend connector.</summary>
    public string ConnectorAssemblyName { get; set; } = string.Empty;

    /// <summary>Gets or sets the type of exchange or institution.</summary>
    public VenueType VenueType { get; set; }

    /// <summary>Gets or sets the geographic region classification of the venue.</summary>
    public VenueRegion VenueRegion { get; set; }

    /// <summary>Gets or sets the functional capabilities supported by this venue.</summary>
    public VenueCapabilities VenueCapabilities { get; set; }

    /// <summary>Gets or sets the timezone identification of the venue.</summary>
    public string VenueTimeZone { get; set; } = string.Empty;

    /// <summary>Gets or sets a value indicating whether the venue is enabled.</summary>
    public bool IsActive { get; set; }

    /// <summary>Gets or sets the active connection state of the venue.</summary>
    public bool IsConnected { get; set; }

    /// <summary>Gets or sets the commission fee charged by this venue.</summary>
    public decimal CommissionRate { get; set; }

    /// <summary>Gets or sets the maximum acceptable execution latency.</summary>
    public int MaxLatencyMs { get; set; }

    /// <summary>Gets or sets the book validity window before requesting a quote refresh.</summary>
    public int BookValidityMs { get; set; }

    /// <summary>Gets or sets the symbol identifiers to auto subscribe market data for.</summary>
    public List<Guid> AutoSubscribeSymbols { get; set; } = new();

    /// <summary>Gets or sets the collection of venue connectivity configurations.</summary>
    public List<CreateUpdateVenueConnectivityConfigDto> ConnectivityConfigs { get; set; } = new();

    /// <summary>Gets or sets the collection of venue symbols.</summary>
    public List<CreateUpdateVenueSymbolDto> VenueSymbols { get; set; } = new();

    /// <summary>Gets or sets the collection of associated accounts.</summary>
    public List<CreateUpdateTradingAccountDto> TradingAccounts { get; set; } = new();
}
