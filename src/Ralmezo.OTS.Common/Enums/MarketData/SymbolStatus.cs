/*
 * Trading phases of a symbol. Empty is 0 and the default, and later members count up by one.
 */
namespace Ralmezo.OTS.Common.Enums.MarketData;

public enum SymbolStatus
{
    Empty,
    PreTrading,
    PendingTrading,
    Trading,
    PostTrading,
    EndOfDay,
    Halted,
    AuctionMatch,
    Break,
    Close,
    PreDelivering,
    Delivering,
    PreSettle,
    Settling
}
