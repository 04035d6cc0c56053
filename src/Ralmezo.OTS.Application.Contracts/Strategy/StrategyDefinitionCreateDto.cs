/*
 * Create request for a strategy definition, with its rules carried as data-annotation attributes.
 * The strings, the concurrency cap and the nested risk objects hold the rules that can fail. Most
 * other members start from defaults, several of them from DefaultConsts, so an omitted field takes
 * that default. Legs and parameters arrive as nested create requests.
 */
using Ralmezo.OTS.Common;
using Ralmezo.OTS.Common.DTO.Strategy;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ralmezo.OTS.Domain.Shared.Constants.Strategy;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyDefinitionCreateDto
{
    /// <summary>
    /// Required rejects the empty default, so a request without a name fails validation, and
    /// MaxLength caps its length.
    /// </summary>
    [Required][MaxLength(StrategyDefinitionConsts.NameMaxLength)] public string Name { get; set; } = string.Empty;
    [MaxLength(StrategyDefinitionConsts.DescriptionMaxLength)] public string Description { get; set; } = string.Empty;
    /// <summary>
    /// Required on a value type such as this enum never fails, because a value type is never null;
    /// an omitted Type keeps the enum's zero value.
    /// </summary>
    [Required] public StrategyType Type { get; set; }
    [Required][MaxLength(StrategyDefinitionConsts.PluginNameMaxLength)] public string PluginName { get; set; } = string.Empty;
    public StrategyTemplateStatus Status { get; set; }
    /// <summary>
    /// The range is inclusive: 1 and 100 pass, while 0 or 101 fail; the default of 1 passes.
    /// </summary>
    [Required][Range(1, 100)] public int MaxConcurrentInstances { get; set; } = 1;
    [Required] public SmartOrderRoutingPolicy SmartOrderRoutingPolicy { get; set; } = SmartOrderRoutingPolicy.Passive;
    /// <summary>
    /// Both nested risk objects start filled, so Required fails only if a caller sets one to null.
    /// </summary>
    [Required] public StrategyRiskParametersCreateDto RiskParameters { get; set; } = new();
    [Required] public StrategyRiskGuardrailsDto DefaultRiskGuardrails { get; set; } = StrategyRiskGuardrailsDto.Default();

    [Required] public TimeInForce DefaultTimeInForce { get; set; } = TimeInForce.GoodTillCancelled;
    [Required] public TimeSpan DefaultTickInterval { get; set; } = DefaultConsts.DefaultTickInterval;
    [Required] public TimeSpan DefaultCoalescingWindow { get; set; } = DefaultConsts.DefaultCoalescingWindow;
    [Required] public int DefaultMaxOpenOrders { get; set; } = 100;
    [Required] public TimeSpan DefaultImmediateExecutionMaxDuration { get; set; } = DefaultConsts.DefaultImmediateExecutionMaxDuration;
    [Required] public TimeSpan DefaultRestingExecutionMaxDuration { get; set; } = DefaultConsts.DefaultRestingExecutionMaxDuration;
    [Required] public bool DefaultEnableDefensiveUnwind { get; set; }
    public UnwindOptions? DefaultUnwindOptions { get; set; }
    public StrategySnapshotDto? DefaultSnapshot { get; set; }

    public List<StrategyLegCreateDto> Legs { get; set; } = [];
    public List<StrategyParameterCreateDto> Parameters { get; set; } = [];
}
