/*
 * Length limits for order log reasons (250) and details (100).
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Orders;

public static class OrderLogConsts
{
    public const int ReasonMaxLength = 250;
    public const int DetailsMaxLength = 100;
}
