/*
 * Checks the text inputs from sheets and forms and turns them into DMA place, modify and cancel
 * requests for OrderService. Names are resolved to ids through CacheDataService, and order type,
 * side, time in force and peg go through tolerant enum parsing. Modify and cancel read the live
 * order from RealtimeApiService to copy its identifiers. Each public method checks its inputs in a
 * fixed order and returns the first failure as text, so nothing is sent on bad input. SendAsync
 * wraps every backend call, logs any exception to DiagnosticManager and returns its message
 * instead of throwing.
 */
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;

namespace Ralmezo.OTS.Excel.Client.DMA;

/// <summary>
/// Turns what a sheet or a form gives (portfolio, venue and ticker names, "LIMIT", "BUY", "DAY")
/// into order requests for OrderService. Every method answers with text: "Success..." when the
/// backend accepted the request, otherwise the reason it was not sent or was rejected.
/// </summary>
public sealed class OrderHandler
{
    /// <summary>Time in force as traders abbreviate it; full enum names are accepted too.</summary>
    private static readonly Dictionary<string, TimeInForce> TimeInForceCodes = new(StringComparer.OrdinalIgnoreCase)
    {
        ["DAY"] = TimeInForce.Day,
        ["GTC"] = TimeInForce.GoodTillCancelled,
        ["IOC"] = TimeInForce.ImmediateOrCancel,
        ["FOK"] = TimeInForce.FillOrKill,
        ["GTD"] = TimeInForce.GoodTillDate
    };

    /// <summary>
    /// The services are taken from the container when the handler is constructed, so OtsContainer
    /// must already be initialized before the first OrderHandler is resolved.
    /// </summary>
    private readonly CacheDataService _cache = OtsContainer.GetRequiredService<CacheDataService>();
    private readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();
    private readonly OrderService _orders = OtsContainer.GetRequiredService<OrderService>();
    private readonly DiagnosticManager _diag = OtsContainer.GetRequiredService<DiagnosticManager>();

    public async Task<string> PlaceOrderAsync(string portfolio, string venue, string ticker, string type, string side, decimal qty,
        decimal? price, decimal? stopPrice, string? pegPriceType, string timeInForce, DateTime? expirationDate, int? account)
    {
        // A null portfolio name is looked up as an empty string, and a Guid.Empty result is
        // treated as an unknown portfolio.
        var portfolioId = _cache.GetPortfolioId(portfolio?.Trim() ?? string.Empty);
        if (portfolioId == Guid.Empty) return $"Unknown portfolio: '{portfolio}'.";
        if (!TryResolve(venue, ticker, out var venueId, out var symbolId, out var reason)) return reason;
        if (!TryParse(type, out OrderType orderType)) return $"Unknown order type: '{type}'.";
        if (!TryParse(side, out OrderSide orderSide)) return $"Unknown order side: '{side}'.";
        // Time in force is parsed last. The short trader codes are tried before the enum names.
        if (!TryParseTimeInForce(timeInForce, out var tif)) return $"Unknown time in force: '{timeInForce}'.";

        PegPriceType? peg = null;
        // A blank peg means no peg. Non-blank text that does not parse rejects the whole order
        // rather than being ignored.
        if (!string.IsNullOrWhiteSpace(pegPriceType))
        {
            if (!TryParse(pegPriceType!, out PegPriceType parsedPeg)) return $"Unknown peg price type: '{pegPriceType}'.";
            peg = parsedPeg;
        }

        // Each request gets a fresh correlation id. The trimmed ticker goes along with the
        // resolved symbol id.
        var request = new PlaceDMAOrderRequest(CorrelationHelper.GetNew(), portfolioId, venueId, symbolId, ticker.Trim(),
            orderType, orderSide, qty, price, stopPrice, peg, tif, expirationDate, account);

        // The success text embeds the value that OrderService returns for the placed order. Any
        // exception from the call becomes the returned text.
        return await SendAsync("Place", async () => $"Success: order {await _orders.PlaceOrderAsync(request).ConfigureAwait(false)} sent.")
            .ConfigureAwait(false);
    }

    public async Task<string> ModifyOrderAsync(Guid orderId, string venue, string ticker, decimal newQty, decimal? newPrice, string reason)
    {
        // Modify needs the order in the live cache, because its portfolio, currency, client order
        // id and venue order id are copied from it. Missing ids are sent as empty strings.
        var order = _realtimeApi.GetOrder(orderId);
        if (order is null) return $"Order {orderId} is not in the live order cache.";
        if (!TryResolve(venue, ticker, out var venueId, out var symbolId, out var failure)) return failure;
        // The cached order keeps its type and side as text, so both are parsed again with the same
        // rules used for placing.
        if (!TryParse(order.OrderType, out OrderType orderType) || !TryParse(order.OrderSide, out OrderSide orderSide))
        {
            return $"Order {orderId} carries an unknown type or side ({order.OrderType}/{order.OrderSide}).";
        }

        var request = new ModifyDMAOrderRequest(CorrelationHelper.GetNew(), order.PortfolioId, venueId, orderId, symbolId,
            orderType, orderSide, ticker.Trim(), order.Currency, order.ClientOrderId ?? string.Empty, order.VenueOrderId ?? string.Empty,
            newQty, newPrice, Reason: reason);

        return await SendAsync("Modify", async () =>
        {
            await _orders.ModifyOrderAsync(request).ConfigureAwait(false);
            return $"Success: modify sent for order {orderId}.";
        }).ConfigureAwait(false);
    }

    /// <summary>
    /// Resolves names before delegating to the id overload. On failure it returns the reason as a
    /// completed task without calling any service.
    /// </summary>
    public Task<string> CancelOrderAsync(Guid orderId, string venue, string ticker, string reason) =>
        TryResolve(venue, ticker, out var venueId, out var symbolId, out var failure)
            ? CancelOrderAsync(orderId, venueId, symbolId, reason)
            : Task.FromResult(failure);

    public async Task<string> CancelOrderAsync(Guid orderId, Guid venueId, Guid symbolId, string reason)
    {
        // Unlike modify, cancel does not require the order in the live cache. When it is absent,
        // the client and venue order ids are sent empty.
        var order = _realtimeApi.GetOrder(orderId);
        var request = new CancelDMAOrderRequest(CorrelationHelper.GetNew(), venueId, orderId, symbolId,
            order?.ClientOrderId ?? string.Empty, order?.VenueOrderId ?? string.Empty, reason);

        return await SendAsync("Cancel", async () =>
        {
            await _orders.CancelOrderAsync(request).ConfigureAwait(false);
            return $"Success: cancel sent for order {orderId}.";
        }).ConfigureAwait(false);
    }

    private bool TryResolve(string venue, string ticker, out Guid venueId, out Guid symbolId, out string reason)
    {
        // Both names are always looked up, but an unknown venue is reported first. For example, if
        // both the venue and the ticker are unknown, the answer is "Unknown venue: '...'".
        venueId = _cache.GetVenueId(venue?.Trim() ?? string.Empty);
        symbolId = _cache.GetSymbolId(ticker?.Trim() ?? string.Empty);
        reason = venueId == Guid.Empty ? $"Unknown venue: '{venue}'." : symbolId == Guid.Empty ? $"Unknown ticker: '{ticker}'." : string.Empty;
        return reason.Length == 0;
    }

    /// <summary>Enum names ignoring case, spaces, '_' and '-': "stop_limit" is StopLimit. The unset member is refused.</summary>
    private static bool TryParse<TEnum>(string text, out TEnum value) where TEnum : struct, Enum
    {
        // Separators are stripped before parsing, so "stop_limit" becomes "stoplimit" and parses,
        // ignoring case, to StopLimit. Enum.TryParse would also accept digits such as "2", so
        // numeric text is refused. A member with value 0 is refused as unset.
        var name = (text ?? string.Empty).Replace("_", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty);
        return Enum.TryParse(name, true, out value) && !int.TryParse(name, out _) && Convert.ToInt32(value) != 0;
    }

    /// <summary>
    /// For example, "gtc" maps through the dictionary to GoodTillCancelled. "Good Till Cancelled"
    /// misses the dictionary and falls through to TryParse, where spaces are removed and it matches
    /// the enum name.
    /// </summary>
    private static bool TryParseTimeInForce(string text, out TimeInForce value) =>
        TimeInForceCodes.TryGetValue(text?.Trim() ?? string.Empty, out value) || TryParse(text!, out value);

    /// <summary>
    /// Every exception is caught and logged with the action name. Its message is returned, and
    /// because that message does not start with "Success" the forms show it as a failure.
    /// </summary>
    private async Task<string> SendAsync(string action, Func<Task<string>> send)
    {
        try
        {
            return await send().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"{action} order request failed: {ex.Message}", ex);
            return ex.Message;
        }
    }
}
