/*
 * Peg reference kinds; Empty is 0 and MidPricePeg is 1.
 */
namespace Ralmezo.OTS.Common.Enums.Orders;

public enum PegPriceType
{
    Empty,
    MidPricePeg
}
