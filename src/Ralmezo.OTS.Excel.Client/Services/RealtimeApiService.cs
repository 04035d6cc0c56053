/*
 * Keeps an in-memory cache of the latest server-pushed snapshots: strategy statuses, portfolios,
 * connector health, orders, per-order executions, and market books, tickers and trades, plus one
 * hedge exposure and the last panic state. Most Update methods overwrite the entry keyed by the
 * DTO's own id, or append in the case of executions, and then raise the matching event so
 * subscribers re-read through the Get methods. List getters copy values into a new sorted List, so
 * the returned list does not change with later writes. Version counters are separate and move only
 * when a caller invokes an Increment method.
 */
using System.Collections.Concurrent;
using System.Runtime.Versioning;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Common;

namespace Ralmezo.OTS.Excel.Client.Services;

/// <summary>
/// Background telemetry cache store.
/// Holds the latest snapshots pushed by the server.
/// </summary>
[SupportedOSPlatform("windows")]
public sealed class RealtimeApiService
{
    /// <summary>
    /// The Update methods never touch the version counters; they rise only through the Increment
    /// methods, so a reader can compare a saved value with the current one to see whether the owner
    /// marked a change.
    /// </summary>
    public int StrategiesVersion => _strategiesVersion;

    public int PortfoliosVersion => _portfoliosVersion;

    public int ConnectorsVersion => _connectorsVersion;

    public int OrdersVersion => _ordersVersion;

    public int FillsVersion => _fillsVersion;

    // State holders
    private readonly ConcurrentDictionary<Guid, StrategyInstanceStatusDto> _strategyStatuses = [];
    private readonly ConcurrentDictionary<Guid, RmsPortfolioTelemetryDto> _portfolios = [];
    private readonly ConcurrentDictionary<Guid, ConnectorHealthDto> _connectors = [];
    private readonly ConcurrentDictionary<Guid, OrderSummaryDto> _orders = [];

    /// <summary>
    /// Unlike the other maps, this one keeps every execution per order id rather than the latest,
    /// in an unordered bag.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, ConcurrentBag<OrderExecutionSummaryDto>> _executions = [];

    private readonly ConcurrentDictionary<Guid, MarketOrderBookDto> _orderBooks = [];
    private readonly ConcurrentDictionary<Guid, MarketTickerDto> _tickers = [];
    private readonly ConcurrentDictionary<Guid, MarketTradeDto> _trades = [];

    /// <summary>
    /// A single slot: each UpdateHedge replaces the previous exposure outright.
    /// </summary>
    private HedgeExposureDto _hedge;
    private PanicStateChangedDto _lastPanic;

    private int _strategiesVersion;
    private int _portfoliosVersion;
    private int _connectorsVersion;
    private int _ordersVersion;
    private int _fillsVersion;

    /// <summary>
    /// Events are raised synchronously on the thread that called the Update method, after the
    /// write, and are skipped when nobody has subscribed.
    /// </summary>
    public event Action OnPortfolioCacheUpdated;
    public event Action OnOrdersCacheUpdated;


    public event Action OnStrategiesCacheUpdated;

    public event Action OnFillsCacheUpdated;

    public event Action OnHedgeCacheUpdated;

    public event Action OnConnectorsCacheUpdated;

    /// <summary>
    /// Market events carry the SubscriptionId so a handler can fetch just that channel's snapshot.
    /// </summary>
    public event Action<Guid> OnMarketBookUpdated;
    public event Action<Guid> OnMarketTickerUpdated;
    public event Action<Guid> OnMarketTradeUpdated;

    public RealtimeApiService()
    {
    }

    /// <summary>
    /// Interlocked keeps increments from concurrent threads from being lost.
    /// </summary>
    public void IncrementStrategiesVersion() => Interlocked.Increment(ref _strategiesVersion);
    public void IncrementPortfoliosVersion() => Interlocked.Increment(ref _portfoliosVersion);
    public void IncrementConnectorsVersion() => Interlocked.Increment(ref _connectorsVersion);
    public void IncrementOrdersVersion() => Interlocked.Increment(ref _ordersVersion);
    public void IncrementFillsVersion() => Interlocked.Increment(ref _fillsVersion);

    #region TELEMETRY State Mutators

    public void UpdateStrategyStatus(StrategyInstanceStatusDto status)
    {
        _strategyStatuses[status.StrategyInstanceId] = status;
        OnStrategiesCacheUpdated?.Invoke();
    }

    public IReadOnlyList<StrategyInstanceStatusDto> GetAllStrategyStatuses()
    {
        List<StrategyInstanceStatusDto> list = [];
        // Sorted by Timestamp ascending, so the oldest status comes first.
        list.AddRange(_strategyStatuses.Values.OrderBy(s => s.Timestamp));
        return list;
    }

    public StrategyInstanceStatusDto GetSnapshot(Guid instanceId)
    {
        // Returns null when the instance id has never been reported.
        return _strategyStatuses.GetValueOrDefault(instanceId);
    }

    public void UpdatePortfolio(RmsPortfolioTelemetryDto portfolio)
    {
        _portfolios[portfolio.PortfolioId] = portfolio;
        OnPortfolioCacheUpdated?.Invoke();
    }

    /// <summary>
    /// With clean true, the portfolio whose id equals DefaultConsts.HedgeTraderId is left out. Both
    /// branches order by PortfolioName.
    /// </summary>
    public IReadOnlyList<RmsPortfolioTelemetryDto> GetAllPortfolios(bool clean = true)
    {
        if (clean)
        {
            List<RmsPortfolioTelemetryDto> list = [];
            list.AddRange(_portfolios.Values.Where(s =>
                s.PortfolioId != DefaultConsts.HedgeTraderId).OrderBy(s => s.PortfolioName));

            return list;
        }
        else
        {
            List<RmsPortfolioTelemetryDto> list = [];
            list.AddRange(_portfolios.Values.OrderBy(s => s.PortfolioName));

            return list;
        }
    }

    public RmsPortfolioTelemetryDto GetPortfolio(Guid id)
    {
        return _portfolios.TryGetValue(id, out RmsPortfolioTelemetryDto? snap) ? snap : null;
    }

    public void UpdateConnectorStatus(ConnectorHealthDto dto)
    {
        // A null DTO or a blank VenueName is dropped silently with no event. This guard also means
        // every stored connector has a VenueName, which GetConnectorByVenueName relies on when it
        // calls Equals.
        if (dto == null || string.IsNullOrWhiteSpace(dto.VenueName))
        {
            return;
        }

        // Keyed by VenueId, so a second report for the same venue id replaces the first.
        _connectors[dto.VenueId] = dto;

        OnConnectorsCacheUpdated?.Invoke();
    }

    public ConnectorHealthDto GetConnectorStatus(Guid connectorId)
    {
        // Guid.Empty is answered with null without a lookup.
        if (connectorId == Guid.Empty)
        {
            return null;
        }

        return _connectors.TryGetValue(connectorId, out ConnectorHealthDto dto) ? dto : null;
    }

    public IReadOnlyList<ConnectorHealthDto> GetAllConnectors()
    {
        List<ConnectorHealthDto> list = [];
        list.AddRange(_connectors.Values.OrderBy(c => c.VenueName).ThenBy(c => c.InstanceName));

        return list;
    }

    /// <summary>
    /// Helper to find a registered connector by its underlying venue/platform name.
    /// </summary>
    public ConnectorHealthDto GetConnectorByVenueName(string venueName)
    {
        // A linear scan that returns the first case-insensitive match. If two connectors share a
        // venue name, the one returned depends on dictionary enumeration order.
        return _connectors.Values.FirstOrDefault(c => c.VenueName.Equals(venueName, StringComparison.OrdinalIgnoreCase));
    }

    #endregion

    #region ORDERS / EXECUTION State Mutators

    public void UpdateOrderSummary(OrderSummaryDto order)
    {
        _orders[order.OrderId] = order;
        OnOrdersCacheUpdated?.Invoke();
    }

    public void UpdateOrderExecution(OrderExecutionSummaryDto execution)
    {
        // GetOrAdd creates the bag on the first fill for an order. Every later call appends, so a
        // repeated execution is stored twice.
        _executions.GetOrAdd(execution.OrderId, _ => []).Add(execution);
        OnFillsCacheUpdated?.Invoke();
    }


    public IReadOnlyList<OrderSummaryDto> GetAllOrders()
    {
        List<OrderSummaryDto> list = [];
        // Ordered by ClientOrderId descending.
        list.AddRange(_orders.Values.OrderByDescending(o => o.ClientOrderId));
        return list;
    }

    public OrderSummaryDto GetOrder(Guid id)
    {
        return _orders.TryGetValue(id, out OrderSummaryDto? order) ? order : null;
    }

    public List<OrderExecutionSummaryDto> GetExecutions(Guid id)
    {
        // For an unknown id, FirstOrDefault yields a default pair whose Value is null. The
        // null-conditional then returns an empty list, for example GetExecutions of an unseen
        // order gives [].
        ConcurrentBag<OrderExecutionSummaryDto> executions = _executions.FirstOrDefault(kvp => kvp.Key == id).Value;

        // The copy comes from a ConcurrentBag, so fills are not in arrival order.
        return executions?.ToList() ?? [];
    }

    #endregion

    #region MARKET DATA State Mutators

    /// <summary>
    /// Gets an order book snapshot for a specific market channel.
    /// </summary>
    public MarketOrderBookDto GetOrderBook(Guid subscriptionId)
    {
        return _orderBooks.TryGetValue(subscriptionId, out MarketOrderBookDto? book) ? book : null;
    }

    /// <summary>
    /// Gets a ticker snapshot for a specific market channel.
    /// </summary>
    public MarketTickerDto GetTicker(Guid subscriptionId)
    {
        return _tickers.TryGetValue(subscriptionId, out MarketTickerDto? snap) ? snap : null;
    }

    /// <summary>
    /// Gets a trade snapshot for a specific market channel.
    /// </summary>
    public MarketTradeDto GetTrade(Guid subscriptionId)
    {
        return _trades.TryGetValue(subscriptionId, out MarketTradeDto? snap) ? snap : null;
    }

    /// <summary>
    /// Updates the cached market order book snapshot and raises the book update event.
    /// </summary>
    public void UpdateMarketBook(MarketOrderBookDto book)
    {
        // Each snapshot replaces the previous one for its subscription; nothing is merged.
        _orderBooks[book.SubscriptionId] = book;

        OnMarketBookUpdated?.Invoke(book.SubscriptionId);
    }

    /// <summary>
    /// Updates the cached market ticker snapshot and raises the ticker update event.
    /// </summary>
    public void UpdateMarketTicker(MarketTickerDto ticker)
    {
        _tickers[ticker.SubscriptionId] = ticker;

        OnMarketTickerUpdated?.Invoke(ticker.SubscriptionId);
    }

    /// <summary>
    /// Updates the cached market trade snapshot and raises the trade update event.
    /// </summary>
    public void UpdateMarketTrade(MarketTradeDto trade)
    {
        _trades[trade.SubscriptionId] = trade;

        OnMarketTradeUpdated?.Invoke(trade.SubscriptionId);
    }

    #endregion

    #region HEDGE & PANIC

    public void UpdateHedge(HedgeExposureDto hedge)
    {
        _hedge = hedge;

        OnHedgeCacheUpdated?.Invoke();
    }

    public HedgeExposureDto GetHedge()
    {
        return _hedge;
    }

    /// <summary>
    /// Unlike UpdateHedge, this only stores the value and raises no event, so consumers must poll
    /// GetLastPanic.
    /// </summary>
    public void TriggerPanicAlert(PanicStateChangedDto panic) => _lastPanic = panic;

    public PanicStateChangedDto GetLastPanic() => _lastPanic;

    #endregion

    /// <summary>
    /// Resets the cached client state data.
    /// </summary>
    public void ClearAll()
    {
        // Connector entries and the version counters are left as they are, and no event fires, so
        // subscribers see the reset only on their next read.
        _strategyStatuses.Clear();
        _portfolios.Clear();
        _orders.Clear();
        _executions.Clear();
        _orderBooks.Clear();
        _tickers.Clear();
        _trades.Clear();
        _hedge = null;
        _lastPanic = null;
    }
}
