/*
 * Request that removes the base and quote currency pair from the given strategy leg.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public sealed class DeleteCurrencyPricingPair
{
    public Guid StrategyInstanceLegId { get; set; } = Guid.Empty;
    public string BaseCurrency { get; set; } = string.Empty;
    public string QuoteCurrency { get; set; } = string.Empty;
}
