using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>Input for querying paginated venues.</summary>
public class GetVenuesInput : PagedAndSortedResultRequestDto
{
    /// <summary>Gets or sets the text filter for venue search.</summary>
    public string? FilterText { get; set; }
}
