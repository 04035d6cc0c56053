using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.UI;

namespace Ralmezo.OTS.Excel.Client.Services;

/// <summary>
/// Base service providing bearer token authentication and transient fault handling.
/// </summary>
public abstract class ServiceBase
{
    protected ServiceBase(HttpClient httpClient)
    {
        OtsHttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
    }

    protected HttpClient OtsHttpClient { get; private set; }

    protected static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNameCaseInsensitive = true,
        NumberHandling = JsonNumberHandling.AllowReadingFromString
    };

    /// <summary>
    /// Executes an HTTP call with token retrieval and exponential backoff retries.
    /// </summary>
    protected async Task<T> ExecuteAsync<T>(
        Func<HttpClient, Task<T>> action,
        bool requireAuth = true,
        int maxRetries = 3)
    {
        int retryCount = 0;

        // Services are resolved on every call rather than injected, so the container must be built
        // before the first request.
        AuthService auth = OtsContainer.GetRequiredService<AuthService>();
        DiagnosticManager diag = OtsContainer.GetRequiredService<DiagnosticManager>();

        while (true)
        {
            // Auth is re-applied on every attempt, so a retry can pick up a refreshed token.
            if (requireAuth)
            {
                // 1. Strict local state gate (instant, no network)
                if (!AuthService.IsAuthenticated)
                {
                    // Thrown before any network call and never retried.
                    throw new UnauthorizedAccessException(
                        "Session expired or user not authenticated. Please log in through the Ots Ribbon.");
                }

                // 2. Obtain a valid token
                string token = await auth.GetValidTokenAsync().ConfigureAwait(false);
                // The header sits on the shared client's defaults, which concurrent calls read, so
                // it is written only when the token has changed.
                if (OtsHttpClient.DefaultRequestHeaders.Authorization?.Parameter != token)
                    OtsHttpClient.DefaultRequestHeaders.Authorization =
                        new AuthenticationHeaderValue("Bearer", token);
            }

            try
            {
                return await action(OtsHttpClient).ConfigureAwait(false);
            }
            catch (HttpRequestException ex) when (retryCount < maxRetries && IsTransient(ex.StatusCode))
            {
                retryCount++;
                diag.Log("WARN", $"API Retry {retryCount}/{maxRetries}. Error: {ex.Message}");
                // The delay doubles from 100 ms: with the default of 3 retries the waits are 100,
                // 200 and 400 ms.
                await Task.Delay(100 * (int)Math.Pow(2, retryCount - 1)).ConfigureAwait(false);
            }
        }
    }

    private static bool IsTransient(HttpStatusCode? code)
    {
        // A missing status code means the request never got a response, such as a connection
        // failure, and is retried. The 408 case is listed explicitly because it falls below 500.
        return !code.HasValue ||
               code == HttpStatusCode.RequestTimeout ||
               code == HttpStatusCode.ServiceUnavailable ||
               code == HttpStatusCode.GatewayTimeout ||
               (int)code >= 500;
    }
}
