/*
 * Read model of a strategy instance. It holds the definition link, status, execution settings,
 * risk parameters, realized profit and loss, runtime parameters and legs, plus who acted and when
 * at start, pause, stop, completion and error. Two members are computed on each read: the leg
 * count and the last acting user.
 */
using Ralmezo.OTS.Common.DTO.Strategy;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyInstanceDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public Guid StrategyDefinitionId { get; set; }
    public Guid? PortfolioId { get; set; }

    [JsonConverter(typeof(JsonStringEnumConverter))]
    public StrategyType Type { get; set; }

    /// <summary>
    /// Status is written as its enum name; IsFinalState is a separate stored flag and is not
    /// derived from Status here.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public StrategyInstanceStatus Status { get; set; }
    public bool IsFinalState { get; set; }
    public string PluginName { get; set; } = string.Empty;
    /// <summary>
    /// Unlike in the definition read model, this routing policy carries no string converter.
    /// </summary>
    public SmartOrderRoutingPolicy SmartOrderRoutingPolicy { get; set; }
    public decimal TargetProfitPercentage { get; set; }
    public decimal MaxDrawdownPercentage { get; set; }
    public TimeInForce TimeInForce { get; set; }
    public TimeSpan TickInterval { get; set; }
    public TimeSpan CoalescingWindow { get; set; }
    /// <summary>
    /// Legs starts as null, so reading LegsCount throws until Legs is assigned.
    /// </summary>
    public int LegsCount => Legs.Count;
    public int MaxOpenOrders { get; set; }
    public TimeSpan ImmediateExecutionMaxDuration { get; set; }
    public TimeSpan RestingExecutionMaxDuration { get; set; }
    public bool EnableDefensiveUnwind { get; set; }
    public UnwindOptions? UnwindOptions { get; set; }
    public StrategyRiskParametersDto RiskParametersDto { get; set; } = default!;
    public decimal RealizedPnLAmount { get; set; }
    public string RealizedPnLCurrency { get; set; } = string.Empty;
    public Dictionary<string, JsonElement>? RuntimeParameters { get; set; }
    public List<StrategyInstanceLegDto> Legs { get; set; } = default!;

    public DateTime CreatedAt { get; set; }
    public Guid CreatedBy { get; set; }
    public DateTime? StartedAt { get; set; }
    public Guid? StartedBy { get; set; }
    public DateTime? PausedAt { get; set; }
    public Guid? PausedBy { get; set; }
    public DateTime? StoppedAt { get; set; }
    public Guid? StoppedBy { get; set; }
    public DateTime? CompletedAt { get; set; }
    public DateTime? ErrorAt { get; set; }
    public string? ErrorCode { get; set; }
    public DateTime? UpdatedAt { get; set; }
    /// <summary>
    /// The user is picked by fixed order, not by time: stopper, then pauser, then starter, then
    /// creator. For example, started by A and paused by B but never stopped gives B.
    /// </summary>
    public Guid LastTouchedBy => StoppedBy ?? PausedBy ?? StartedBy ?? CreatedBy;
}
