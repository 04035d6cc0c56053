using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Application.Contracts.Commons;
using Ralmezo.OTS.Application.Contracts.RiskManagement;
using Ralmezo.OTS.Common.Enums.Venue;

namespace Ralmezo.OTS.Application.Contracts.Orders;

/// <summary>
/// Portfolio lifecycle (create, start, pause), cash, positions and history; the cash call hands
/// back the risk-management response instead of throwing it away.
/// </summary>
public interface IPortfolioAppService : IApplicationService
{
    /// <summary>Gets a single portfolio by its Id</summary>
    Task<PortfolioDto> GetAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Creates a new portfolio</summary>
    Task<PortfolioDto> CreateAsync(CreatePortfolioDto input, CancellationToken cancellationToken = default);

    /// <summary>Updates an existing portfolio</summary>
    Task UpdateAsync(Guid id, UpdatePortfolioDto updateDto, CancellationToken cancellationToken = default);

    /// <summary>Gets a list of all portfolios</summary>
    Task<List<PortfolioDto>> GetListAsync(CancellationToken cancellationToken = default);

    /// <summary>Gets a paginated list of portfolios</summary>
    Task<PagedResultDto<PortfolioDto>> GetPagedAsync(PagedAndSortedResultRequestDto input, CancellationToken cancellationToken = default);

    /// <summary>Starts a portfolio</summary>
    Task StartAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Pauses an active portfolio</summary>
    Task PauseAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Processes a cash movement for a portfolio</summary>
    Task<RmsIntegrationResponse> ProcessCashMovementAsync(Guid id, CashMovementInputDto input, CancellationToken cancellationToken = default);

    /// <summary>Manually adds or updates a position</summary>
    Task AddOrUpdatePositionAsync(Guid id, AddPositionDto input, CancellationToken cancellationToken = default);

    /// <summary>Gets the list of positions for a portfolio</summary>
    Task<List<PositionDto>> GetPositionsAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Gets paginated transaction history</summary>
    Task<PagedResultDto<TransactionDto>> GetTransactionsAsync(Guid id, PagedAndSortedResultRequestDto input, CancellationToken cancellationToken = default);

    /// <summary>Gets venues dropdown</summary>
    Task<List<DropdownDto<Guid>>> GetVenuesDropdownAsync(CancellationToken cancellationToken = default);

    /// <summary>Get AccountInfo Dropdown</summary>
    Task<List<DropdownDto<Guid>>> GetAccountInfoDropdownAsync(CancellationToken cancellationToken = default);
}
