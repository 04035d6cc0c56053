// Stand-in for the ABP package Volo.Abp.Ddd.Application.Contracts (not served here):
// only the DTO base types and service interfaces that the OTS contracts use.
namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; } = default!;
    }

    public class PagedResultDto<T>;

    public class PagedAndSortedResultRequestDto;
}

namespace Volo.Abp.Application.Services
{
    using Volo.Abp.Application.Dtos;

    public interface IApplicationService { }

    public interface IReadOnlyAppService<TEntityDto, in TKey> : IApplicationService
    {
        Task<TEntityDto> GetAsync(TKey id);
        Task<PagedResultDto<TEntityDto>> GetListAsync(PagedAndSortedResultRequestDto input);
    }
}
