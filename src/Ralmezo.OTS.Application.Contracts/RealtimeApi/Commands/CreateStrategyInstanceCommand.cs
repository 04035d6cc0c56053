namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;

using System;
using System.Collections.Generic;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;
using Ralmezo.OTS.Application.Contracts.Strategy;

/// <summary>
/// Creates a strategy instance.
/// </summary>
public sealed record CreateStrategyInstanceCommand(
    ContractMetadata Meta,
    Guid StrategyDefinitionId,
    string StrategyInstanceName,
    string PluginName,
    Guid PortfolioId,
    StrategyRiskParametersDto RuntimeRiskParameters,
    IReadOnlyList<StrategyParameterCreateDto> Parameters,
    IReadOnlyList<StrategyLegCreateDto> Legs);
