using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>Input for querying paginated symbols.</summary>
public class GetSymbolsInput : PagedAndSortedResultRequestDto
{
    /// <summary>Gets or sets the text filter for symbol search.</summary>
    public string? Filter { get; set; }

    /// <summary>Gets or sets an optional filter for active or inactive symbols.</summary>
    public bool? IsActive { get; set; }
}
