/*
 * A symbol as listed on one venue: its API ticker, display symbol, scales, quantity limits, round
 * lot, trading flags, dates and an optional mapped symbol id.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Ralmezo.OTS.Application.Contracts.Trading;

public class VenueSymbolDto
{
    public Guid Id { get; set; }
    public Guid VenueId { get; set; }
    public string ApiTicker { get; set; } = string.Empty;
    public string DisplaySymbol { get; set; } = string.Empty;
    public int QuantityScale { get; set; }
    public int PriceScale { get; set; }
    public int MinPriceIncrement { get; set; }
    public decimal MinQuantity { get; set; }
    public decimal MaxQuantity { get; set; }
    public decimal RoundLot { get; set; }
    /// <summary>
    /// A new instance reads as trading-enabled and active.
    /// </summary>
    public bool IsTradingEnabled { get; set; } = true;
    public bool IsActive { get; set; } = true;
    public DateTime? ExpirationDate { get; set; }
    public DateTime? MaturityDate { get; set; }
    public Guid? MappedSymbolId { get; set; }
    /// <summary>
    /// Extra venue values are kept as raw JSON by key.
    /// </summary>
    public Dictionary<string, JsonElement>? AdditionalProperties { get; set; }
}
