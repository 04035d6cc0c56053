/*
 * Dispatches one market data update per subscription Guid; callers pass whichever of book, ticker
 * or trade they have.
 */
using System;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Interfaces
{
    public interface IMarketDataTelemetrySink
    {
        void DispatchMarketData(Guid subscriptionId, MarketOrderBookDto? book = null, MarketTickerDto? ticker = null, MarketTradeDto? trade = null);
    }
}
