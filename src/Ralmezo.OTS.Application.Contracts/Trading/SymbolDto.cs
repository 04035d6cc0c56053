using System;
using Ralmezo.OTS.Common.Enums.Trading;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// A tradable instrument independent of venue; venue mappings point at it by id.
/// </summary>
public class SymbolDto : EntityDto<Guid>
{
    public string Ticker { get; set; } = string.Empty;
    public SymbolType SymbolType { get; set; }
    public string BaseAsset { get; set; } = string.Empty;
    public string QuoteAsset { get; set; } = string.Empty;
}
