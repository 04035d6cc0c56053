/*
 * Callback contract for realtime pushes. Each method delivers one batch of strategy, portfolio,
 * connector status, market data or order updates, or a change in panic state.
 */
using System.Threading.Tasks;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Interfaces
{
    public interface IRealtimeApiClient
    {
        Task StrategyBatchUpdated(StrategyBatchDto batch);
        Task PortfolioBatchUpdated(RmsPortfolioBatchDto batch);
        Task ConnectorStatusBatchUpdated(ConnectorHealthStatusBatchDto connectors);
        Task MarketDataBatchUpdated(MarketDataBatchDto batch);
        Task OrderBatchUpdated(OrderBatchDto batch);
        Task PanicStateChanged(PanicStateChangedDto evt);
    }
}
