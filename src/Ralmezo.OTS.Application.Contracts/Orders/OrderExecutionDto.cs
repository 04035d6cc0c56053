/*
 * One execution of an order: the venue's execution id, price, quantity, optional commission, time
 * and a maker flag.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class OrderExecutionDto : EntityDto<Guid>
{
    public string VenueExecutionId { get; set; } = string.Empty;
    public decimal ExecutedPrice { get; set; }
    public decimal ExecutedQuantity { get; set; }
    public decimal? CommissionValue { get; set; }
    public DateTime ExecutedAt { get; set; }
    public bool IsMaker { get; set; }
}
