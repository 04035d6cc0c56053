/*
 * Carries a new position's identifiers, side, size and entry price as plain settable properties,
 * with no validation attributes on any of them.
 */
using Ralmezo.OTS.Common.Enums.Trading;
using System;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class AddPositionDto
{
    public Guid PortfolioId { get; set; }
    public Guid VenueId { get; set; }
    public Guid SymbolId { get; set; }
    public PositionType PositionType { get; set; }
    public PositionSide PositionSide { get; set; }
    public decimal Quantity { get; set; }
    public decimal EntryPrice { get; set; }
    public TransactionType Type { get; set; }
    /// <summary>
    /// Starts as an empty string, so it is not null unless a caller sets it to null.
    /// </summary>
    public string Currency { get; set; } = string.Empty;
}
