/*
 * Sends order place, modify and cancel requests as JSON POSTs to endpoints under the order base
 * path through ServiceBase.ExecuteAsync, each with the same arguments. A non-success response goes
 * through EnsureSuccessOrThrowAsync, which turns the backend's error body into an exception whose
 * message prefers the most specific text the backend sent. Placing returns the order id parsed
 * from the body; modify and cancel return true once the server accepted the request.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.UI;

namespace Ralmezo.OTS.Excel.Client.Services;

/// <summary>
/// Service for Order management (Submit, Modify, Cancel).
/// Follows the same architectural pattern as MarketDataService.
/// </summary>
internal sealed class OrderService : ServiceBase
{
    private const string OrderEndpointBase = "api/ops/order";
    private readonly DiagnosticManager _diag = OtsContainer.GetRequiredService<DiagnosticManager>();

    public OrderService(HttpClient httpClient) : base(httpClient) { }


    internal async Task<Guid> PlaceOrderAsync(PlaceDMAOrderRequest request, CancellationToken cancellationToken = default)
    {
        return await ExecuteAsync(async client =>
        {
            var endpoint = $"{OrderEndpointBase}/place-order";
            var response = await client.PostAsJsonAsync(endpoint, request, JsonOptions, cancellationToken).ConfigureAwait(false);

            // Throws on failure, so the id below is read only from a successful response.
            await EnsureSuccessOrThrowAsync(response).ConfigureAwait(false);

            // The success body is a bare JSON Guid.
            var orderId = await response.Content.ReadFromJsonAsync<Guid>(JsonOptions, cancellationToken).ConfigureAwait(false);
            _diag.Log("INFO", $"Order placed successfully. ID: {orderId}");

            return orderId;
        }, true, 3);
    }

    internal async Task<bool> ModifyOrderAsync(ModifyDMAOrderRequest request, CancellationToken cancellationToken = default)
    {
        return await ExecuteAsync(async client =>
        {
            var endpoint = $"{OrderEndpointBase}/modify-order";
            var response = await client.PostAsJsonAsync(endpoint, request, JsonOptions, cancellationToken).ConfigureAwait(false);

            await EnsureSuccessOrThrowAsync(response).ConfigureAwait(false);

            _diag.Log("INFO", $"Modify request sent for order {request.OrderId}.");
            // True only means the request was accepted; failures surface as exceptions, never as
            // false.
            return true;
        }, true, 3);
    }

    internal async Task<bool> CancelOrderAsync(CancelDMAOrderRequest request, CancellationToken cancellationToken = default)
    {
        return await ExecuteAsync(async client =>
        {
            var endpoint = $"{OrderEndpointBase}/cancel-order";
            var response = await client.PostAsJsonAsync(endpoint, request, JsonOptions, cancellationToken).ConfigureAwait(false);

            await EnsureSuccessOrThrowAsync(response).ConfigureAwait(false);

            _diag.Log("INFO", $"Cancel request sent for order {request.OrderId}.");
            return true;
        }, true, 3);
    }

    /// <summary>
    /// Reads the response body, attempts to parse the structured OpsExceptionResponse,
    /// and throws a detailed InvalidOperationException including the backend's human-readable message.
    /// </summary>
    private static async Task EnsureSuccessOrThrowAsync(HttpResponseMessage response)
    {
        if (response.IsSuccessStatusCode)
            return;

        // The body is read once as a string so it can be parsed and also quoted whole in the
        // fallback exception.
        var responseBody = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

        try
        {
            using var doc = JsonDocument.Parse(responseBody);
            // Only a body with an "error" property produces the structured exception; any other
            // JSON falls through to the HTTP exception.
            if (doc.RootElement.TryGetProperty("error", out var errorObj))
            {
                var dataMessage = string.Empty;
                if (errorObj.TryGetProperty("data", out var data) && data.ValueKind == JsonValueKind.Object)
                {
                    if (data.TryGetProperty("message", out var msgNode) && msgNode.ValueKind == JsonValueKind.String)
                        dataMessage = msgNode.GetString() ?? string.Empty;
                }

                var details = errorObj.TryGetProperty("details", out var d) && d.ValueKind == JsonValueKind.String
                    ? d.GetString() ?? string.Empty
                    : string.Empty;

                var message = errorObj.TryGetProperty("message", out var m) && m.ValueKind == JsonValueKind.String
                    ? m.GetString() ?? string.Empty
                    : string.Empty;

                // A missing or non-string code becomes UNKNOWN_CODE.
                var code = errorObj.TryGetProperty("code", out var c) && c.ValueKind == JsonValueKind.String
                    ? c.GetString() ?? "UNKNOWN_CODE"
                    : "UNKNOWN_CODE";

                // Preference order is data.message, then details, then message; with data.message
                // blank and details "x", the result is "[code] x".
                var friendlyMessage = !string.IsNullOrWhiteSpace(dataMessage)
                    ? dataMessage
                    : (!string.IsNullOrWhiteSpace(details) ? details : message);

                // InvalidOperationException is not a JsonException, so it passes the catch below
                // and reaches the caller.
                throw new InvalidOperationException($"[{code}] {friendlyMessage}");
            }
        }
        catch (JsonException)
        {
            // Body format unexpected, fallback to classic HTTP exception below
        }

        // Reached when the body is not valid JSON or has no "error" property; the message carries
        // the numeric status, reason phrase and raw body.
        throw new HttpRequestException($"HTTP {(int)response.StatusCode} ({response.ReasonPhrase}): {responseBody}");
    }
}
