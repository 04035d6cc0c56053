/*
 * Limits the venue-assigned trade identifier to 100 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.MarketData;

public static class TradeConsts
{
    public const int VenueTradeIdMaxLength = 100;
}
