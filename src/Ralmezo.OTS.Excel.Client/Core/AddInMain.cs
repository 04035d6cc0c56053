using ExcelDna.Integration;
using Microsoft.Extensions.DependencyInjection;
using Ralmezo.OTS.Excel.Client.Configuration;
using Ralmezo.OTS.Excel.Client.DMA;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;
using Ralmezo.OTS.Excel.WebSocket.Interfaces;
using Ralmezo.OTS.Excel.WebSocket.Services;

namespace Ralmezo.OTS.Excel.Client.Core;

/// <summary>
/// The add-in's start: Excel calls AutoOpen before the ribbon loads or any worksheet function
/// runs, and AutoClose when it unloads the add-in.
/// </summary>
public sealed class AddInMain : IExcelAddIn
{
    private ServiceProvider? _provider;

    public void AutoOpen()
    {
        // Each HTTP service keeps caches and swaps its endpoint on an environment switch, so each
        // is a singleton owning its own HttpClient aimed at the current environment.
        var services = new ServiceCollection();
        services.AddSingleton<DiagnosticManager>();
        services.AddSingleton(_ => new AuthService(NewHostClient()));
        services.AddSingleton(sp => new CacheDataService(NewHostClient(), sp.GetRequiredService<DiagnosticManager>()));
        services.AddSingleton(_ => new MarketDataService(NewHostClient()));
        services.AddSingleton(_ => new OrderService(NewHostClient()));
        services.AddSingleton(_ => new StrategyService(NewHostClient()));
        services.AddSingleton<RealtimeApiService>();
        services.AddSingleton<DataDispatcher>();
        services.AddSingleton<OtsBootstrapper>();
        services.AddSingleton<OrderHandler>();
        services.AddSingleton<IWebSocketClient>(_ => new WebSocketClient(OtsConfiguration.Current.SignalRUrl));

        _provider = services.BuildServiceProvider();
        OtsContainer.Initialize(_provider);
    }

    public void AutoClose()
    {
        try
        {
            OtsContainer.GetRequiredService<OtsBootstrapper>().ShutdownAsync().GetAwaiter().GetResult();
        }
        finally
        {
            // The hub client is only asynchronously disposable, so the provider is too.
            _provider?.DisposeAsync().AsTask().GetAwaiter().GetResult();
            _provider = null;
        }
    }

    private static HttpClient NewHostClient() => new() { BaseAddress = new Uri(OtsConfiguration.Current.HostUrl) };
}
