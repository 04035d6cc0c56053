/*
 * Read model of one leg of a strategy definition: its symbol, role, group, venue pool, market data
 * stream and book depth.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Strategy;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyDefinitionLegDto : EntityDto<Guid>
{
    /// <summary>
    /// Because these members are required, object initializers must set Name, StrategyGroup and
    /// ExecutionCondition, and System.Text.Json rejects input that lacks them.
    /// </summary>
    public required string Name { get; set; }
    public int SequenceNumber { get; set; }
    public Guid SymbolId { get; set; }
    public StrategyRole StrategyRole { get; set; }
    public required string StrategyGroup { get; set; }
    public List<Guid> VenuePoolIds { get; set; } = [];
    public MarketDataStream MarketDataStream { get; set; }
    public int? OrderBookMaxDepth { get; set; }
    public bool IsActive { get; set; }
    public required string ExecutionCondition { get; set; }
    public Dictionary<string, JsonElement>? Metadata { get; set; }
}
