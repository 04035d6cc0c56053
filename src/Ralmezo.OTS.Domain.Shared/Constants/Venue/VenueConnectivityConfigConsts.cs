/*
 * Length bounds for venue connectivity settings: the endpoint URLs and FIX server address are
 * limited to 500 characters, the FIX comp IDs to 100, the environment to 50 and the plugin version
 * to 20.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Venue;

public static class VenueConnectivityConfigConsts
{
    public const int EnvironmentMaxLength = 50;
    public const int ApiUrlMaxLength = 500;
    public const int WebSocketUrlMaxLength = 500;
    public const int WalletApiUrlMaxLength = 500;
    public const int PublicApiUrlMaxLength = 500;
    public const int FixServerAddressMaxLength = 500;
    public const int SenderCompIdMaxLength = 100;
    public const int TargetCompIdMaxLength = 100;
    /// <summary>
    /// Each credential has both a floor of 6 and a ceiling of 100 characters, so a key, secret or
    /// passphrase of 5 characters falls outside the allowed range.
    /// </summary>
    public const int ApiKeyMinLength = 6;
    public const int ApiKeyMaxLength = 100;
    public const int SecretKeyMinLength = 6;
    public const int SecretKeyMaxLength = 100;
    public const int PassphaseMinLength = 6;
    public const int PassphaseMaxLength = 100;
    public const int PluginVersionMaxLength = 20;
}
