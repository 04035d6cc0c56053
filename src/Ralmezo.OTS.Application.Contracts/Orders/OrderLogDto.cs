/*
 * One order status change from OldStatus to NewStatus, with a reason that defaults to empty and
 * optional details.
 */
using Ralmezo.OTS.Common.Enums.Orders;
using System;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class OrderLogDto : EntityDto<Guid>
{
    public OrderStatus OldStatus { get; set; }
    public OrderStatus NewStatus { get; set; }
    public string Reason { get; set; } = string.Empty;
    public string? Details { get; set; }
}
