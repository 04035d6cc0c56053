/*
 * Mutable result of initializing a strategy instance: success flag, error and warning lists, an
 * optional market data subscription request, JSON initialization data and execution time.
 */
using Ralmezo.OTS.Application.Contracts.MarketData;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed class StrategyInitializationResult
{
    /// <summary>
    /// Stays Guid.Empty until assigned.
    /// </summary>
    public Guid StrategyInstanceId { get; set; } = Guid.Empty;

    public long CorrelationId { get; set; }

    public bool IsSuccess { get; set; }

    public string StrategyName { get; set; } = string.Empty;

    public IReadOnlyCollection<string> Errors { get; set; } = [];

    public IReadOnlyCollection<string> Warnings { get; set; } = [];

    /// <summary>
    /// Has no initializer, so it stays null unless set.
    /// </summary>
    public AggregatedMarketDataSubscriptionRequest? MarketDataRequest { get; set; }

    public Dictionary<string, JsonElement> InitializationData { get; set; } = [];

    public long ExecutionTimeUs { get; set; }
}
