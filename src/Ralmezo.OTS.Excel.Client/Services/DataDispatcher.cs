/*
 * Subscribes six handlers to the WebSocket client's batch and panic events in the constructor and
 * writes each incoming batch into the realtime cache, one update call per item. After a batch is
 * applied, the handler bumps the matching version counter once, so readers see one change per
 * batch rather than per item. Errors inside a batch are caught and logged through the diagnostic
 * manager instead of propagating back into the WebSocket client. Dispose detaches the same six
 * handlers. The trailing record holds one diagnostic log entry with an optional exception.
 */
using System;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.UI;
using Ralmezo.OTS.Excel.WebSocket.Interfaces;

namespace Ralmezo.OTS.Excel.Client.Services;

public sealed class DataDispatcher : IDisposable
{
    private readonly IWebSocketClient _wsClient;
    /// <summary>
    /// Every handler writes only to this cache, calling an Update method per item and then one
    /// Increment method per batch.
    /// </summary>
    private readonly RealtimeApiService _realtimeCache;
    private readonly CacheDataService _cacheService;
    private readonly DiagnosticManager _diag;

    public DataDispatcher(
        IWebSocketClient wsClient,
        RealtimeApiService realtimeCache,
        CacheDataService cacheService,
        DiagnosticManager diag)
    {
        _wsClient = wsClient;
        _realtimeCache = realtimeCache;
        _cacheService = cacheService;
        _diag = diag;

        // Plumb WebSocket events into the DataCache memory layer
        _wsClient.OnStrategyBatchUpdated += HandleStrategyBatch;
        _wsClient.OnPortfolioBatchUpdated += HandlePortfolioBatch;
        _wsClient.OnConnectorStatusBatchUpdated += HandleConnectorStatusBatch;
        _wsClient.OnOrderBatchUpdated += HandleOrderBatch;
        _wsClient.OnMarketDataBatchUpdated += HandleMarketDataBatch;
        _wsClient.OnPanicStateChanged += HandlePanicState;

        _diag.Log("INFO", "DataDispatcher initialized.");
    }

    private void HandleStrategyBatch(StrategyBatchDto batch)
    {
        // A null or empty batch returns early, so no version bump is raised when nothing changed.
        if (batch is null || batch.StatusChanges.Count == 0)
        {
            return;
        }

        try
        {
            foreach (var status in batch.StatusChanges)
            {
                _realtimeCache.UpdateStrategyStatus(status);
            }
            // The version is bumped only after every item succeeded; if an update throws partway,
            // the earlier items stay in the cache but no bump happens and the error is logged.
            _realtimeCache.IncrementStrategiesVersion();
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", "Failed to process StrategyBatchDto.", ex);
        }
    }

    private void HandlePortfolioBatch(RmsPortfolioBatchDto batch)
    {
        // Unlike the strategy handler, a null Portfolios list is also treated as nothing to do.
        if (batch?.Portfolios is null || batch.Portfolios.Count == 0) return;
        try
        {
            foreach (var portfolio in batch.Portfolios)
            {
                _realtimeCache.UpdatePortfolio(portfolio);
            }
            _realtimeCache.IncrementPortfoliosVersion();
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", "Failed to process RmsPortfolioBatchDto.", ex);
        }
    }

    private void HandleConnectorStatusBatch(ConnectorHealthStatusBatchDto batch)
    {
        if (batch?.ConnectorHealth is null || batch.ConnectorHealth.Count == 0) return;
        try
        {
            var count = batch.ConnectorHealth.Count;
            // Indexed loop over a count taken once before iterating.
            for (var i = 0; i < count; i++)
            {
                _realtimeCache.UpdateConnectorStatus(batch.ConnectorHealth[i]);
            }
            _realtimeCache.IncrementConnectorsVersion();
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", "Failed to process ConnectorHealthStatusBatchDto.", ex);
        }
    }

    private void HandleOrderBatch(OrderBatchDto batch)
    {
        // The batch is skipped when both lists are empty, a null Executions list counting as
        // empty. With orders, a null Executions list ends in the catch below.
        if (batch?.Orders is null || (batch.Orders.Count == 0 && (batch.Executions?.Count ?? 0) == 0)) return;
        try
        {
            foreach (var order in batch.Orders)
            {
                _realtimeCache.UpdateOrderSummary(order);
            }

            foreach (var exec in batch.Executions)
            {
                _realtimeCache.UpdateOrderExecution(exec);
            }

            // Each counter is bumped only for the list that had items; for example 0 orders and 3
            // executions bumps only the fills version.
            if (batch.Orders.Count > 0) _realtimeCache.IncrementOrdersVersion();
            if (batch.Executions.Count > 0) _realtimeCache.IncrementFillsVersion();
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", "Failed to process OrderBatchDto.", ex);
        }
    }

    private void HandleMarketDataBatch(MarketDataBatchDto batch)
    {
        // Books, tickers, trades and hedge each have their own try block, so a failure in one part
        // still lets the later parts run; only the hedge part bumps a version counter.
        if (batch is null) return;

        try { foreach (var book in batch.Books) _realtimeCache.UpdateMarketBook(book); }
        catch (Exception ex) { _diag.Log("ERROR", "Failed to process UpdateMarketBook.", ex); }

        try { foreach (var ticker in batch.Tickers) _realtimeCache.UpdateMarketTicker(ticker); }
        catch (Exception ex) { _diag.Log("ERROR", "Failed to process UpdateMarketTicker.", ex); }

        try { foreach (var trade in batch.Trades) _realtimeCache.UpdateMarketTrade(trade); }
        catch (Exception ex) { _diag.Log("ERROR", "Failed to process UpdateMarketTrade.", ex); }

        try
        {
            // A hedge is written twice: as a hedge and as a strategy status named "Dollar Hedge"
            // with zeros and nulls for the fields a hedge does not carry, followed by a strategies
            // version bump.
            if (batch.Hedge is not null)
            {
                _realtimeCache.UpdateHedge(batch.Hedge);

                // Map Hedge update to a strategy status entry so it is listed with the strategies
                var hedgeStatus = new StrategyInstanceStatusDto(
                    batch.RoutingId, 
                    batch.UserId, 
                    batch.TraderId, 
                    batch.Hedge.StrategyInstanceId, 
                    "Dollar Hedge", 
                    batch.Hedge.Status, 
                    0,
                    0,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                );

                _realtimeCache.UpdateStrategyStatus(hedgeStatus);
                _realtimeCache.IncrementStrategiesVersion();
            }
        }
        catch (Exception ex) { _diag.Log("ERROR", "Failed to process UpdateHedge.", ex); }
    }

    private void HandlePanicState(PanicStateChangedDto evt)
    {
        // No try block here: the panic event is logged at CRITICAL level and then passed straight
        // to the cache.
        _diag.Log("CRITICAL", $"PANIC STATE ACTIVATED: {evt.Reason}");
        _realtimeCache.TriggerPanicAlert(evt);
    }

    public void Dispose()
    {
        // Removes the same handlers the constructor added, so the WebSocket client stops calling
        // into this dispatcher.
        _wsClient.OnStrategyBatchUpdated -= HandleStrategyBatch;
        _wsClient.OnPortfolioBatchUpdated -= HandlePortfolioBatch;
        _wsClient.OnConnectorStatusBatchUpdated -= HandleConnectorStatusBatch;
        _wsClient.OnOrderBatchUpdated -= HandleOrderBatch;
        _wsClient.OnMarketDataBatchUpdated -= HandleMarketDataBatch;
        _wsClient.OnPanicStateChanged -= HandlePanicState;
    }
}

public sealed record DiagnosticLogEntry(DateTime Timestamp, string Level, string Message, Exception? Exception);
