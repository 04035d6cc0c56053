/*
 * DateTime parameter whose typed default and optional bounds hide the base members.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterDateTimeDto:StrategyParameterCreateDto
{
    public DateTime DefaultValue { get; set; }
    public DateTime? MinValue { get; set; }
    public DateTime? MaxValue { get; set; }
}
