namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;

using System;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;
using Ralmezo.OTS.Application.Contracts.Strategy;

/// <summary>
/// Adds or modifies a currency pricing pair for a strategy instance.
/// </summary>
public sealed record AddOrModifyCurrencyPricingPairCommand(
    ContractMetadata Meta,
    Guid StrategyInstanceId,
    AddOrModifyCurrencyPricingPair Pair);
