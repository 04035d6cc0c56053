/*
 * Declares the COM contract for the realtime client. The dual interface carries the connection
 * state, the connect, disconnect and sync methods, and seven .NET events. The IDispatch source
 * interface has seven methods that mirror those events by name, so COM event sinks can receive
 * them. Late-bound callers find members by their dispatch IDs, so these numbers must stay stable
 * once clients depend on them.
 */
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Ralmezo.OTS.Excel.WebSocket.Interfaces
{
    /// <summary>
    /// Dual interface exposing the public members of WebSocketClient to COM.
    /// Permits late binding via IDispatch.
    /// </summary>
    [ComVisible(true)]
    [Guid("A1B2C3D4-E5F6-7890-ABCD-EF1234567890")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWebSocketClient
    {
        // Event definitions exposed via COM events (source interface: IWebSocketClientEvents)
        event Action<StrategyBatchDto>? OnStrategyBatchUpdated;
        event Action<RmsPortfolioBatchDto>? OnPortfolioBatchUpdated;
        event Action<ConnectorHealthStatusBatchDto>? OnConnectorStatusBatchUpdated;
        event Action<MarketDataBatchDto>? OnMarketDataBatchUpdated;
        event Action<OrderBatchDto>? OnOrderBatchUpdated;
        event Action<PanicStateChangedDto>? OnPanicStateChanged;
        event Action<bool, string>? OnConnectionStatusChanged;

        /// <summary>
        /// Only the getter carries a dispatch ID and there is no setter, so COM callers can read
        /// the connection state but never change it.
        /// </summary>
        bool IsConnected { [DispId(1)] get; }

        [DispId(2)]
        Task ConnectAsync(string token);

        [DispId(3)]
        Task DisconnectAsync();

        [DispId(4)]
        Task RequestSync();
    }

    /// <summary>
    /// COM source interface representing the outgoing event dispatcher interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("B2C3D4E5-F6A7-8901-BCDE-F12345678901")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebSocketClientEvents
    {
        /// <summary>
        /// IDs 1 to 7 follow the event order of the dual interface. Sinks are invoked by these IDs,
        /// so renumbering one breaks existing subscribers.
        /// </summary>
        [DispId(1)]
        void OnStrategyBatchUpdated(StrategyBatchDto batch);

        [DispId(2)]
        void OnPortfolioBatchUpdated(RmsPortfolioBatchDto batch);

        [DispId(3)]
        void OnConnectorStatusBatchUpdated(ConnectorHealthStatusBatchDto batch);

        [DispId(4)]
        void OnMarketDataBatchUpdated(MarketDataBatchDto batch);

        [DispId(5)]
        void OnOrderBatchUpdated(OrderBatchDto batch);

        [DispId(6)]
        void OnPanicStateChanged(PanicStateChangedDto evt);

        /// <summary>
        /// The flag and the text arrive together, for example false with "Reconnecting...".
        /// </summary>
        [DispId(7)]
        void OnConnectionStatusChanged(bool isConnected, string message);
    }
}
