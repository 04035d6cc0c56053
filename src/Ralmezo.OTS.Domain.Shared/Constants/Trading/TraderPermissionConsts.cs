/*
 * Limits the stored allowed-order-types text to 500 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Trading;

public static class TraderPermissionConsts
{
    public const int AllowedOrderTypesMaxLength = 500;
}
