/*
 * Read model of a strategy's risk parameters. It carries the same limits as the create input plus
 * the definition id, its own id and creation and update times, with no validation attributes.
 * UpdatedAt may be null.
 */
using System;
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyRiskParametersDto
{
    public decimal MaxSessionLoss { get; set; }

    public decimal MaxSessionProfit { get; set; }

    public string BaseCurrency { get; set; } = "BRL";

    public decimal MaxNotionalExposure { get; set; }

    public int MaxOpenOrders { get; set; }

    public int MaxConsecutiveRejections { get; set; }

    public int MaxMarketDataLatencyMs { get; set; }

    public bool AutoStopOnSessionLoss { get; set; }

    public Guid StrategyDefinitionId { get; set; }

    public Guid Id { get; set; }

    public DateTime CreatedAt { get; set; }

    public DateTime? UpdatedAt { get; set; }

    /// <summary>
    /// Starts as an empty dictionary, so it is non-null unless a caller assigns null.
    /// </summary>
    public Dictionary<string, System.Text.Json.JsonElement> Metadata { get; set; } = new();
}
