/*
 * Request to add or change one currency pricing pair on a strategy leg, naming the symbol, the
 * venue pool, and the purifier type with its variables.
 */
using System;
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public sealed class AddOrModifyCurrencyPricingPair
{
    public Guid? StrategyInstanceLegId { get; set; }
    public Guid SymbolId { get; set; } = Guid.Empty;
    public string Ticker { get; set; } = string.Empty;
    public List<Guid> VenuePoolId { get; set; } = [];
    public string Contract { get; set; } = string.Empty;
    public string Symbol { get; set; } = string.Empty;
    public string BaseCurrency { get; set; } = string.Empty;
    public string QuoteCurrency { get; set; } = string.Empty;
    /// <summary>
    /// When the caller leaves it unset, the purifier type is this fixed name rather than empty.
    /// </summary>
    public string PurifierType { get; set; } = "StandardPricePurifier";
    public object[]? PurifierVariables { get; set; }
}
