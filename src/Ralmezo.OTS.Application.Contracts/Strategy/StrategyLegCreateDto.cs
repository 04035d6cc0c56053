/*
 * Create request for one strategy leg: routing and market data settings carry annotation rules,
 * and the order fields that follow carry none.
 */
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using Ralmezo.OTS.Domain.Shared.Constants.Strategy;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyLegCreateDto
{
    [Required][MaxLength(StrategyDefinitionLegConsts.NameMaxLength)] public string Name { get; set; } = string.Empty;
    /// <summary>
    /// The default of 0 falls outside the range, so each leg must set a sequence number from 1 to
    /// 100.
    /// </summary>
    [Range(1, 100, ErrorMessage = "Sequence Number is out of range.")]
    public int SequenceNumber { get; set; }
    [Required] public StrategyRole StrategyRole { get; set; }
    [Required][MaxLength(StrategyDefinitionLegConsts.StrategyGroupMaxLength)] public string StrategyGroup { get; set; } = string.Empty;
    /// <summary>
    /// Required passes for any Guid, including Guid.Empty.
    /// </summary>
    [Required] public Guid SymbolId { get; set; }
    /// <summary>
    /// Required only rejects null, while MinLength(1) rejects the empty default list.
    /// </summary>
    [Required] [MinLength(1, ErrorMessage = "At least one venue must be selected.")]
    public List<Guid> VenuePool { get; set; } = [];
    [Required] public MarketDataStream MarketDataStream { get; set; }
    /// <summary>
    /// Range lets null through, so the depth may be omitted; 0 or 6 fail.
    /// </summary>
    [Range(1, 5, ErrorMessage = "Order Book Max Depth is out of range.")]
    public int? OrderBookMaxDepth { get; set; }
    public bool IsActive { get; set; } = true;
    /// <summary>
    /// MaxLength lets a null condition pass.
    /// </summary>
    [MaxLength(StrategyDefinitionLegConsts.ExecutionConditionMaxLength)] public string? ExecutionCondition { get; set; }
    public Dictionary<string, JsonElement>? Metadata { get; set; }
    
    public OrderType OrderType { get; set; }
    public decimal QuantityValue { get; set; }
    public TimeInForce TimeInForce { get; set; }
    public decimal? LimitPrice { get; set; }
    public decimal? StopPrice { get; set; }
    public OrderBookSide OrderBookSide { get; set; }
}
