/*
 * Symbol management contract. Creates and updates use one shared input DTO. Symbols can be fetched
 * by id, as a list, as a page or as symbol mappings, and switched between active and inactive.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Trading;

public interface ISymbolAppService
{
    Task<SymbolDto> CreateAsync(CreateUpdateSymbolDto input, CancellationToken cancellationToken = default);
    Task<SymbolDto> UpdateAsync(Guid id, CreateUpdateSymbolDto input, CancellationToken cancellationToken = default);
    Task<List<SymbolDto>> GetListAsync(CancellationToken cancellationToken = default);
    Task<List<SymbolMappingDto>> GetSymbolMappingListAsync(CancellationToken cancellationToken = default);
    Task<PagedResultDto<SymbolDto>> GetPagedAsync(PagedAndSortedResultRequestDto input, CancellationToken cancellationToken = default);
    Task<SymbolDto> GetAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns the active symbols as plain strings, not as SymbolDto objects.
    /// </summary>
    Task<List<string>> GetActiveSymbolsAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Activate and deactivate take no cancellation token, unlike the other methods here.
    /// </summary>
    Task ActivateAsync(Guid id);
    Task DeactivateAsync(Guid id);
}
