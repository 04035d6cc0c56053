/*
 * Keeps an in-memory copy of reference data fetched from the host over HTTP: portfolios, venues,
 * symbols, strategy definitions and strategy instances. It answers lookups by name or Guid for the
 * Excel client. RefreshCacheIfNeededAsync compares each group's last-refresh timestamp with its
 * own interval, starts the due loaders together and waits for all of them. Each loader fetches its
 * JSON, rebuilds its caches through an Update method and then stamps its timestamp. The getters
 * return "N/A", Guid.Empty or a bare default instead of throwing on a miss. The combo builders
 * turn caches and enums into ComboDto lists for the UI, and ClearStaticCache resets everything so
 * the next refresh reloads every group.
 */
using ExcelDna.Integration;
using Ralmezo.OTS.Application.Contracts.Orders;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Application.Contracts.Trading;
using Ralmezo.OTS.Common;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Common.Enums.Trading;
using Ralmezo.OTS.Excel.Client.Configuration;
using Ralmezo.OTS.Excel.Client.Forms;
using Ralmezo.OTS.Excel.Client.UI;
using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;

namespace Ralmezo.OTS.Excel.Client.Services;

/// <summary>
/// ExecuteAsync and OtsHttpClient come from ServiceBase, which is built on the injected HttpClient;
/// the diagnostic manager is used only for logging.
/// </summary>
public sealed class CacheDataService(
    HttpClient httpClient,
    Ralmezo.OTS.Excel.Client.UI.DiagnosticManager diagnosticManager) : ServiceBase(httpClient)
{
    private const string AppEndpointBase = "api/ops-app";
    private readonly Ralmezo.OTS.Excel.Client.UI.DiagnosticManager _diag = diagnosticManager;

    /// <summary>
    /// These lists are replaced wholesale on each update rather than refilled, so a reference
    /// obtained earlier keeps its old contents.
    /// </summary>
    private List<PortfolioDto> _portfolios = [];
    private List<StrategyDefinitionDto> _strategyDefinitions = [];
    private List<StrategyInstanceDto> _strategyInstances = [];

    /// <summary>
    /// Each entity has a name-to-id and an id-to-name dictionary. The name side ignores case, so
    /// "Main" and "MAIN" resolve to the same id.
    /// </summary>
    private readonly ConcurrentDictionary<string, Guid> _portfolioNameCache = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<Guid, string> _portfolioIdCache = new();

    private readonly ConcurrentDictionary<string, Guid> _venueNameCache = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<Guid, string> _venueIdCache = new();

    private readonly ConcurrentDictionary<string, Guid> _symbolTickerCache = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<Guid, string> _symbolIdCache = new();
    /// <summary>
    /// This maps a base asset to the symbol id of its nearest unexpired contract. It uses the
    /// default comparer, so lookups must match the base asset's case exactly.
    /// </summary>
    private readonly ConcurrentDictionary<string, Guid> _contractPrefixCache = new();
    /// <summary>
    /// Details are keyed by the venue and symbol pair because the same symbol carries different
    /// scales and limits on each venue.
    /// </summary>
    private readonly ConcurrentDictionary<(Guid venueId, Guid symbolId), SymbolDetailsDto> _symbolCache = new();

    private readonly ConcurrentDictionary<string, Guid> _instanceNameCache = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<Guid, string> _instanceIdCache = new();

    /// <summary>
    /// MinValue makes the first elapsed-time check huge, so the first refresh loads every group.
    /// </summary>
    private DateTime _lastPortfolioRefresh = DateTime.MinValue;
    private DateTime _lastMetadataRefresh = DateTime.MinValue;
    private DateTime _lastInstanceRefresh = DateTime.MinValue;

    /// <summary>
    /// Purges the entire static reference data layer upon terminal disconnection or restart.
    /// Critical for clearing stale references from historical workbooks.
    /// </summary>
    public void ClearStaticCache()
    {
        _portfolios.Clear();
        _strategyDefinitions.Clear();
        _strategyInstances.Clear();
        _portfolioNameCache.Clear();
        _portfolioIdCache.Clear();
        _venueNameCache.Clear();
        _venueIdCache.Clear();
        _symbolTickerCache.Clear();
        _symbolIdCache.Clear();
        _contractPrefixCache.Clear();
        _symbolCache.Clear();
        _instanceNameCache.Clear();
        _instanceIdCache.Clear();

        // Reset temporal scheduler trackers to force a clean downstream pull
        _lastPortfolioRefresh = DateTime.MinValue;
        _lastMetadataRefresh = DateTime.MinValue;
        _lastInstanceRefresh = DateTime.MinValue;

        _diag.Log("INFO", "Static reference entity caches successfully purged for environment transition.");
    }

    /// <summary>
    /// This forces a load of every group. Failures are only logged, so start-up continues with
    /// whatever caches exist, possibly empty ones.
    /// </summary>
    public async Task WarmAsync()
    {
        try
        {
            await RefreshCacheIfNeededAsync(true).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Initial cache warm-up failed: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// The lambda always returns true, so the result reflects ExecuteAsync, which is given
    /// maxRetries: 3. Metadata refreshes every 24 hours, portfolios every 30 minutes and instances
    /// every minute. For example, with instances last loaded at 10:00:00, a call at 10:00:50 sees
    /// 0.83 minutes and skips them, while a call at 10:01:05 reloads them.
    /// </summary>
    public async Task<bool> RefreshCacheIfNeededAsync(bool force = false)
    {
        return await ExecuteAsync(async client =>
        {
            var now = DateTime.UtcNow;
            var pendingTasks = new List<Task>();

            // An empty ticker cache forces a metadata reload even inside the 24 hours, so an
            // earlier empty or failed load is retried on the next call.
            if (force || (now - _lastMetadataRefresh).TotalHours >= 24 || _symbolTickerCache.IsEmpty)
            {
                _diag.Log("DEBUG", "Refreshing Symbols and Venues metadata...");
                pendingTasks.Add(LoadMetadataAsync());
            }

            if (force || (now - _lastPortfolioRefresh).TotalMinutes >= 30)
            {
                pendingTasks.Add(LoadPortfoliosAsync());
            }

            if (force || (now - _lastInstanceRefresh).TotalMinutes >= 1)
            {
                pendingTasks.Add(LoadInstancesAsync());
            }

            if (pendingTasks.Count > 0)
            {
                // If any loader throws, WhenAll rethrows into ExecuteAsync. The failed group's
                // timestamp is unchanged, so that group is due again on the next call.
                await Task.WhenAll(pendingTasks).ConfigureAwait(false);
                _diag.Log("INFO", "Static data cache synchronized with Host.");
            }
            return true;
        }, maxRetries: 3).ConfigureAwait(false);
    }

    /// <summary>
    /// This runs outside ExecuteAsync, so HTTP or JSON errors reach the caller. A null body leaves
    /// the cache untouched, and _lastInstanceRefresh is not updated.
    /// </summary>
    public async Task ReloadStrategyInstance()
    {
        var data = await OtsHttpClient.GetFromJsonAsync<List<StrategyInstanceDto>>($"{AppEndpointBase}/strategy-instance/active-strategy-instances");

        if (data != null)
        {
            UpdateStrategyInstanceCache(data);
        }
    }

    /// <summary>
    /// All four requests start before the first await, so they run concurrently. The timestamp is
    /// set only after every cache has been rebuilt.
    /// </summary>
    private async Task LoadMetadataAsync()
    {
        var venuesTask = OtsHttpClient.GetFromJsonAsync<List<VenueDto>>($"{AppEndpointBase}/venue");
        var symbolsTask = OtsHttpClient.GetFromJsonAsync<List<SymbolMappingDto>>($"{AppEndpointBase}/symbol/symbol-mapping-list");
        var definitionsTask = OtsHttpClient.GetFromJsonAsync<List<StrategyDefinitionDto>>($"{AppEndpointBase}/strategy-definition");
        var instancesTask = OtsHttpClient.GetFromJsonAsync<List<StrategyInstanceDto>>($"{AppEndpointBase}/strategy-instance/active-strategy-instances");

        await Task.WhenAll(venuesTask, symbolsTask, definitionsTask, instancesTask).ConfigureAwait(false);

        // A null body becomes an empty list, which still clears that group's caches in its Update
        // method.
        var venues = await venuesTask ?? [];
        var symbols = await symbolsTask ?? [];
        var definitions = await definitionsTask ?? [];
        var instances = await instancesTask ?? [];

        UpdateVenueCache(venues);
        UpdateSymbolCache(symbols);
        UpdateStrategyDefinitionCache(definitions);
        UpdateStrategyInstanceCache(instances);
        _lastMetadataRefresh = DateTime.UtcNow;
    }

    private async Task LoadPortfoliosAsync()
    {
        var data = await OtsHttpClient.GetFromJsonAsync<List<PortfolioDto>>($"{AppEndpointBase}/portfolio").ConfigureAwait(false) ?? [];
        UpdatePortfolioCache(data);
        _lastPortfolioRefresh = DateTime.UtcNow;
    }

    /// <summary>
    /// This reads the full strategy-instance endpoint, while LoadMetadataAsync writes the
    /// active-instance list into the same cache. The cache holds whichever update ran last.
    /// </summary>
    private async Task LoadInstancesAsync()
    {
        var data = await OtsHttpClient.GetFromJsonAsync<List<StrategyInstanceDto>>($"{AppEndpointBase}/strategy-instance").ConfigureAwait(false) ?? [];
        UpdateStrategyInstanceCache(data);
        _lastInstanceRefresh = DateTime.UtcNow;
    }

    #region Getters

    /// <summary>
    /// These return the current list object. Updates swap in a new list, so a caller's list does
    /// not change under it.
    /// </summary>
    public IReadOnlyList<PortfolioDto> GetAllPortfolios() => _portfolios;
    public IReadOnlyList<StrategyDefinitionDto> GetAllStrategyDefinitions()
        => _strategyDefinitions;
    public IReadOnlyList<StrategyInstanceDto> GetAllStrategyInstances() => _strategyInstances;
    /// <summary>
    /// Returns null despite the non-nullable type when no instance has that id.
    /// </summary>
    public StrategyInstanceDto GetStrategyInstance(Guid instanceId)
    => _strategyInstances.FirstOrDefault(i => i.Id == instanceId)!;

    public string GetStrategyInstanceName(Guid instanceId)
        => _strategyInstances.FirstOrDefault(i => i.Id == instanceId)?.Name ?? "N/A";

    /// <summary>
    /// Unknown names give Guid.Empty and unknown ids give "N/A". Callers must check for these
    /// values rather than expect an exception.
    /// </summary>
    public Guid GetPortfolioId(string name) => _portfolioNameCache.TryGetValue(name, out var id) ? id : Guid.Empty;
    public string GetPortfolioName(Guid id) => _portfolioIdCache.TryGetValue(id, out var name) ? name : "N/A";
    public Guid GetVenueId(string name) => _venueNameCache.TryGetValue(name, out var id) ? id : Guid.Empty;
    public string GetVenueName(Guid id) => _venueIdCache.TryGetValue(id, out var name) ? name : "N/A";
    /// <summary>
    /// This joins the known venue names with ", ", skipping unknown ids and names that are
    /// literally "N/A". For example, ids [A, X, B] with X unknown give "Alpha, Beta". A null array,
    /// an empty array or all-unknown ids give "N/A". The builder is created only when the first
    /// name is found.
    /// </summary>
    public string GetVenueName(Guid[] ids)
    {
        if (ids == null || ids.Length == 0) return "N/A";

        System.Text.StringBuilder? sb = null;

        for (int i = 0, n = ids.Length; i < n; i++)
        {
            var id = ids[i];
            if (_venueIdCache.TryGetValue(id, out var name))
            {
                if (name == "N/A")
                    continue;

                if (sb is null)
                {
                    sb = new System.Text.StringBuilder();
                    sb.Append(name);
                }
                else
                {
                    sb.Append(", ").Append(name);
                }
            }
        }

        return sb?.ToString() ?? "N/A";
    }
    public Guid GetSymbolId(string ticker) => _symbolTickerCache.TryGetValue(ticker, out var id) ? id : Guid.Empty;

    /// <summary>
    /// Only an exact base-asset key matches. It yields the symbol of the earliest unexpired
    /// contract recorded by UpdateSymbolCache.
    /// </summary>
    public Guid GetSymbolIdByContract(string contract)
    {
        if (string.IsNullOrWhiteSpace(contract)) return Guid.Empty;

        return _contractPrefixCache.TryGetValue(contract, out var id)
            ? id
            : Guid.Empty;
    }
    public string GetSymbolTicker(Guid id) => _symbolIdCache.TryGetValue(id, out var ticker) ? ticker : "N/A";
    /// <summary>
    /// An empty id, or a pair not in the cache, yields a details object carrying only the venue id.
    /// Its other fields are the record's defaults, not the venue's real limits.
    /// </summary>
    public SymbolDetailsDto GetSymbolDetails(Guid venueId, Guid symbolId) => venueId == Guid.Empty || symbolId == Guid.Empty ?
        new SymbolDetailsDto(venueId) :
        (_symbolCache.TryGetValue((venueId, symbolId), out var metadata) ? metadata : new SymbolDetailsDto(venueId));
    /// <summary>
    /// This reads the id dictionary, whereas GetStrategyInstanceName scans the instance list; both
    /// give "N/A" on a miss.
    /// </summary>
    public string GetInstanceName(Guid id) => _instanceIdCache.TryGetValue(id, out var instance) ? instance : "N/A";

    #endregion

    #region Update Caches
    /// <summary>
    /// Everything is cleared before the empty check, so an empty response leaves portfolios fully
    /// empty rather than stale.
    /// </summary>
    private void UpdatePortfolioCache(List<PortfolioDto> data)
    {
        // Siempre limpiar al inicio
        _portfolios = [];
        _portfolioIdCache.Clear();
        _portfolioNameCache.Clear();

        // Solo procesar si hay datos
        int count = data.Count;
        if (count == 0)
            return;

        // The list is replaced rather than refilled, so references handed out earlier by
        // GetAllPortfolios, such as a bound portfolio combo, keep the old contents.
        _portfolios = [.. data];

        for (int i = 0; i < count; i++)
        {
            var port = data[i];
            // The hedge trader portfolio stays in the list but is kept out of both lookup
            // dictionaries, and therefore out of GetCachedPortfolios.
            if (port.Id == DefaultConsts.HedgeTraderId) continue;
            _portfolioIdCache[port.Id] = port.Name;
            // With duplicate names, the later portfolio overwrites the name-to-id entry while both
            // ids keep their names.
            _portfolioNameCache[port.Name] = port.Id;
        }
    }
    /// <summary>
    /// This is swapped the same way as the other lists, so an empty response leaves an empty list.
    /// </summary>
    private void UpdateStrategyDefinitionCache(List<StrategyDefinitionDto> data)
    {
        _strategyDefinitions = [];

        if (data.Count == 0)
            return;

        _strategyDefinitions = [.. data];
    }

    private void UpdateStrategyInstanceCache(List<StrategyInstanceDto> data)
    {
        // Siempre limpiar al inicio; the list is replaced, not emptied, so a list handed out
        // earlier by GetAllStrategyInstances keeps its contents while a caller reads it.
        _strategyInstances = [];
        _instanceIdCache.Clear();
        _instanceNameCache.Clear();

        // Solo procesar si hay datos
        int count = data.Count;
        if (count == 0)
            return;

        _strategyInstances = [.. data];

        for (int i = 0; i < count; i++)
        {
            var instance = data[i];
            _instanceIdCache[instance.Id] = instance.Name;
            // With duplicate instance names, the later entry wins the name lookup.
            _instanceNameCache[instance.Name] = instance.Id;
        }
    }

    private void UpdateVenueCache(List<VenueDto> data)
    {
        // Limpiar al inicio siempre
        _venueIdCache.Clear();
        _venueNameCache.Clear();

        // Solo procesar si hay datos
        int count = data.Count;
        if (count == 0)
            return;

        // With duplicate venue names, the last one wins the name-to-id entry.
        for (int i = 0; i < count; i++)
        {
            var venue = data[i];
            _venueIdCache[venue.Id] = venue.VenueName;
            _venueNameCache[venue.VenueName] = venue.Id;
        }
    }

    /// <summary>
    /// All four symbol dictionaries are rebuilt from scratch. Every mapping without a symbol shares
    /// the ticker "N/A", so only the last of them stays in the ticker-to-id cache.
    /// </summary>
    private void UpdateSymbolCache(List<SymbolMappingDto> data)
    {
        // Clear immediately
        _symbolCache.Clear();
        _symbolIdCache.Clear();
        _symbolTickerCache.Clear();
        _contractPrefixCache.Clear();

        int count = data.Count;
        if (count == 0)
            return;

        var now = DateTime.UtcNow;
        Dictionary<string, DateTime> prefixTracking = new(StringComparer.OrdinalIgnoreCase);

        for (int i = 0; i < count; i++)
        {
            var mapping = data[i];
            var symbol = mapping.Symbol;
            var venueSymbol = mapping.VenueSymbol;

            var ticker = "N/A";
            SymbolType type = default;
            DateTime? expDate = null;
            var baseAsset = "N/A";
            var quoteAsset = "N/A";

            if (symbol is not null)
            {
                ticker = symbol.Ticker;
                type = symbol.SymbolType;
                baseAsset = symbol.BaseAsset;
                quoteAsset = symbol.QuoteAsset;
            }

            // These defaults apply when a mapping has no venue symbol; such mappings have no
            // expiry and never enter the contract-prefix cache.
            int priceScale = 2;
            int qtyScale = 2;
            int minIncrement = 1;
            decimal roundLot = 0.00000001m;
            decimal minQty = 0.00000001m;
            decimal maxQty = 1000000m;

            if (venueSymbol is not null)
            {
                expDate = venueSymbol.ExpirationDate;
                priceScale = venueSymbol.PriceScale;
                qtyScale = venueSymbol.QuantityScale;
                minIncrement = venueSymbol.MinPriceIncrement;
                roundLot = venueSymbol.RoundLot;
                minQty = venueSymbol.MinQuantity;
                maxQty = venueSymbol.MaxQuantity;
            }

            var sId = mapping.SymbolId;
            var vId = mapping.VenueId;

            // Track ACTIVE contract mapping
            if (expDate.HasValue &&
                expDate.Value >= now &&
                !string.IsNullOrWhiteSpace(baseAsset))
            {
                // The earliest unexpired expiry wins for each base asset. For example, March and
                // June contracts give March's symbol id in either order. Contracts already expired
                // are skipped, and for equal expiries the first one seen is kept because the
                // comparison is strict.
                if (!prefixTracking.TryGetValue(baseAsset, out var existing) ||
                    expDate.Value < existing)
                {
                    prefixTracking[baseAsset] = expDate.Value;
                    _contractPrefixCache[baseAsset] = sId;
                }
            }

            // Cache everything
            _symbolIdCache[sId] = ticker;
            // The ticker cache holds one id per ticker across all venues, while details are stored
            // per venue and symbol pair below.
            _symbolTickerCache[ticker] = sId;
            _symbolCache[(vId, sId)] = new SymbolDetailsDto(vId, type, expDate, baseAsset, quoteAsset, priceScale, qtyScale, minIncrement, roundLot, minQty, maxQty);
        }
    }
    #endregion

    #region Excel Integration Methods

    /// <summary>
    /// This is built from the name dictionary, so the hedge trader portfolio is absent. The ordinal
    /// sort is case-sensitive, so "Zeta" sorts before "alpha".
    /// </summary>
    internal List<ComboDto> GetCachedPortfolios()
    {
        var result = new List<ComboDto>(_portfolioNameCache.Count);
        foreach (var kvp in _portfolioNameCache)
        {
            result.Add(new ComboDto(kvp.Value, kvp.Key));
        }
        result.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        return result;
    }

    internal List<ComboDto> GetCachedVenues()
    {
        var result = new List<ComboDto>(_venueNameCache.Count);
        foreach (var kvp in _venueNameCache)
        {
            result.Add(new ComboDto(kvp.Value, kvp.Key));
        }
        result.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        return result;
    }

    internal List<ComboDto> GetCachedSymbols()
    {
        var result = new List<ComboDto>(_symbolTickerCache.Count);
        foreach (var kvp in _symbolTickerCache)
        {
            result.Add(new ComboDto(kvp.Value, kvp.Key));
        }
        result.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        return result;
    }

    /// <summary>
    /// Keeps only tickers whose symbol has details for this venue. With Guid.Empty as the venue,
    /// nothing matches and the result is empty.
    /// </summary>
    public List<ComboDto> GetCachedSymbolsByVenue(Guid venueId)
    {
        var result = new List<ComboDto>();
        foreach (var kvp in _symbolTickerCache)
        {
            var symbolId = kvp.Value;

            if (_symbolCache.ContainsKey((venueId, symbolId)))
            {
                result.Add(new ComboDto(symbolId, kvp.Key));
            }
        }
        result.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        return result;
    }
    public List<ComboDto> GetCachedSymbolsByVenue(Guid venueId, SymbolType symbolType)
    {
        var result = new List<ComboDto>();
        foreach (var kvp in _symbolTickerCache)
        {
            var symbolId = kvp.Value;

            // This also requires the cached symbol type to match; entries without details are
            // dropped.
            if (_symbolCache.TryGetValue((venueId, symbolId), out var details) &&
                details.SymbolType == symbolType)
            {
                result.Add(new ComboDto(symbolId, kvp.Key));
            }
        }

        result.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        return result;
    }

    /// <summary>
    /// The zero-valued member is left out, and the rest are sorted by name.
    /// </summary>
    internal List<ComboDto> GetOrderTypes()
    {
        var values = Enum.GetValues<OrderType>();
        var result = new List<ComboDto>();

        for (int i = 0, n = values.Length; i < n; i++)
        {
            OrderType item = values[i];
            if (item != 0)
                result.Add(new ComboDto((int)item, item.ToString()));
        }
        result.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        return result;
    }

    internal List<ComboDto> GetOrderSides()
    {
        var values = Enum.GetValues<OrderSide>();
        var result = new List<ComboDto>();

        for (int i = 0, n = values.Length; i < n; i++)
        {
            OrderSide item = values[i];
            if (item != 0)
                result.Add(new ComboDto((int)item, item.ToString()));
        }
        result.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        return result;
    }

    /// <summary>
    /// This also leaves out zero but keeps the enum's value order, unlike the sorted lists.
    /// GetPegType below follows the same pattern.
    /// </summary>
    internal List<ComboDto> GetTimeInForce()
    {
        var values = Enum.GetValues<TimeInForce>();
        var result = new List<ComboDto>();

        for (int i = 0, n = values.Length; i < n; i++)
        {
            TimeInForce item = values[i];
            if (item != 0)
                result.Add(new ComboDto((int)item, item.ToString()));
        }
        return result;
    }

    internal List<ComboDto> GetPegType()
    {
        var values = Enum.GetValues<PegPriceType>();
        var result = new List<ComboDto>();

        for (int i = 0, n = values.Length; i < n; i++)
        {
            PegPriceType item = values[i];
            if (item != 0)
                result.Add(new ComboDto((int)item, item.ToString()));
        }
        return result;
    }

    /// <summary>
    /// Only strategy types listed in OtsConfiguration.AvailableStrategyTypes are offered; zero is
    /// not excluded explicitly.
    /// </summary>
    internal List<ComboDto> GetStrategyTypes()
    {
        var values = Enum.GetValues<StrategyType>();
        var result = new List<ComboDto>();

        for (int i = 0, n = values.Length; i < n; i++)
        {
            StrategyType item = values[i];
            if (OtsConfiguration.AvailableStrategyTypes.Contains(item))
                result.Add(new ComboDto((int)item, item.ToString()));
        }
        result.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        return result;
    }

    #endregion
}
