/*
 * Limits a venue account info name to 100 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Venue;

public static class AccountInfoConsts
{
    public const int NameMaxLength = 100;
}
