/*
 * Obtains and renews bearer tokens for the client, keeping them in static fields that every
 * instance shares. LoginAsync posts a password-grant form to the host's token endpoint. On success
 * it stores the access token, the refresh token and an expiry time, sets the Authorization header
 * on the shared HttpClient and records the user name. GetValidTokenAsync returns the stored access
 * token, calling RefreshTokenAsync first when the token is missing or close to expiry. Login
 * failures come back as a (false, message) tuple, while renewal failures surface as exceptions.
 * Logout clears all of this state.
 */
using Ralmezo.OTS.Excel.Client.Configuration;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.UI;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace Ralmezo.OTS.Excel.Client.Services;

public sealed class AuthService : ServiceBase
{
    /// <summary>
    /// The token fields are static, so they are process-wide and survive any single AuthService
    /// instance.
    /// </summary>
    private static string? _accessToken;
    private static string? _refreshToken;
    /// <summary>
    /// MinValue makes the expiry check in GetValidTokenAsync treat a never-logged-in state as
    /// expired.
    /// </summary>
    private static DateTime _tokenExpiration = DateTime.MinValue;
    internal static readonly string NotLoggedUser = "Not Logged In";
    public static string LoggedUser { get; private set; } = NotLoggedUser;

    private readonly DiagnosticManager _diag;

    public AuthService(HttpClient httpClient) : base(httpClient) {
        _diag = OtsContainer.GetRequiredService<DiagnosticManager>();
    }

    /// <summary>
    /// Both checks are needed: a user name alone does not mean a token is held, and a failed login
    /// resets the name without clearing tokens from an earlier session.
    /// </summary>
    public static bool IsAuthenticated => LoggedUser != NotLoggedUser && !string.IsNullOrEmpty(_accessToken);

    public async Task<(bool Success, string Message)> LoginAsync(string username, string password) {
        try {
            var requestContent = new FormUrlEncodedContent(new Dictionary<string, string> {
                { "client_id", "OTS_Excel_AddIn" },
                { "grant_type", "password" },
                { "username", username },
                { "password", password },
                { "scope", "openid profile OTS" }
            });

            var baseUrl = OtsConfiguration.Current.HostUrl.TrimEnd('/');
            var url = baseUrl + "/connect/token";
            _diag.Log("DEBUG", $"Sending authentication request to: {url}");

            var response = await OtsHttpClient.PostAsync(url, requestContent).ConfigureAwait(false);

            // Captura do corpo imediatamente para prevenir falhas, mesmo na deserialização
            var responseBody = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            if (response.IsSuccessStatusCode) {
                var result = await response.Content.ReadFromJsonAsync<LoginResult>();
                if (result?.AccessToken != null) {
                    _accessToken = result.AccessToken;
                    _refreshToken = result.RefreshToken;
                    // Ten seconds are shaved off the lifetime the server reports, so expires_in
                    // 3600 gives an expiry 3590 seconds from now.
                    _tokenExpiration = DateTime.UtcNow.AddSeconds(result.ExpiresIn - 10);

                    OtsHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
                    LoggedUser = username;

                    _diag.Log("INFO", $"User {username} successfully authenticated.");
                    return (true, string.Empty);
                }
                return (false, "Authentication successful, but the server returned an empty token.");
            }

            // Any non-success status marks the user as logged out before the error message is
            // built.
            LoggedUser = NotLoggedUser;

            // Only 400, 401 and 500 get specific texts; any other code is reported by its number.
            string errorMsg = response.StatusCode switch {
                HttpStatusCode.BadRequest => "Invalid credentials (400).",
                HttpStatusCode.Unauthorized => "Unauthorized access (401).",
                HttpStatusCode.InternalServerError => "Internal server error (500).",
                _ => $"Auth failed. Code: {(int)response.StatusCode}"
            };

            var logMsg = $"Login failed for user '{username}'. " +
                         $"Target URL: [{requestContent.Headers.ContentType?.MediaType}] {url} | " +
                         $"Status: {(int)response.StatusCode} ({response.ReasonPhrase}) | " +
                         $"Response Body: {(string.IsNullOrWhiteSpace(responseBody) ? "<empty>" : responseBody)}";

            _diag.Log("WARN", logMsg);

            return (false, errorMsg);
        }
        catch (HttpRequestException e) {
            LoggedUser = NotLoggedUser;
            _diag.Log("ERROR", "Network connectivity failure during LoginAsync.", e);
            return (false, "Network error. Server unreachable.");
        }
        catch (Exception ex) {
            LoggedUser = NotLoggedUser;
            _diag.Log("ERROR", "Critical failure during LoginAsync.", ex);
            return (false, "An unexpected critical error occurred during the login process.");
        }
    }

    public async ValueTask<string?> GetValidTokenAsync() {
        // Renewal starts five minutes before the stored expiry. With expires_in 3600, the refresh
        // triggers from about 3290 seconds after login. If expires_in is 310 or less, every call
        // refreshes.
        if (string.IsNullOrEmpty(_accessToken) || DateTime.UtcNow >= _tokenExpiration.AddMinutes(-5)) {
            await RefreshTokenAsync().ConfigureAwait(false);
        }

        return _accessToken;
    }
    private record LoginResult(
        [property: JsonPropertyName("access_token")] string AccessToken,
        [property: JsonPropertyName("refresh_token")] string? RefreshToken,
        [property: JsonPropertyName("expires_in")] int ExpiresIn);

    private async Task RefreshTokenAsync() {
        // With no refresh token this throws instead of returning null, so callers of
        // GetValidTokenAsync must handle UnauthorizedAccessException.
        if (string.IsNullOrEmpty(_refreshToken)) {
            throw new UnauthorizedAccessException("No refresh token available. User must login manually.");
        }

        try {
            var payload = new { RefreshToken = _refreshToken };
            var response = await OtsHttpClient.PostAsJsonAsync("api/account/refresh", payload).ConfigureAwait(false);

            if (response.IsSuccessStatusCode) {
                var result = await response.Content.ReadFromJsonAsync<LoginResult>();
                if (result?.AccessToken != null) {
                    _accessToken = result.AccessToken;
                    // The refresh token is replaced by whatever the server returns. If the server
                    // omits it, the next renewal throws at the check above.
                    _refreshToken = result.RefreshToken;
                    _tokenExpiration = DateTime.UtcNow.AddSeconds(result.ExpiresIn - 10);
                    _diag.Log("INFO", "Session token successfully renewed via background process.");
                    return;
                }
            }

            _diag.Log("ERROR", $"Token renewal failed. Status: {response.StatusCode}");
            throw new UnauthorizedAccessException("Session expired. Manual login required.");
        }
        catch (Exception e) {
            _diag.Log("ERROR", "Error during token refresh.", e);
            throw;
        }
    }

    public void Logout() {
        _accessToken = null;
        _refreshToken = null;
        _tokenExpiration = DateTime.MinValue;
        LoggedUser = NotLoggedUser;
        // Removing the default header stops later requests on the shared client from carrying the
        // old token.
        OtsHttpClient.DefaultRequestHeaders.Authorization = null;
        _diag.Log("INFO", "User logged out. Identity context cleared.");
    }
}
