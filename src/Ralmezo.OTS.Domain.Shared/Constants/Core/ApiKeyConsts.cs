/*
 * Length limits for an API key's name and for its stored key and secret hashes.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Core;

public static class ApiKeyConsts
{
    public const int NameMaxLength = 100;
    public const int KeyHashMaxLength = 100;
    public const int SecretHashMaxLength = 100;
}
