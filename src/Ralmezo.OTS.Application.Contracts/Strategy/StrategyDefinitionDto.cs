/*
 * Read model of a strategy definition returned to callers. It holds the definition's settings,
 * audit stamps, soft-delete state, parameters and legs, plus the venues and venue-symbol pairs
 * tied to it. Id comes from EntityDto<Guid>. Unlike the create request, its time spans and counts
 * start at zero, so any member left unfilled reads as zero rather than as the create defaults.
 */
using Ralmezo.OTS.Common.DTO.Strategy;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyDefinitionDto : EntityDto<Guid>
{
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    /// <summary>
    /// Type is written and read as the enum name, such as Unknown, instead of its number.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public StrategyType Type { get; set; } = StrategyType.Unknown;
    public string PluginName { get; set; } = string.Empty;
    public StrategyTemplateStatus Status { get; set; }
    public bool IsActive { get; set; }
    public int MaxConcurrentInstances { get; set; }
    /// <summary>
    /// The routing policy uses the same named-enum form; the other enums here follow the
    /// serializer's own settings.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))] 
    public SmartOrderRoutingPolicy SmartOrderRoutingPolicy { get; set; } = SmartOrderRoutingPolicy.Passive;
    public StrategyRiskGuardrailsDto DefaultRiskGuardrails { get; set; } = new();
    public StrategyRiskParametersDto RiskParameters {get;set;} = new();

    public TimeInForce DefaultTimeInForce { get; set; }
    public TimeSpan DefaultTickInterval { get; set; } = TimeSpan.Zero;
    public TimeSpan DefaultCoalescingWindow { get; set; } = TimeSpan.Zero;
    public int DefaultMaxOpenOrders { get; set; }
    public TimeSpan DefaultImmediateExecutionMaxDuration { get; set; } = TimeSpan.Zero;
    public TimeSpan DefaultRestingExecutionMaxDuration { get; set; } = TimeSpan.Zero;
    public bool DefaultEnableDefensiveUnwind { get; set; }
    public UnwindOptions? DefaultUnwindOptions { get; set; }
    
    
    public Guid CreatedBy { get; set; } = Guid.Empty;
    public DateTime CreatedAt { get; set; }
    public DateTime? ModifiedAt { get; set; }
    public Guid? ModifiedBy { get; set; }
    public int ParameterSchemaVersion { get; set; }
    public StrategySnapshotDto? DefaultSnapshot { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime? DeletedAt { get; set; }
    public Guid? DeletedBy { get; set; }

    public List<StrategyParameterOutputDto> Parameters { get; set; } = [];
    public List<StrategyDefinitionLegDto> Legs { get; set; } = [];
    public List<Guid> AssociatedVenuesId { get; set; } = [];
    /// <summary>
    /// Each venue and symbol pair is a record with properties, so System.Text.Json writes and reads
    /// both ids by name.
    /// </summary>
    public List<VenueSymbolPair> AssociatedSymbolsId { get; set; } = [];
}

/// <summary>
/// Value equality: two pairs with the same venue and symbol ids compare equal, though the list
/// above can still hold both.
/// </summary>
public readonly record struct VenueSymbolPair(Guid VenueId, Guid SymbolId);
