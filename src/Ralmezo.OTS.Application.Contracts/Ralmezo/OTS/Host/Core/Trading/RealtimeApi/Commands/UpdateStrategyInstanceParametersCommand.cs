using System;
using System.Collections.Generic;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;
using Ralmezo.OTS.Application.Contracts.Strategy;

namespace Ralmezo.OTS.Host.Core.Trading.RealtimeApi.Commands;

/// <summary>
/// Represents the UpdateStrategyInstanceParametersCommand.
/// </summary>
/// <param name="Meta">Contract metadata.</param>
/// <param name="StrategyDefinitionId">Strategy definition identifier.</param>
/// <param name="StrategyInstanceId">Strategy instance identifier.</param>
/// <param name="RuntimeRiskParameters">The runtime risk management constraints.</param>
/// <param name="Parameters">The parameters.</param>
public sealed record UpdateStrategyInstanceParametersCommand(
    ContractMetadata Meta,
    Guid StrategyDefinitionId,
    Guid StrategyInstanceId,
    StrategyRiskParametersDto RuntimeRiskParameters,
    IReadOnlyList<StrategyParameterCreateDto> Parameters
);
