/*
 * Maps each leg key of a strategy instance to one subscription Guid per market data stream.
 */
using System;
using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.MarketData;

namespace Ralmezo.OTS.Application.Contracts.MarketData;

public sealed record AggregatedMarketDataSubscriptionResult(
    Guid StrategyInstanceId,
    IReadOnlyDictionary<string, IReadOnlyDictionary<MarketDataStream, Guid>> LegSubscriptions);
