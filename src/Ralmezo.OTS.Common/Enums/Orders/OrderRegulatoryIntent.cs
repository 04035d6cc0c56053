namespace Ralmezo.OTS.Common.Enums.Orders;

/// <summary>
/// The enum is backed by byte with explicit values 0 to 5. An unset intent reads as NotApplicable.
/// </summary>
public enum OrderRegulatoryIntent : byte
{
    NotApplicable = 0,      // Standard for non-equity or non-hedge orders
    StandardBuy = 1,        // Net new long exposure
    BuyToCover = 2,         // Closing an existing short position
    StandardSell = 3,       // Closing an existing long position
    SellShort = 4,          // Net new short exposure (Strict Reg SHO)
    SellShortExempt = 5     // Market maker or executed sequence short (Exempt flag)
}
