/*
 * Create fields plus the Id of the definition being updated.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyDefinitionUpdateDto : StrategyDefinitionCreateDto
{
    public Guid Id { get; set; }
}
