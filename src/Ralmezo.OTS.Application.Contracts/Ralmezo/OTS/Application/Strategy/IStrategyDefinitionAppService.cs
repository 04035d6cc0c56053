/*
 * Application service contract for strategy definitions. It creates and updates them and fetches
 * them by id, by StrategyType, as a full list or as a page. It also supplies venue and symbol
 * lists shaped as dropdown items, returns enum values by type name, and adds or removes currency
 * pricing pairs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Application.Contracts.Commons;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Application.Strategy;

public interface IStrategyDefinitionAppService : IApplicationService
{
    Task<StrategyDefinitionDto> CreateAsync(StrategyDefinitionCreateDto input, CancellationToken cancellationToken = default);
    Task<StrategyDefinitionDto> UpdateAsync(Guid id, StrategyDefinitionUpdateDto input, CancellationToken cancellationToken = default);
    Task<StrategyDefinitionDto> GetAsync(Guid id, CancellationToken cancellationToken = default);
    Task<List<StrategyDefinitionDto>> GetByTypeAsync(StrategyType type, CancellationToken cancellationToken = default);
    Task<List<StrategyDefinitionDto>> GetListAsync(CancellationToken cancellationToken = default);
    Task<PagedResultDto<StrategyDefinitionDto>> GetPagedAsync(PagedAndSortedResultRequestDto input, CancellationToken cancellationToken = default);
    Task<List<DropdownDto<Guid>>> GetDropdownVenueAsync(CancellationToken cancellationToken = default);
    Task<List<DropdownDto<Guid>>> GetDropdownSymbolAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Lists the symbols of one venue; isTradable is an optional nullable filter.
    /// </summary>
    Task<List<DropdownDto<Guid>>> GetDropdownSymbolByVenueAsync(Guid venueId, bool? isTradable = null, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes the enum's type name as a string and returns its values as strings.
    /// </summary>
    Task<List<string>> GetEnumValuesAsync(string enumTypeName, CancellationToken cancellationToken = default);
    /// <summary>
    /// The pair's details travel in an untyped string-to-object dictionary, so key names and value
    /// types are fixed by whoever implements this. The result comes back as a
    /// StrategyOperationResult.
    /// </summary>
    Task<StrategyOperationResult> AddCurrencyPricingPairAsync(Dictionary<string, object> metadata, CancellationToken cancellationToken = default);
    Task<StrategyOperationResult> DeleteCurrencyPricingPairAsync(Dictionary<string, object> metadata, CancellationToken cancellationToken = default);
}
