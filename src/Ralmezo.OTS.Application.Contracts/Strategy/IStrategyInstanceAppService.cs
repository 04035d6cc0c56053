/*
 * Query-only contract over strategy instances. It returns the full list, a page, the active or the
 * running instances, or the instances matching one StrategyInstanceStatus or StrategyType. The
 * filtered queries return read-only lists, while the full list comes back as a mutable List.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public interface IStrategyInstanceAppService : IApplicationService
{
    Task<List<StrategyInstanceDto>> GetListAsync(CancellationToken cancellationToken = default);
    Task<PagedResultDto<StrategyInstanceDto>> GetPagedAsync(PagedAndSortedResultRequestDto input, CancellationToken cancellationToken = default);
    Task<IReadOnlyList<StrategyInstanceDto>> GetActiveStrategyInstancesAsync(CancellationToken ct = default);
    Task<IReadOnlyList<StrategyInstanceDto>> GetRunningStrategyInstancesAsync(CancellationToken ct = default);
    Task<IReadOnlyList<StrategyInstanceDto>> GetStrategyInstancesByStatusAsync(
        StrategyInstanceStatus status,
        CancellationToken cancellationToken = default);
    Task<IReadOnlyList<StrategyInstanceDto>> GetStrategyInstancesByTypeAsync(
        StrategyType strategyType,
        CancellationToken cancellationToken = default);
}
