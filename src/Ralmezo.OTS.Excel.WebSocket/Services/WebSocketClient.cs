/*
 * Connects to a SignalR hub at a fixed URL and republishes each hub message as a typed .NET event,
 * which COM clients receive through the source interface. ConnectAsync builds a fresh hub
 * connection under a one-slot semaphore and registers a handler for each hub method name. It also
 * wires the close, reconnecting and reconnected callbacks to OnConnectionStatusChanged, then
 * starts the connection. RequestSync asks the hub for a full resend and runs again after every
 * automatic reconnect. DisconnectAsync stops and discards the connection, and DisposeAsync does
 * the same and then frees the semaphore.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.WebSocket.Interfaces;
using System;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Ralmezo.OTS.Excel.WebSocket.Services
{
    /// <summary>
    /// COM-visible WebSocket client service class for Excel integration.
    /// Uses COM connection points to support VSTO .NET event subscribers.
    /// </summary>
    [ComVisible(true)]
    [Guid("C3D4E5F6-A7B8-9012-CDEF-123456789012")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IWebSocketClientEvents))]
    public class WebSocketClient : IWebSocketClient, IAsyncDisposable
    {
        /// <summary>
        /// Null before the first ConnectAsync and after DisconnectAsync; every member reads
        /// connection state through this field.
        /// </summary>
        private HubConnection? _hubConnection;
        private readonly string _hubUrl;
        /// <summary>
        /// Capacity one, so only one ConnectAsync builds a connection at a time; RequestSync and
        /// DisconnectAsync do not take it.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _connectionLock;

        public WebSocketClient(string baseUrl)
        {
            // Trailing slashes are stripped, so a base ending ".../hub/" becomes ".../hub".
            _hubUrl = baseUrl.TrimEnd('/');
            _connectionLock = new System.Threading.SemaphoreSlim(1, 1);
        }

        // Native .NET events (exposed via COM connection points for VSTO consumers)
        public event Action<StrategyBatchDto>? OnStrategyBatchUpdated;
        public event Action<RmsPortfolioBatchDto>? OnPortfolioBatchUpdated;
        public event Action<ConnectorHealthStatusBatchDto>? OnConnectorStatusBatchUpdated;
        public event Action<MarketDataBatchDto>? OnMarketDataBatchUpdated;
        public event Action<OrderBatchDto>? OnOrderBatchUpdated;
        public event Action<PanicStateChangedDto>? OnPanicStateChanged;
        public event Action<bool, string>? OnConnectionStatusChanged;

        /// <summary>
        /// True only in the Connected state; a null connection, Connecting, Reconnecting and
        /// Disconnected all read as false.
        /// </summary>
        public bool IsConnected => _hubConnection?.State == HubConnectionState.Connected;

        public async Task ConnectAsync(string token)
        {
            // Fast path that skips the lock; the check repeated inside the lock covers a caller
            // that finished connecting while this one waited.
            if (IsConnected) return;

            await _connectionLock.WaitAsync();
            try
            {
                if (IsConnected) return;

                // A connection left by a failed start, a closed link or a reconnect in progress is
                // disposed first, so it neither leaks nor raises events beside the new one.
                if (_hubConnection != null) await _hubConnection.DisposeAsync().ConfigureAwait(false);

                _hubConnection = new HubConnectionBuilder()
                    .WithUrl(_hubUrl, options =>
                    {
                        // The token is captured once and reused by every automatic reconnect; a
                        // new token takes effect only when ConnectAsync builds a new connection,
                        // which happens only while not connected.
                        options.AccessTokenProvider = () => Task.FromResult<string?>(token);
                    })
                    .AddJsonProtocol(options =>
                    {
                        // Make JSON case-insensitive for easier COM interop property mapping
                        options.PayloadSerializerOptions.PropertyNameCaseInsensitive = true;
                        // Numbers sent as JSON strings are also accepted, so "12.5" reads into a
                        // numeric property as 12.5.
                        options.PayloadSerializerOptions.NumberHandling = JsonNumberHandling.AllowReadingFromString;
                    })
                    .WithAutomaticReconnect()
                    .Build();

                // Each name must match the method name the hub sends; messages under any other
                // name reach none of these events.
                _hubConnection.On<StrategyBatchDto>("StrategyBatchUpdated", batch =>
                    OnStrategyBatchUpdated?.Invoke(batch));

                _hubConnection.On<RmsPortfolioBatchDto>("PortfolioBatchUpdated", batch =>
                    OnPortfolioBatchUpdated?.Invoke(batch));

                _hubConnection.On<ConnectorHealthStatusBatchDto>("ConnectorStatusBatchUpdated", batch =>
                    OnConnectorStatusBatchUpdated?.Invoke(batch));

                _hubConnection.On<MarketDataBatchDto>("MarketDataBatchUpdated", batch =>
                    OnMarketDataBatchUpdated?.Invoke(batch));

                _hubConnection.On<OrderBatchDto>("OrderBatchUpdated", batch =>
                    OnOrderBatchUpdated?.Invoke(batch));

                _hubConnection.On<PanicStateChangedDto>("PanicStateChanged", evt =>
                    OnPanicStateChanged?.Invoke(evt));

                // The error is null on a normal stop, which gives the "Connection Closed" text.
                _hubConnection.Closed += async (err) =>
                {
                    OnConnectionStatusChanged?.Invoke(false, err?.Message ?? "Connection Closed");
                };

                _hubConnection.Reconnecting += async (err) =>
                {
                    OnConnectionStatusChanged?.Invoke(false, "Reconnecting...");
                };

                // The status is reported before the resync, so subscribers already see the link as
                // up when the resent batches arrive.
                _hubConnection.Reconnected += async (id) =>
                {
                    OnConnectionStatusChanged?.Invoke(true, "Connected");
                    // Request full sync after reconnect
                    await RequestSync();
                };

                // A failed start leaves the unstarted connection in the field, so IsConnected
                // stays false and a retry disposes it and builds a fresh one.
                await _hubConnection.StartAsync().ConfigureAwait(false);
                // Raised only after StartAsync succeeds, while the lock is still held.
                OnConnectionStatusChanged?.Invoke(true, "Connected");
            }
            catch (Exception ex)
            {
                // Subscribers are told of the failure, then the exception is rethrown so awaiting
                // callers see it too.
                OnConnectionStatusChanged?.Invoke(false, $"Connection Failed: {ex.Message}");
                throw;
            }
            finally
            {
                // Runs on every path, including the early return when another caller already
                // connected.
                _connectionLock.Release();
            }
        }

        public async Task RequestSync()
        {
            // When not connected the request is dropped rather than queued, and the returned task
            // completes at once.
            if (IsConnected)
            {
                // The null-forgiving operator relies on IsConnected having just seen a non-null
                // connection.
                await _hubConnection!.InvokeAsync("RequestSync").ConfigureAwait(false);
            }
        }

        public async Task DisconnectAsync()
        {
            if (_hubConnection != null)
            {
                // Stopping before disposing lets the Closed handler report the disconnected
                // status.
                await _hubConnection.StopAsync().ConfigureAwait(false);
                await _hubConnection.DisposeAsync().ConfigureAwait(false);
                // Clearing the field makes IsConnected false and makes the next ConnectAsync build
                // from scratch.
                _hubConnection = null;
            }
        }

        public async ValueTask DisposeAsync()
        {
            // The connection is stopped before the semaphore is disposed.
            await DisconnectAsync().ConfigureAwait(false);
            _connectionLock.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
