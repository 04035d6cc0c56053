namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;

using System;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;
using Ralmezo.OTS.Application.Contracts.Strategy;

/// <summary>
/// Deletes a currency pricing pair for a strategy instance.
/// </summary>
public sealed record DeleteCurrencyPricingPairCommand(
    ContractMetadata Meta,
    Guid StrategyInstanceId,
    DeleteCurrencyPricingPair Pair);
