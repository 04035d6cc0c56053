using System;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Link between a venue symbol and a global symbol. The identifiers default to Guid.Empty rather
/// than null, and the nested VenueSymbol and Symbol objects may be null even when their identifiers
/// are set. CreatedAt can only be set during initialisation, and when not set it takes the UTC time
/// at which the object was built.
/// </summary>
public class SymbolMappingDto
{
    /// <summary>Gets or sets the identifier of the parent venue.</summary>
    public Guid VenueId { get; set; } = Guid.Empty;

    /// <summary>Gets or sets the local venue symbol config data.</summary>
    public VenueSymbolDto? VenueSymbol { get; set; }

    /// <summary>Gets or sets the identifier of the parent global symbol.</summary>
    public Guid SymbolId { get; set; } = Guid.Empty;

    /// <summary>Gets or sets the global symbol data.</summary>
    public SymbolDto? Symbol { get; set; }

    /// <summary>Gets or sets the identifier of the venue symbol configuration.</summary>
    public Guid VenueSymbolId { get; set; } = Guid.Empty;

    /// <summary>Gets or sets a value indicating whether symbol is active.</summary>
    public bool IsActive { get; set; } = true;

    /// <summary>Gets or sets the timestamp when the mapping record was created.</summary>
    public DateTime CreatedAt { get; init; } = DateTime.UtcNow;

    /// <summary>Gets or sets the timestamp of the last update to the mapping record.</summary>
    public DateTime? UpdatedAt { get; set; }
}
