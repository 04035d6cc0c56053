/*
 * Exercises the order path from text a trader types down to the HTTP layer. It places orders
 * through OrderHandler with unknown names and unparsable values, and reads rejected responses from
 * a stub HttpMessageHandler. It also checks sheet formulas that place or cancel only when their
 * trigger argument is true. Each test calls LogIn first. Placed orders are confirmed by polling
 * RealtimeApiService, because they reach it asynchronously.
 */
using System.Net;
using System.Net.Http;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.DMA;
using Ralmezo.OTS.Excel.Client.Services;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>The rules the order jobs rest on: text parsing, name resolution, rejections, triggers.</summary>
public sealed class OrderRulesTests(ExcelFixture excel) : ExcelJobTest(excel)
{
    /// <summary>
    /// Resolved from the container on every access rather than held in a field.
    /// </summary>
    private static OrderHandler Handler => OtsContainer.GetRequiredService<OrderHandler>();

    /// <summary>
    /// Every argument has a valid default, so each call changes only the field under test; quantity
    /// 10 and price 5 are fixed and the other optional slots stay null.
    /// </summary>
    private static Task<string> Place(string portfolio = "ALPHA", string venue = "BINANCE", string ticker = "USDTBRL",
        string type = "LIMIT", string side = "BUY", string tif = "DAY", string? peg = null) =>
        Handler.PlaceOrderAsync(portfolio, venue, ticker, type, side, 10m, 5m, null, peg, tif, null, null);

    [Fact]
    public async Task HandlerResolvesNamesAndParsesTraderText()
    {
        LogIn();
        // Each unresolvable field yields its own message, quoting the input exactly as it was
        // passed.
        Assert.Equal("Unknown portfolio: 'HEDGE DESK'.", await Place(portfolio: "HEDGE DESK"));
        Assert.Equal("Unknown venue: 'NYSE'.", await Place(venue: "NYSE"));
        Assert.Equal("Unknown ticker: 'PETR4'.", await Place(ticker: "PETR4"));
        Assert.Equal("Unknown order type: 'LIMITED'.", await Place(type: "LIMITED"));
        // The word "empty" is not read as a blank value; it is echoed back like any other unknown
        // type.
        Assert.Equal("Unknown order type: 'empty'.", await Place(type: "empty"));
        Assert.Equal("Unknown order side: '1'.", await Place(side: "1"));
        Assert.Equal("Unknown time in force: 'GTX'.", await Place(tif: "GTX"));
        Assert.Equal("Unknown peg price type: 'LAST'.", await Place(peg: "LAST"));
        // Modifying an id that was never placed returns a message starting with "Order " rather
        // than throwing.
        Assert.StartsWith("Order ", await Handler.ModifyOrderAsync(Guid.NewGuid(), "BINANCE", "USDTBRL", 1m, 1m, "none"));

        // Padded, lower-case and underscore or hyphen spellings are all accepted here, and the
        // call still succeeds.
        var placed = await Place(portfolio: " beta ", venue: "binance", type: "stop_limit", side: "sell", tif: "gtc", peg: "Mid-Price-Peg");
        Assert.StartsWith("Success", placed);
        // The third space-separated word of the success text is parsed as the new order's id.
        var id = Guid.Parse(placed.Split(' ')[2]);
        Assert.True(WaitUntil(() => OtsContainer.GetRequiredService<RealtimeApiService>().GetOrder(id) != null));
        var order = OtsContainer.GetRequiredService<RealtimeApiService>().GetOrder(id);
        // Type and side are stored as enum member names, so "stop_limit" and "sell" come back as
        // StopLimit and Sell.
        Assert.Equal((nameof(OrderType.StopLimit), nameof(OrderSide.Sell)), (order.OrderType, order.OrderSide));
    }

    /// <summary>
    /// Error precedence: data.message is preferred over details, and details over message. A
    /// missing code becomes UNKNOWN_CODE, and a non-JSON body gives "HTTP status (reason): raw
    /// text".
    /// </summary>
    [Theory]
    [InlineData("{\"error\":{\"code\":\"C1\",\"message\":\"m\",\"details\":\"d\",\"data\":{\"message\":\"dm\"}}}", "[C1] dm")]
    [InlineData("{\"error\":{\"code\":\"C1\",\"message\":\"m\",\"details\":\"d\"}}", "[C1] d")]
    [InlineData("{\"error\":{\"message\":\"m\"}}", "[UNKNOWN_CODE] m")]
    [InlineData("upstream exploded", "HTTP 409 (Conflict): upstream exploded")]
    public async Task RejectionsReadTheErrorBody(string body, string message)
    {
        LogIn();
        // The base address is never contacted, because Reply answers every request in memory.
        var service = new OrderService(new HttpClient(new Reply(body)) { BaseAddress = new Uri("http://127.0.0.1:9/") });
        var request = new PlaceDMAOrderRequest(1, Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), "X", OrderType.Limit, OrderSide.Buy, 1m);
        // Any exception type passes; only its message is compared.
        var error = await Assert.ThrowsAnyAsync<Exception>(() => service.PlaceOrderAsync(request));
        Assert.Equal(message, error.Message);
    }

    [Fact]
    public void DmaTriggersFireOnlyOnTrue()
    {
        LogIn();
        NewSheet("Triggers");
        var orders = OtsContainer.GetRequiredService<RealtimeApiService>();
        int before = orders.GetAllOrders().Count;

        Run("A1 1");
        // The trigger cell A1 holds 1, not TRUE, so nothing is sent and the cell shows
        // #WAITING_TRIGGER.
        Run("B1 =OTS_DMA_NEW_ORDER(A1, \"ALPHA\", \"BINANCE\", \"USDTBRL\", \"LIMIT\", \"BUY\", 1, 5, , , \"DAY\", , , C1)");
        Assert.Equal("#WAITING_TRIGGER", Cell("B1"));
        // With a true trigger, the id is checked before anything is sent, and "not-a-guid" gives
        // #INVALID_GUID.
        Run("B2 =OTS_DMA_CANCEL_ORDER(TRUE, \"not-a-guid\", \"BINANCE\", \"USDTBRL\", TRUE, \"x\", C2)");
        Assert.Equal("#INVALID_GUID", Cell("B2"));

        // A literal TRUE fires once. The cell's formula is then rewritten to begin with FALSE, so
        // recalculation cannot place the order again.
        Run("B3 =OTS_DMA_NEW_ORDER(TRUE, \"ALPHA\", \"BINANCE\", \"USDTBRL\", \"LIMIT\", \"BUY\", 1, 5, , , \"DAY\", , )");
        Assert.True(WaitUntil(() => Excel.Host.Session.Invoke(() => Excel.Host.Session.Application.ActiveSheet.At(3, 2).Formula!).StartsWith("=OTS_DMA_NEW_ORDER(FALSE")));
        Assert.True(WaitUntil(() => orders.GetAllOrders().Count == before + 1));
        // After a one-second pause the count is taken again, to show that no second order followed
        // the rewrite.
        Thread.Sleep(1000);
        Assert.Equal(before + 1, orders.GetAllOrders().Count);
        Assert.Equal("#WAITING_TRIGGER", Cell("B3"));
    }

    /// <summary>
    /// A body starting with "{" is answered as 400 Bad Request and anything else as 409 Conflict,
    /// which is where the last theory row's "HTTP 409 (Conflict)" comes from.
    /// </summary>
    private sealed class Reply(string body) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Task.FromResult(new HttpResponseMessage(body.StartsWith("{") ? HttpStatusCode.BadRequest : HttpStatusCode.Conflict)
            {
                Content = new StringContent(body),
                ReasonPhrase = body.StartsWith("{") ? "Bad Request" : "Conflict"
            });
    }
}
