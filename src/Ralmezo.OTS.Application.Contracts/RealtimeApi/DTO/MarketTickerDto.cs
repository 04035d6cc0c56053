/*
 * Ticker update for one symbol on a single venue; subscription, user and trader ids are forwarded
 * to the shared base record.
 */
namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Every price and quantity is nullable, so any of them may be null.
/// </summary>
public record MarketTickerDto(
	System.Guid SubscriptionId,
	System.Guid UserId,
	System.Guid TraderId,
	System.Guid VenueId,
	System.Guid SymbolId,
	decimal? LastPrice,
	decimal? LastQuantity,
	decimal? BestBidPrice,
	decimal? BestBidQuantity,
	decimal? BestAskPrice,
	decimal? BestAskQuantity
)
	: RealtimeApiDtoBase(
		SubscriptionId,
		UserId,
		TraderId
	);
