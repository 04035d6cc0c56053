/*
 * TimeSpan parameter; its typed DefaultValue, MinValue and MaxValue hide the base members.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterTimeSDto:StrategyParameterCreateDto
{
    public TimeSpan DefaultValue { get; set; }
    public TimeSpan? MinValue { get; set; }
    public TimeSpan? MaxValue { get; set; }
}
