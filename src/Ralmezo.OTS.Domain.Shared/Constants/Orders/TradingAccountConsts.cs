/*
 * Length limits for a trading account's name and for its encrypted API key, secret and passphrase,
 * each 100 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Orders;

public static class TradingAccountConsts
{
    public const int NameMaxLength = 100;
    public const int EncryptedApiKeyMaxLength = 100;
    public const int EncryptedSecretMaxLength = 100;
    public const int EncryptedPassphraseMaxLength = 100;
}
