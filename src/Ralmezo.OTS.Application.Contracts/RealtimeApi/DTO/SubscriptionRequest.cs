using Ralmezo.OTS.Common.Enums.MarketData;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

// Inbound subscribe frame (`subscribe_book` / `subscribe_trades`).
// `Streams` is bitflags — a single SubscriptionRequest can ask for
// both; the dispatcher fans out to one or more downstream groups.
//
// `OrderBookSide` / `OrderBookDepth` / `ExplicitTraderId` are only
// meaningful when the Orderbook flag is set; the dispatcher validates
// that constraint on receipt.
//
// `CorrelationId` is echoed back on the response and on every frame
// downstream so the client can pair request/response and filter its
// own updates without parsing payloads.
public sealed record SubscriptionRequest(
    long CorrelationId,
    Guid VenueId,
    Guid SymbolId,
    MarketDataStream Streams,
    OrderBookSide? OrderBookSide,
    int? OrderBookDepth = null,
    Guid? ExplicitTraderId = null)
{
    /// <summary>
    /// Assigned once at construction from a version 7 GUID, so ids sort roughly by creation time;
    /// the private init keeps callers and with-expressions from setting it.
    /// </summary>
    public Guid SubscriptionRequestId { get; private init; } = Guid.CreateVersion7();
    /// <summary>
    /// Creation time in UTC, fixed when the record is built.
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
