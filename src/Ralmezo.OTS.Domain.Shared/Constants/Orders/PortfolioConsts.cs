/*
 * Length limits for portfolio names (100) and descriptions (500).
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Orders;

public static class PortfolioConsts
{
    public const int NameMaxLength = 100;
    public const int DescriptionMaxLength = 500;
}
