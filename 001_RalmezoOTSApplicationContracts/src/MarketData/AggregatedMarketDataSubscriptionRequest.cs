using System;
using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.MarketData;

namespace Ralmezo.OTS.Application.Contracts.MarketData;

/// <summary>
/// The market data streams a strategy instance needs, per leg; answered by
/// <see cref="AggregatedMarketDataSubscriptionResult"/>.
/// </summary>
public sealed record AggregatedMarketDataSubscriptionRequest(
    Guid StrategyInstanceId,
    IReadOnlyDictionary<string, IReadOnlyCollection<MarketDataStream>> LegStreams);
