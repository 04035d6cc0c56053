/*
 * Read model of one instance leg, optionally linked back to the definition leg it came from.
 */
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Strategy;
using System;
using System.Collections.Generic;
using System.Text.Json;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyInstanceLegDto: EntityDto<Guid>
{
    public Guid? StrategyDefinitionLegId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string StrategyGroup { get; set; } = string.Empty;
    public List<Guid> VenuePoolIds { get; set; } = [];
    public Guid SymbolId { get; set; } = Guid.Empty;
    public int SequenceNumber { get; set; }
    /// <summary>
    /// A new leg reads as active.
    /// </summary>
    public bool IsActive { get; set; } = true;
    /// <summary>
    /// Pair holds raw JSON values by key and starts empty rather than null.
    /// </summary>
    public Dictionary<string, JsonElement> Pair { get; set; } = [];
    public StrategyRole StrategyRole { get; set; }
    public MarketDataStream MarketDataStream { get; set; }
    public int? OrderBookMaxDepth { get; set; }
    /// <summary>
    /// The condition is nullable here, unlike the definition leg's required condition.
    /// </summary>
    public string? ExecutionCondition { get; set; }
}
