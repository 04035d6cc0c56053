/*
 * Order-book update for one symbol across several venues, with bids and asks as arrays; the three
 * ids are forwarded to the shared base record.
 */
namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record MarketOrderBookDto(
	System.Guid SubscriptionId,
	System.Guid UserId,
	System.Guid TraderId,
	System.Guid[] VenueIds,
	System.Guid SymbolId,
	BookEntry[] Bids,
	BookEntry[] Asks
)
	: RealtimeApiDtoBase(
		SubscriptionId,
		UserId,
		TraderId
	);
