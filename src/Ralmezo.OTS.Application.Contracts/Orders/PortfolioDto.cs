/*
 * Defines a portfolio transfer shape holding its fields and a list of PositionDto, plus a subtype
 * that redeclares that list.
 */
using System;
using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.Trading;

namespace Ralmezo.OTS.Application.Contracts.Orders;

/// <summary>
/// Data transfer object for Portfolio.
/// </summary>
public class PortfolioDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string BaseCurrency { get; set; } = string.Empty;
    public PortfolioStatus Status { get; set; }
    public DateTime CreatedAt { get; set; }
    public List<PositionDto> Positions { get; set; } = new();
}

/// <summary>
/// Portfolio with aggregated position details.
/// </summary>
public class PortfolioWithDetailsDto : PortfolioDto
{
    /// <summary>
    /// The new modifier hides the base property rather than overriding it, so this is a second
    /// list; code reading Positions through a PortfolioDto reference sees the base list.
    /// </summary>
    public new List<PositionDto> Positions { get; set; } = new();
}
