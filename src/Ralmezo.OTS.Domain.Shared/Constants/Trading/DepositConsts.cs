/*
 * Length limits for deposit fields; the tag allows up to 1000 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Trading;

public static class DepositConsts
{
    public const int AddressMaxLength = 250;
    public const int TagMaxLength = 1000;
    public const int NetworkMaxLength = 50;
    public const int TransactionIdMaxLength = 250;
}
