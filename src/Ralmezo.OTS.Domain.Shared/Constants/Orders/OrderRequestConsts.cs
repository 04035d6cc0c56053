/*
 * Limits an order request's validation error text to 1000 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Orders;

public static class OrderRequestConsts
{
    public const int ValidationErrorMaxLength = 1000;
}
