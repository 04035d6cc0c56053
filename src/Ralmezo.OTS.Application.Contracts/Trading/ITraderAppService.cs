using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Application.Contracts.Commons;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Trader lifecycle covers block, suspend, deactivate and activate, each as its own transition.
/// </summary>
public interface ITraderAppService : IApplicationService
{
    /// <summary>Gets a single trader by its Id.</summary>
    Task<TraderDto> GetAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Creates a new trader.</summary>
    Task<TraderDto> CreateAsync(CreateUpdateTraderDto input, CancellationToken cancellationToken = default);

    /// <summary>Updates an existing trader.</summary>
    Task<TraderDto> UpdateAsync(Guid id, CreateUpdateTraderDto input, CancellationToken cancellationToken = default);

    /// <summary>Blocks a trader.</summary>
    Task BlockAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Suspends a trader.</summary>
    Task SuspendAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Deactivates a trader.</summary>
    Task DeactivateAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Activates a trader.</summary>
    Task ActivateAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Gets a paginated list of traders.</summary>
    Task<PagedResultDto<TraderDto>> GetPagedAsync(PagedAndSortedResultRequestDto input, CancellationToken cancellationToken = default);

    /// <summary>Gets a dropdown list of venues.</summary>
    Task<List<DropdownDto<Guid>>> GetDropdownVenueAsync(CancellationToken cancellationToken = default);

    /// <summary>Checks if a user exists by email.</summary>
    Task<Guid?> CheckUserByEmailAsync(string email, CancellationToken cancellationToken = default);

    /// <summary>Gets a dropdown list of portfolios.</summary>
    Task<List<DropdownDto<Guid>>> GetDropdownPortfolioAsync(CancellationToken cancellationToken = default);
}
