/*
 * Fee defaults: tier level 1, maker and taker rates of 0.001 (0.1%), and a withdrawal fee of
 * 0.001.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Trading;

public static class FeeInfoConsts
{
    public const int WithdrawalFeeAssetMaxLength = 10;
    public const int DefaultTierLevel = 1;
    public const decimal DefaultMakerFeeRate = 0.001m;
    public const decimal DefaultTakerFeeRate = 0.001m;
    public const decimal DefaultWithdrawalFee = 0.001m;
}
