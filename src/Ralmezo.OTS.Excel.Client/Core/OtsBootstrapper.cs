/*
 * Runs the trader session. InitializeAsync logs in, takes a token, warms the static cache,
 * connects and syncs the WebSocket, then arms a one-shot expiry timer; a failure at any stage
 * becomes a (false, message) result rather than an exception. StartHeartbeatMonitor polls engine
 * status in the background. ReloadServiceEndpoints pushes OtsConfiguration.Current into the
 * services by reflection. ShutdownAsync tears down the timer, the loop, the cache, the socket and
 * the login, in that order. The timer and the heartbeat token source are static and shared by
 * every instance.
 */
using ExcelDna.Integration;
using Ralmezo.OTS.Excel.Client.Configuration;
using Ralmezo.OTS.Excel.Client.Ribbons;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;
using System;
using System.Threading;
using System.Threading.Tasks;
using Timer = System.Threading.Timer;

namespace Ralmezo.OTS.Excel.Client.Core;

public class OtsBootstrapper()
{
	/// <summary>
	/// These services are resolved when the instance is constructed, so new OtsBootstrapper()
	/// throws if OtsContainer.Initialize has not run.
	/// </summary>
	private readonly DiagnosticManager _diag = OtsContainer.GetRequiredService<DiagnosticManager>();
	private readonly AuthService _auth = OtsContainer.GetRequiredService<AuthService>();
	private readonly WebSocket.Interfaces.IWebSocketClient _ws = OtsContainer.GetRequiredService<WebSocket.Interfaces.IWebSocketClient>();

	/// <summary>
	/// Because this field is static, a later StartHeartbeatMonitor or ShutdownAsync on any instance
	/// cancels the loop that an earlier call started.
	/// </summary>
	private static CancellationTokenSource? _heartbeatCts;
	private static Timer? _sessionExpirationTimer;

	public async Task<(bool Success, string ErrorMessage)> InitializeAsync(string username, string password)
	{
		try
		{
			_diag.Log("INFO", $"Initiating trader authentication for {username}...");

			// 1. Trader Authentication
			var (isAuthSuccessful, error) = await _auth.LoginAsync(username, password);
			if(!isAuthSuccessful)
			{
				return (false, $"Auth Error: {error}");
			}

			var token = await _auth.GetValidTokenAsync();

			try
			{
				// Warming runs before the socket connects; a failure here returns without
				// connecting or arming the timer.
				await OtsContainer.GetRequiredService<CacheDataService>()
					.WarmAsync().ConfigureAwait(false);
			}
			catch(Exception loadEx)
			{
				_diag.Log("ERROR", "Static data cache warming failed.", loadEx);
				return (false, $"Authentication and connection established, but failed to load essential static data.");
			}

			try
			{
				await _ws.ConnectAsync(token);
				await _ws.RequestSync();
			}
			catch(Exception wsEx)
			{
				_diag.Log("ERROR", "WebSocket connection/sync failed.", wsEx);
				return (false, $"Authentication completed, but failed to establish a real-time data connection (WebSocket).");
			}

			// Launch security session limit timer
			_sessionExpirationTimer?.Dispose();
			_sessionExpirationTimer = new Timer(
					OnTokenExpired,
					null,
					TimeSpan.FromMinutes(OtsConfiguration.SessionExpirationMinutes),
					Timeout.InfiniteTimeSpan);

			_diag.Log("INFO", "OTS Services initialized and synchronized successfully.");
			return (true, string.Empty);
		}
		catch(Exception ex)
		{
			_diag.Log("ERROR", "Bootstrapper unhandled exception.", ex);
			return (false, "A critical error occurred during the services initialization pipeline.");
		}
	}

	/// <summary>
	/// Runs on a thread-pool thread when the timer fires. Shutdown starts without being awaited, so
	/// the ribbon refresh can run before it finishes. The status bar is written through
	/// QueueAsMacro because Excel's object model must be used on its main thread; if Excel refuses
	/// the call, the message is dropped.
	/// </summary>
	private void OnTokenExpired(object? state)
	{
		_diag.Log("CRITICAL", "Session token expired locally. Evicting memory and disconnecting.");
		_ = ShutdownAsync();

		ExcelAsyncUtil.QueueAsMacro(() =>
		{
			try
			{
				dynamic xl = ExcelDnaUtil.Application;
				xl.StatusBar = "⚠️ SESSION EXPIRED: The security time limit has been reached. Please log in again.";
			}
			catch
			{
				/* ignore excel lock */
			}
		});

		OtsRibbon.RefreshRibbon();
	}

	/// <summary>
	/// Cancels any earlier loop, then polls in the background. A successful call sets EngineStatus
	/// and "Connected". Any other failure logs a warning, sets "Reconnecting..." and keeps polling.
	/// With the 15 s default, each check starts about 15 s after the previous one ends.
	/// Cancellation during the delay throws outside the try and ends the task as cancelled.
	/// </summary>
	public void StartHeartbeatMonitor()
	{
		_heartbeatCts?.Cancel();
		_heartbeatCts = new CancellationTokenSource();
		var cancellationToken = _heartbeatCts.Token;

		var strategyService = OtsContainer.GetRequiredService<StrategyService>();
		OtsRibbon.RefreshRibbon();

		_ = Task.Run(async () =>
		{
			_diag.Log("INFO", "Heartbeat monitor started.");

			while(!cancellationToken.IsCancellationRequested)
			{
				try
				{
					// Call backend status endpoint to verify engine health
					var engineStatus = await strategyService.GetEngineStatusAsync(cancellationToken);

					_diag.EngineStatus = engineStatus;
					_diag.ConnectionStatus = "Connected";

					OtsRibbon.RefreshRibbon();
				}
				catch(OperationCanceledException)
				{
					break;
				}
				catch(Exception ex)
				{
					_diag.Log("WARN", $"Heartbeat check failed: {ex.Message}");
					_diag.ConnectionStatus = "Reconnecting...";
				}

				await Task.Delay(TimeSpan.FromSeconds(OtsConfiguration.HeartbeatMonitorIntervalSec), cancellationToken);
			}
		}, cancellationToken);
	}

	/// <summary>
	/// Applies OtsConfiguration.Current, so SwitchEnvironment must run first. Any exception is
	/// logged and rethrown as InvalidOperationException; steps already done, such as the cache
	/// clears, stay done.
	/// </summary>
	public void ReloadServiceEndpoints()
	{
		var diag = OtsContainer.GetRequiredService<DiagnosticManager>();
		var env = OtsConfiguration.Current;

		diag.Log("DEBUG", $"Hot-reloading runtime endpoints to host URL: {env.HostUrl}");

		try
		{
			var cacheSvc = OtsContainer.GetRequiredService<CacheDataService>();
			var authSvc = OtsContainer.GetRequiredService<AuthService>();
			var ordSvc = OtsContainer.GetRequiredService<OrderService>();
			var strgSvc = OtsContainer.GetRequiredService<StrategyService>();
			var marketSvc = OtsContainer.GetRequiredService<MarketDataService>();
			var ws = OtsContainer.GetRequiredService<WebSocket.Interfaces.IWebSocketClient>();

			// 1. Clear static and dynamic local caches to purge stale environment records
			cacheSvc.ClearStaticCache();
			marketSvc.ClearCache();

			// 2. Safely hot-swap HTTP endpoints via modern non-public protected property
			var httpClientProp = typeof(ServiceBase).GetProperty(
					"OtsHttpClient",
					System.Reflection.BindingFlags.NonPublic |
					System.Reflection.BindingFlags.Instance);

			if(httpClientProp != null)
			{
				// A HostUrl that is not absolute, such as "/" from a missing setting, makes the
				// Uri constructor throw, ending the reload before any client is swapped.
				var newHostUri = new Uri(env.HostUrl);

				// Each service gets a new client on the new host: a client that has already sent a
				// request refuses a BaseAddress change.
				if(httpClientProp.GetValue(cacheSvc) is System.Net.Http.HttpClient)
				{
					httpClientProp.SetValue(cacheSvc, new System.Net.Http.HttpClient { BaseAddress = newHostUri });
				}

				if(httpClientProp.GetValue(authSvc) is System.Net.Http.HttpClient)
				{
					httpClientProp.SetValue(authSvc, new System.Net.Http.HttpClient { BaseAddress = newHostUri });
				}

				if(httpClientProp.GetValue(ordSvc) is System.Net.Http.HttpClient)
				{
					httpClientProp.SetValue(ordSvc, new System.Net.Http.HttpClient { BaseAddress = newHostUri });
				}

				if(httpClientProp.GetValue(strgSvc) is System.Net.Http.HttpClient)
				{
					httpClientProp.SetValue(strgSvc, new System.Net.Http.HttpClient { BaseAddress = newHostUri });
				}

				if(httpClientProp.GetValue(marketSvc) is System.Net.Http.HttpClient)
				{
					httpClientProp.SetValue(marketSvc, new System.Net.Http.HttpClient { BaseAddress = newHostUri });
				}
			}
			else
			{
				diag.Log("ERROR", "Critical Reflection Failure: 'OtsHttpClient' property signature missing in ServiceBase.");
			}

			// 3. Safely hot-swap SignalR WebSocket URL via Reflection regardless of access modifiers
			var wsType = ws.GetType();
			// GetField searches only the client's runtime type, so a private field declared on a
			// base class is not found. If no field and no writable Url property exist, the URL
			// stays unchanged and nothing is logged. Nothing here reconnects the socket.
			var hubUrlField = wsType.GetField("_url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
													 ?? wsType.GetField("_hubUrl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

			if(hubUrlField != null)
			{
				hubUrlField.SetValue(ws, env.SignalRUrl);
			}
			else
			{
				var hubUrlProp = wsType.GetProperty("Url",
						System.Reflection.BindingFlags.Public |
						System.Reflection.BindingFlags.Instance |
						System.Reflection.BindingFlags.NonPublic);
				if(hubUrlProp != null && hubUrlProp.CanWrite)
				{
					hubUrlProp.SetValue(ws, env.SignalRUrl);
				}
			}

			diag.Log("INFO", $"Runtime service network endpoints successfully synchronized to: {env.Name}");
		}
		catch(Exception ex)
		{
			diag.Log("ERROR", "Failed to hot-reload service network boundaries.", ex);
			throw new InvalidOperationException("Infrastructure endpoints reload aborted due to service layer failure.", ex);
		}
	}

	/// <summary>
	/// Each step runs only if the earlier ones succeed. An exception, for example from
	/// DisconnectAsync, is logged, skips Logout and is not rethrown. The timer is stopped first so
	/// it cannot fire during teardown.
	/// </summary>
	public async Task ShutdownAsync()
	{
		_diag.Log("WARN", "Shutting down OTS session...");

		try
		{
			_sessionExpirationTimer?.Change(Timeout.Infinite, Timeout.Infinite);
			_sessionExpirationTimer?.Dispose();
			_sessionExpirationTimer = null;

			if(_heartbeatCts != null)
			{
				_heartbeatCts.Cancel();
				_heartbeatCts.Dispose();
				_heartbeatCts = null;
			}

			// Clear real-time RTD cache store memory streams
			OtsContainer.GetRequiredService<RealtimeApiService>().ClearAll();

			await _ws.DisconnectAsync();

			// Clear authentication credentials
			_auth.Logout();

			_diag.Log("INFO", "Session terminated and local memory cleared.");
		}
		catch(Exception ex)
		{
			_diag.Log("ERROR", "Error during shutdown process.", ex);
		}
	}
}
