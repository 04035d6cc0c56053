/*
 * Manages market data subscriptions keyed by "venue|symbol|stream" strings. GetOrSubscribe answers
 * synchronously with a known subscription id, or with Guid.Empty while one background HTTP
 * subscribe per key is in flight, tracked by the pending map. When that request ends, matching
 * responses fill the active and request-id maps and SubscriptionConfirmed is raised with the id,
 * or with Guid.Empty if nothing matched. Callers count users per key through IncrementReference
 * and release them through DecrementSubscriptionAsync, which sends the HTTP unsubscribe when the
 * last reference goes. ClearCache cancels in-flight requests by swapping the token source and
 * empties the active and pending maps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.UI;
using Ralmezo.OTS.Common.Enums.MarketData;

namespace Ralmezo.OTS.Excel.Client.Services;

public sealed class MarketDataService : ServiceBase, IDisposable
{
    private const string MarketDataEndpointBase = "api/ops/market-data";
    /// <summary>
    /// Key to server subscription id; filled only from a response whose correlation id matches the
    /// request.
    /// </summary>
    private readonly ConcurrentDictionary<string, Guid> _activeSubscriptions = new();
    /// <summary>
    /// Subscription id to the server's subscription request id, kept because the unsubscribe
    /// request carries both.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, Guid> _subscriptionRequestIds = new(); 
    /// <summary>
    /// Used as a set of keys with a subscribe request in flight; the bool value is never read.
    /// </summary>
    private readonly ConcurrentDictionary<string, bool> _pendingRequests = new();
    private readonly DiagnosticManager _diag = OtsContainer.GetRequiredService<DiagnosticManager>();
    /// <summary>
    /// Background requests capture this source's token when they start; ClearCache replaces the
    /// source.
    /// </summary>
    private CancellationTokenSource _serviceCts = new();
    /// <summary>
    /// Number of users per key; the unsubscribe is sent only when this reaches its last user.
    /// </summary>
    private readonly ConcurrentDictionary<string, int> _subscriptionCounters = new();
    /// <summary>
    /// Raised with the key and the new subscription id, or with Guid.Empty when the background
    /// request produced no matching response.
    /// </summary>
    public event Action<string, Guid>? SubscriptionConfirmed;

    public MarketDataService(HttpClient httpClient) : base(httpClient) { }

    public bool TryGetActiveSubscriptionId(string key, out Guid subscriptionId)
    {
        return _activeSubscriptions.TryGetValue(key, out subscriptionId);
    }
    public async Task DecrementSubscriptionAsync(string key, Guid subscriptionId)
    {
        // An unknown key has no counter, so nothing is sent to the server.
        if (!_subscriptionCounters.TryGetValue(key, out var count)) return;

        if (count > 1)
        {
            // Just lower the count
            _subscriptionCounters.TryUpdate(key, count - 1, count);
        }
        else
        {
            // Last user gone. Remove mapping.
            if (!_subscriptionRequestIds.TryRemove(subscriptionId, out var requestId)) _diag.Log("WARN", $"Unsubscribing from {key} (ID: {subscriptionId}) - No active references.");
            // The maps are emptied before the HTTP call is awaited, so a GetOrSubscribe for the
            // same key during the unsubscribe starts a new subscription instead of reusing the old
            // id.
            _subscriptionCounters.TryRemove(key, out _);
            _activeSubscriptions.TryRemove(key, out _);

            // If no mapping was found above, requestId is the default Guid.Empty and the request
            // is still sent.
            var request = new UnsubscriptionRequest(CorrelationHelper.GetNew(), subscriptionId, requestId);
            await UnsubscribeAsync(request);
        }
    }
    internal void IncrementReference(string key)
    {
        // The first reference stores 1 and each later one adds 1; three cells on one key give a
        // count of 3.
        _subscriptionCounters.AddOrUpdate(key, 1, (_, count) => count + 1);
    }

    /// <summary>
    /// Non-blocking synchronous entry point called by RTD.
    /// Triggers background subscription if not already active/pending.
    /// </summary>
    public Guid GetOrSubscribe(Guid venueId, Guid symbolId, MarketDataStream stream, int depth = 0)
    {
        // Depth is not part of the key, so the depth of whichever call starts the request is the
        // one sent for that key.
        var key = $"{venueId}|{symbolId}|{stream}";

        if (_activeSubscriptions.TryGetValue(key, out var existingId))
        {
            return existingId;
        }

        // Trigger Background Call if not already requested
        if (_pendingRequests.TryAdd(key, true))
        {
            // Fire-and-forget but well-contained
            _ = RequestSubscriptionInternalAsync(key, venueId, symbolId, stream, depth, _serviceCts.Token);
        }

        // Guid.Empty means not yet known; the real id arrives later through SubscriptionConfirmed.
        return Guid.Empty;
    }

    private async Task RequestSubscriptionInternalAsync(string key, Guid venueId, Guid symbolId, MarketDataStream stream, int depth, CancellationToken cancellationToken)
    {
        bool successDispatched = false;
        try
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Order book depth is clamped to 1..5, so 0 becomes 1 and 8 becomes 5; other streams
            // keep the depth as given.
            if (stream == MarketDataStream.OrderBook && depth <= 0) depth = 1;
            else if (stream == MarketDataStream.OrderBook && depth > 5) depth = 5;

            // A fresh correlation id lets the loop below accept only responses to this request;
            // both book sides are always requested.
            var request = new SubscriptionRequest(CorrelationHelper.GetNew(), venueId, symbolId, stream, OrderBookSide.Both, depth);


            var responses = await SubscribeAsync(request, cancellationToken).ConfigureAwait(false);
            foreach (var response in responses)
            {
                // If several responses match, the event fires once per match and the last one's
                // ids remain in the maps.
                if (response != null && response.SubscriptionId != Guid.Empty && response.CorrelationId == request.CorrelationId)
                {
                    _activeSubscriptions.AddOrUpdate(key, response.SubscriptionId, (existingKey, oldValue) => response.SubscriptionId);
                    _subscriptionRequestIds.AddOrUpdate(response.SubscriptionId, response.SubscriptionRequestId, (existingKey, oldValue) => response.SubscriptionRequestId);

                    // Notify local subscribers that data is ready
                    SubscriptionConfirmed?.Invoke(key, response.SubscriptionId);
                    successDispatched = true;
                }
            }
        }
        catch (OperationCanceledException)
        {
            _diag.Log("DEBUG", $"Market subscription cancelled for key: {key}");
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Background subscription failed for key {key}", ex);
        }
        finally
        {
            // The pending flag is removed after success, failure or cancellation alike, so a later
            // GetOrSubscribe can request the key again.
            _pendingRequests.TryRemove(key, out _);
            if (!successDispatched)
            {
                // Fire a failure notification so consumers can clean up their counters and RTD reference wrappers
                SubscriptionConfirmed?.Invoke(key, Guid.Empty);
            }
        }
    }

    /// <summary>
    /// Sends a subscription request.
    /// Uses built-in resilience for HTTP 429/503 scenarios.
    /// </summary>
    internal async Task<List<SubscriptionResponse>> SubscribeAsync(SubscriptionRequest request, CancellationToken cancellationToken = default)
    {
        // HTTP errors and business failures both return an empty list rather than throwing, so the
        // caller finds no matching response and raises the Guid.Empty notification.
        return await ExecuteAsync(async client =>
        {
            var response = await client.PostAsJsonAsync($"{MarketDataEndpointBase}/subscribe", request, JsonOptions, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                _diag.Log("ERROR", $"Market Data HTTP request failed for SymbolId: {request.SymbolId}. Status: {response.StatusCode}");
                return [];
            }

            var results = await response.Content.ReadFromJsonAsync<List<SubscriptionResponse>>(JsonOptions, cancellationToken).ConfigureAwait(false);

            // One unsuccessful item discards the whole list.
            if (results == null || results.Count == 0 || results.Any(r => !r.IsSuccess))
            {
                _diag.Log("ERROR", $"Market Data business subscription failed or returned empty for SymbolId: {request.SymbolId}.");
                return [];
            }

            return results;
        }, true, 3).ConfigureAwait(false);
    }

    internal async Task<bool> UnsubscribeAsync(UnsubscriptionRequest request, CancellationToken cancellationToken = default)
    {
        // An empty subscription id returns false without any HTTP call.
        if (request == null || request.SubscriptionId == Guid.Empty)
            return false;

        return await ExecuteAsync(async client =>
        {
            var response = await client.PostAsJsonAsync($"{MarketDataEndpointBase}/unsubscribe", request, JsonOptions, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                _diag.Log("ERROR", $"Unsubscribe failed for ID: {request.SubscriptionId}. Status: {response.StatusCode}");
                return false;
            }

            _diag.Log("INFO", $"Unsubscribe request successful for ID: {request.SubscriptionId}");
            return true;
        }, true, 1).ConfigureAwait(false);
    }

    public void ClearCache()
    {
        // Cancelling before replacing the source stops requests started earlier; their finally
        // blocks then raise SubscriptionConfirmed with Guid.Empty, while new requests use the new
        // token.
        _serviceCts.Cancel();
        _serviceCts.Dispose();
        _serviceCts = new CancellationTokenSource();

        _activeSubscriptions.Clear();
        _pendingRequests.Clear();
        _diag.Log("INFO", "Market data subscription cache cleared.");
    }
    public void Dispose()
    {
        // Cancels in-flight background requests without creating a new source.
        _serviceCts.Cancel();
        _serviceCts.Dispose();
    }
}
