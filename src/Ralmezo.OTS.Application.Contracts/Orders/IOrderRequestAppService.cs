using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Application.Contracts.Commons;

namespace Ralmezo.OTS.Application.Contracts.Orders;

/// <summary>
/// The request workflow moves a request from created to approved or rejected; converting an
/// approved request yields the Guid of the new order.
/// </summary>
public interface IOrderRequestAppService : IApplicationService
{
    /// <summary>Creates a new order request</summary>
    Task<OrderRequestDto> CreateRequestAsync(CreateOrderRequestDto input, CancellationToken cancellationToken = default);

    /// <summary>Gets a paginated list of order requests</summary>
    Task<PagedResultDto<OrderRequestDto>> GetPagedAsync(PagedAndSortedResultRequestDto input, CancellationToken cancellationToken = default);

    /// <summary>Approves an existing order request</summary>
    Task ApproveRequestAsync(Guid id, ApproveOrderRequestDto input, CancellationToken cancellationToken = default);

    /// <summary>Rejects a pending order request</summary>
    Task RejectRequestAsync(Guid id, string reason, CancellationToken cancellationToken = default);

    /// <summary>Converts an approved order request into an executable order</summary>
    Task<Guid> ConvertToOrderAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// These dropdown methods lack the Async suffix that the other methods carry; renaming them
    /// changes the public contract.
    /// </summary>
    Task<List<DropdownDto<Guid>>> GetVenuesDropdown(CancellationToken cancellationToken = default);
    Task<List<DropdownDto<Guid>>> GetSymbolsDropdown(CancellationToken cancellationToken = default);
    Task<List<DropdownDto<Guid>>> GetPortfoliosDropdown(CancellationToken cancellationToken = default);
    Task<List<DropdownDto<Guid>>> GetStrategiesDropdown(CancellationToken cancellationToken = default);
}
