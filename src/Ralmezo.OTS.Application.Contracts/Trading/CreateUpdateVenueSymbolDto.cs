using System;
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Input for a venue's listing of an instrument. A null Id or VenueId lets the record be sent
/// before those identifiers exist, for example when it is nested in a new venue. MinPriceIncrement
/// is an int, while the quantity limits and RoundLot are decimals. Trading and active flags both
/// default to true, so a listing is tradable unless the caller says otherwise.
/// </summary>
public class CreateUpdateVenueSymbolDto
{
    /// <summary>Gets or sets the unique identifier of the venue symbol.</summary>
    public Guid? Id { get; set; }

    /// <summary>Gets or sets the unique identifier of the venue.</summary>
    public Guid? VenueId { get; set; }

    /// <summary>Gets or sets the exact alphanumerical ticker string used by the venue to identify the instrument.</summary>
    public string ApiTicker { get; set; } = string.Empty;

    /// <summary>Gets or sets the localized human readable ticker string displayed to trader.</summary>
    public string DisplaySymbol { get; set; } = string.Empty;

    /// <summary>Gets or sets the number of decimal places allowed for order volumes.</summary>
    public int QuantityScale { get; set; }

    /// <summary>Gets or sets the number of decimal places allowed for instrument prices.</summary>
    public int PriceScale { get; set; }

    /// <summary>Gets or sets the minimum allowed price tick increment.</summary>
    public int MinPriceIncrement { get; set; }

    /// <summary>Gets or sets the minimum allowed order volume quantity.</summary>
    public decimal MinQuantity { get; set; }

    /// <summary>Gets or sets the maximum allowed order volume quantity.</summary>
    public decimal MaxQuantity { get; set; }

    /// <summary>Gets or sets the round lot for this instrument.</summary>
    public decimal RoundLot { get; set; }

    /// <summary>Gets or sets a value indicating whether trading is enabled for the symbol.</summary>
    public bool IsTradingEnabled { get; set; } = true;

    /// <summary>Gets or sets a value indicating whether symbol is active.</summary>
    public bool IsActive { get; set; } = true;

    /// <summary>Gets or sets the unique identifier of the mapped global symbol.</summary>
    public Guid? MappedSymbolId { get; set; }

    /// <summary>Gets or sets the localized venue specific metadata dictionary.</summary>
    public Dictionary<string, string>? AdditionalProperties { get; set; }
}
