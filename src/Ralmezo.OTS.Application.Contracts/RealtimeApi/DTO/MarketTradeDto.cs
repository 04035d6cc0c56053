namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Single trade on one venue and symbol; price and quantity are plain decimals, never null.
/// </summary>
public record MarketTradeDto(
	System.Guid SubscriptionId,
	System.Guid UserId,
	System.Guid TraderId,
	System.Guid VenueId,
	System.Guid SymbolId,
	decimal Price,
	decimal Quantity
)
	: RealtimeApiDtoBase(
		SubscriptionId,
		UserId,
		TraderId
	);
