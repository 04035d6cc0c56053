namespace Ralmezo.OTS.Common.Enums.MarketData;

/// <summary>
/// Represents a collection of types used for entries in an order book.
/// These entry types are used to categorize information within an order book
/// related to bids, offers, and trades.
/// </summary>
public enum EntryType
{
    /// <summary>
    /// Bid is 0, so an unset entry type reads as Bid.
    /// </summary>
    Bid,
    Offer,
    Trade
}
