/*
 * Length limits for a symbol's ticker, asset, quote asset and display text.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Venue;

public static class SymbolConsts
{
    public const int TickerMaxLength = 20;
    public const int AssetMaxLength = 10;
    public const int QuoteMaxLength = 10;
    public const int DisplaySymbolMaxLength = 100;
}
