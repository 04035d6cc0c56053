/*
 * Length limits for withdrawal fields; unlike deposits, the tag is held to 100 characters, and an
 * asset code is held to 10.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Trading;

public static class WithdrawalConsts
{
    public const int AssetMaxLength = 10;
    public const int AddressMaxLength = 250;
    public const int TagMaxLength = 100;
    public const int NetworkMaxLength = 50;
    public const int TransactionIdMaxLength = 250;
    public const int FailureReasonMaxLength = 500;
}
