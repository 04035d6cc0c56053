/*
 * Read-only order lookup by Guid, plus a call that applies a venue execution report, with its
 * price and quantity, to an order.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Application.Contracts.Commons;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public interface IOrderAppService : IReadOnlyAppService<OrderDto, Guid>
{
    Task HandleExecutionReportAsync(Guid orderId, string venueExecutionId, decimal price, decimal quantity);
}
