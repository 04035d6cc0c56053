using System;
using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.Venue;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Full read shape of a venue with all its child collections. SymbolMappings and Assets appear only
/// here and have no place in CreateUpdateVenueDto, so they cannot be written through that input.
/// Every list starts out empty, never null.
/// </summary>
public class VenueDto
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

    /// <summary>Gets or sets a value indicating whether this venue is currently active and enabled.</summary>
    public bool IsActive { get; set; }

    /// <summary>Gets or sets a value indicating whether this venue is currently online and connected.</summary>
    public bool IsConnected { get; set; }

    /// <summary>Gets or sets the commission fee charged by this venue.</summary>
    public decimal CommissionRate { get; set; }

    /// <summary>Gets or sets the maximum acceptable execution latency.</summary>
    public int MaxLatencyMs { get; set; }

    /// <summary>Gets or sets the book validity window before requesting a quote refresh.</summary>
    public int BookValidityMs { get; set; }

    /// <summary>Gets or sets the symbol identifiers to auto subscribe market data for.</summary>
    public List<Guid> AutoSubscribeSymbols { get; set; } = new();

    /// <summary>Gets or sets the collection of venue connectivity profiles associated with this venue.</summary>
    public List<VenueConnectivityConfigDto> ConnectivityConfigs { get; set; } = new();

    /// <summary>Gets or sets the collection of venue symbols associated with this venue.</summary>
    public List<VenueSymbolDto> VenueSymbols { get; set; } = new();

    /// <summary>Gets or sets the collection of symbol mappings associated with this venue.</summary>
    public List<SymbolMappingDto> SymbolMappings { get; set; } = new();

    /// <summary>Gets or sets the collection of trading accounts belonging to this venue.</summary>
    public List<TradingAccountDto> TradingAccounts { get; set; } = new();

    /// <summary>Gets or sets the collection of tradable assets supported by this venue.</summary>
    public List<AssetInfoDto> Assets { get; set; } = new();
}
