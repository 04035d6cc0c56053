/*
 * Event payload for a manual position change. The EventName attribute sets the name it is
 * published under on the event bus.
 */
using System;
using Volo.Abp.EventBus;

namespace Ralmezo.OTS.Application.Contracts.Orders;

[EventName("Ralmezo.OTS.Trading.ManualPositionAdjusted")]
public class ManualPositionAdjustedEto
{
    public Guid PortfolioId { get; set; }
    public Guid VenueId { get; set; }
    public Guid SymbolId { get; set; }
    public decimal QuantityDelta { get; set; } // تغییر مقدار (مثبت برای خرید، منفی برای فروش)
    public decimal EntryPrice { get; set; }
}
