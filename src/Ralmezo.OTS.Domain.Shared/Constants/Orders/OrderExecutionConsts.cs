/*
 * Limits the venue-assigned execution identifier to 100 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Orders;

public static class OrderExecutionConsts
{
    public const int VenueExecutionIdMaxLength = 100;
}
