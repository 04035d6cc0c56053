/*
 * Input model for creating strategy risk parameters, checked by DataAnnotations. Required always
 * passes on the decimal and bool properties because they cannot be null. For BaseCurrency it
 * rejects null, empty or whitespace text. The Range attributes set minimums of 1 open order, 2
 * consecutive rejections and 299 ms latency, and the defaults of 1, 3 and 500 satisfy them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyRiskParametersCreateDto
{
    [Required] public decimal MaxSessionLoss { get; set; }

    [Required] public decimal MaxSessionProfit { get; set; }

    [Required] public string BaseCurrency { get; set; } = "BRL";

    [Required] public decimal MaxNotionalExposure { get; set; }

    [Required] [Range(1, int.MaxValue)] public int MaxOpenOrders { get; set; } = 1;

    [Required] [Range(2, int.MaxValue)] public int MaxConsecutiveRejections { get; set; } = 3;

    [Required] [Range(299, int.MaxValue)] public int MaxMarketDataLatencyMs { get; set; } = 500;

    [Required] public bool AutoStopOnSessionLoss { get; set; } = true;

    public Dictionary<string, System.Text.Json.JsonElement> Metadata { get; set; } = new();
}
