/*
 * Describes one position on a venue and symbol: side, status, quantity, prices, profit and loss,
 * and lifecycle times, as plain settable properties with no logic.
 */
using System;
using Ralmezo.OTS.Common.Enums.Trading;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class PositionDto
{
    public Guid Id { get; set; }
    public Guid PortfolioId { get; set; }
    public Guid VenueId { get; set; }
    public Guid SymbolId { get; set; }
    public string Ticker { get; set; } = string.Empty;
    public Guid? StrategyInstanceId { get; set; }
    public PositionType Type { get; set; }
    public PositionSide Side { get; set; }
    public PositionStatus Status { get; set; }
    public string Currency { get; set; } = string.Empty;

    /// <summary>
    /// This amount and its optional currency sit beside the separate AveragePrice and Currency, and
    /// nothing here keeps them in step.
    /// </summary>
    public decimal AveragePriceValue { get; set; }

    public string? AveragePriceCurrency { get; set; }

    public decimal Quantity { get; set; }

    public decimal AveragePrice { get; set; }

    public decimal CurrentMarketPrice { get; set; }

    /// <summary>
    /// Both PnL figures are nullable, so an absent value can be told apart from zero.
    /// </summary>
    public decimal? UnrealizedPnL { get; set; }

    public decimal? RealizedPnL { get; set; }

    public decimal LastPrice { get; set; }
    public DateTime OpenedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
    public DateTime? ClosedAt { get; set; }
}
