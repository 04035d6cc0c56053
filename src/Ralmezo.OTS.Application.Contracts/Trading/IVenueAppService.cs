using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Application.Contracts.Commons;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Venue management; configuration updates carry the venue inside VenueConfigDto, not as a separate
/// id.
/// </summary>
public interface IVenueAppService : IApplicationService
{

    /// <summary>Updates the configuration of a venue.</summary>
    Task UpdateConfigurationAsync(VenueConfigDto config, CancellationToken cancellationToken = default);
        
    /// <summary>Gets a list of all venues.</summary>
    Task<List<VenueDto>> GetListAsync(CancellationToken cancellationToken = default);

    /// <summary>Gets a paginated list of venues.</summary>
    Task<PagedResultDto<VenueDto>> GetPagedAsync(PagedAndSortedResultRequestDto input, CancellationToken cancellationToken = default);

    /// <summary>Creates a new venue.</summary>
    Task<VenueDto> CreateAsync(CreateUpdateVenueDto input, CancellationToken cancellationToken = default);

    /// <summary>Gets a single venue by its Id.</summary>
    Task<VenueDto> GetAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>Updates an existing venue.</summary>
    Task<VenueDto> UpdateAsync(Guid id, CreateUpdateVenueDto input, CancellationToken cancellationToken = default);

    /// <summary>Gets a dropdown list of symbols.</summary>
    Task<List<DropdownDto<Guid>>> GetDropdownSymbolAsync(CancellationToken cancellationToken = default);
}
