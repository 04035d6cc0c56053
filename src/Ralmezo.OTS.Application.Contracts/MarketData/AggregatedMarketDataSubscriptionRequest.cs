namespace Ralmezo.OTS.Application.Contracts.MarketData;

/// <summary>
/// The aggregated market data request of a strategy instance, answered by
/// <see cref="AggregatedMarketDataSubscriptionResult"/>.
/// </summary>
public sealed record AggregatedMarketDataSubscriptionRequest;
