using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Пакет рыночных данных: стаканы, тикеры, сделки и состояние хеджирования.
/// </summary>
public sealed record MarketDataBatchDto(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId,
    List<MarketOrderBookDto> Books,
    List<MarketTickerDto> Tickers,
    List<MarketTradeDto> Trades,
    HedgeExposureDto? Hedge) : RealtimeApiDtoBase(RoutingId, UserId, TraderId), IEquatable<MarketDataBatchDto>;
