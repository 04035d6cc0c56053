/*
 * Guid parameter; its typed DefaultValue hides the base object member.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyParameterGuidDto:StrategyParameterCreateDto
{
    public Guid DefaultValue { get; set; }
}
