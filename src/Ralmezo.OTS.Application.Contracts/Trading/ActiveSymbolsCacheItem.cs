using System.Collections.Generic;
using Volo.Abp.Caching;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Cache item for Active Symbols.
/// </summary>
[CacheName("MarketSymbols")]
public class ActiveSymbolsCacheItem
{
    /// <summary>Gets or sets the list of trading symbol codes currently active across the platform.</summary>
    public List<string> Symbols { get; set; } = new();
}
