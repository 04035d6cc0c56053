using Ralmezo.OTS.Common.Enums.Orders;
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class OrderDto : EntityDto<Guid>
{
    public Guid VenueId { get; set; }
    public Guid SymbolId { get; set; }
    
    // ApiTicker همان نماد API (مثل tMEMEUSD) است که مستقیماً به ایگزچنج ارسال می‌شود
    public string ApiTicker { get; set; } = string.Empty;
    
    public OrderType OrderType { get; set; }
    public OrderSide OrderSide { get; set; }
    public OrderStatus OrderStatus { get; set; }

    // شناسه‌ها
    public string ClientOrderId { get; set; } = string.Empty; // شناسه داخلی سیستم
    /// <summary>
    /// Kept separate from ClientOrderId because the venue id is the one used on the exchange side.
    /// </summary>
    public string VenueOrderId { get; set; } = string.Empty; // شناسه فعلی در ایگزچنج

    // وضعیت معاملات
    public decimal OrderQuantity { get; set; }
    public decimal? OrderPrice { get; set; }
    public decimal? StopPrice { get; set; }
    public decimal FilledQuantity { get; set; }
    /// <summary>
    /// Not derived here; kept alongside OrderQuantity and FilledQuantity, e.g. 10 ordered with 4
    /// filled gives 6.
    /// </summary>
    public decimal RemainingQuantity { get; set; }

    // مقادیر مالی
    public decimal? ExecutedValue { get; set; }
    /// <summary>
    /// Null until at least one execution exists.
    /// </summary>
    public decimal? AverageFilledPrice { get; set; }
    public decimal? TotalCommission { get; set; }

    // تایم‌استمپ‌ها
    public DateTime CreatedAt { get; set; }

    // اطلاعات ارتباطی و لاگ‌ها
    public OrderRequestDto OrderRequest { get; set; } = default!;
    /// <summary>
    /// Initialised empty so callers never see null collections for an order without fills or logs.
    /// </summary>
    public List<OrderExecutionDto> Executions { get; set; } = new();
    public List<OrderLogDto> Logs { get; set; } = new();
}
