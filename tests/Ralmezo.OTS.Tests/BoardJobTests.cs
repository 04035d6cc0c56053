/*
 * Drives the add-in as a user would, through the shared Excel session from ExcelJobTest. Each test
 * logs in, adds a fresh sheet, and then either presses a ribbon button that writes a board or
 * types a worksheet function into a cell. It then polls the shown cell text until the expected
 * value appears. Some tests change backend state through OrderHandler or StrategyService and wait
 * for the change to reach board rows and watch cells. LogIn returns early when AuthService already
 * reports a session, so tests after the first reuse it, and the last test logs out on purpose.
 */
using System.Reflection;
using ExcelDna.Integration;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.DMA;
using Ralmezo.OTS.Excel.Client.Services;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>The boards the ribbon builds and the live worksheet functions.</summary>
public sealed class BoardJobTests(ExcelFixture excel) : ExcelJobTest(excel)
{
    /// <summary>
    /// Portfolio id passed to the portfolio and position watch functions here and in
    /// LiveDataRulesTests. Its rows on the boards carry the ALPHA name.
    /// </summary>
    internal const string Alpha = "9f000000-0000-4000-8000-000000000001";
    /// <summary>
    /// Strategy instance id that the watch tests expect to be Started.
    /// BackendChangesReachTablesAndWatchCells pauses it and starts it again.
    /// </summary>
    internal const string HedgeInstance = "1e000000-0000-4000-8000-000000000001";

    [Fact]
    public void PortfolioBoardAndWatch()
    {
        LogIn();
        NewSheet("Portfolios");
        Run("press btnPortfolioDashboard");
        // Boards put a title in row 1 and headers in row 2, so the first data row is row 3. On
        // failure the message prints the 3-by-9 block, so the layout that was actually drawn can
        // be seen.
        Assert.True(WaitForCell("A3", t => t == "ALPHA, BETA"), Block("A1", 3, 9));
        Assert.Equal("PORTFOLIOS", Cell("A1"));
        // Block joins one row's cells with '|', so this checks the four header columns and their
        // order.
        Assert.Equal("AssignedPortfolios|CanTrade|IsActive|MaxNotionalLimit", Block("A2", 1, 4));

        // The field argument is the result of FIELD_PORTFOLIO_MAX_NOTIONAL(), not a typed name, so
        // this also checks that the field helper returns a name the watch accepts.
        Run($"K1 =OTS_PORTFOLIO_WATCH(\"{Alpha}\", FIELD_PORTFOLIO_MAX_NOTIONAL())");
        Run("L1 =OTS_PORTFOLIO_FIELDS()");
        Assert.True(WaitForCell("K1", t => t == "5000000"));
        // OTS_PORTFOLIO_FIELDS spills down one column, so a 3-row, 1-column block is joined by
        // newlines. Only the first three names are pinned.
        Assert.Equal("TraderId\nPortfolioId\nPortfolioName", Block("L1", 3, 1));
    }

    [Fact]
    public void PositionBoardAndWatchEveryField()
    {
        LogIn();
        NewSheet("Positions");
        Run("press btnPositionDashboard");
        Assert.True(WaitForCell("A3", t => t == "ALPHA"));
        // Eight rows by nine columns cover every position row. Contains checks each expected row
        // is present in whatever order the board sorts them.
        var board = Block("A3", 8, 9);
        Assert.Contains("ALPHA|BINANCE|BTCUSDT|Spot|Long|0|0.5|97000|98250", board);
        Assert.Contains("HEDGE DESK|B3|WDOF27|Spot|Long|0|-25|5405|5412.5", board);

        // Index i of expected is the value for fields[i], and cell K(i+1) watches that field. For
        // example, K10 watches LastPrice and should read 98250, matching the ALPHA board row.
        string[] expected = ["0b300000-0000-4000-8000-000000000002", "BINANCE", "BRL", "BTCUSDT", "Spot", "Long", "0", "0.5", "97000", "98250"];
        string[] fields = ["VenueId", "VenueName", "Currency", "Ticker", "Type", "Side", "Reserved", "Available", "AveragePrice", "LastPrice"];
        for (int i = 0; i < fields.Length; i++) Run($"K{i + 1} =OTS_POSITION_WATCH(\"{Alpha}\", \"{fields[i]}\")");
        // Waits only on K10, the last formula entered, then reads all ten cells in one block.
        Assert.True(WaitForCell("K10", t => t == "98250"));
        Assert.Equal(string.Join("\n", expected), Block("K1", 10, 1));
    }

    [Fact]
    public void StrategyBoardAndWatch()
    {
        LogIn();
        NewSheet("Strategies");
        Run("press btnStrategyDashboard");
        // The first column holds instance ids, which are GUIDs unknown in advance, so any
        // parseable GUID counts as data having arrived.
        Assert.True(WaitForCell("A3", t => Guid.TryParse(t, out _)));
        Assert.Equal("InstanceId|Name|Status", Block("A2", 1, 3));
        // Reads name and status for the first two strategy rows. Contains lets the desk sit in
        // either row.
        Assert.Contains("FX Pricing Desk|Started", Block("B3", 2, 2));

        Run($"K1 =OTS_STRATEGY_WATCH(\"{HedgeInstance}\", FIELD_STRATEGY_STATUS())");
        Assert.True(WaitForCell("K1", t => t == "Started"));
    }

    [Fact]
    public void ConnectorBoardAndWatch()
    {
        LogIn();
        NewSheet("Connectors");
        Run("press btnConnectorDashboard");
        Assert.True(WaitForCell("A4", t => t == "BINANCE"));
        // Connector rows read venue, connector name, a YES flag and the status, one row per
        // connector.
        Assert.Equal("B3|B3-CONNECTOR|YES|Connected", Block("A3", 1, 4));

        // The venue is typed in lower case while the board shows upper case, so the watch has to
        // find the connector without regard to case.
        Run("K1 =OTS_CONNECTOR_WATCH(\"binance\", FIELD_CONNECTOR_WALLET())");
        Assert.True(WaitForCell("K1", t => t == "Healthy"));
    }

    [Fact]
    public void OrdersBoardListsOrdersAsTheyChange()
    {
        LogIn();
        NewSheet("Orders");
        Run("press btnViewOrders");
        // M2 is the 13th header of the orders board. Seeing it means the header row exists before
        // an order is placed.
        Assert.True(WaitForCell("M2", t => t == "Text"));

        // Places the order through the handler itself and blocks on the task, because this test
        // method is synchronous.
        var result = OtsContainer.GetRequiredService<OrderHandler>()
            .PlaceOrderAsync("ALPHA", "BINANCE", "USDTBRL", "LIMIT", "BUY", 100m, 5.1m, null, null, "DAY", null, null).GetAwaiter().GetResult();
        // The handler's result text carries the new order id as its third space-separated word.
        var orderId = result.Split(' ')[2];
        // Scans the first 20 rows of the id column until the new order's row shows up.
        Assert.True(WaitUntil(() => Block("A3", 20, 1).Contains(orderId)), result);

        Run($"O1 =OTS_WATCH_ORDER(\"{orderId}\", FIELD_ORDER_STATUS())");
        Assert.True(WaitForCell("O1", t => t == "New"));
        // Cancelling moves the watched status from New to Cancelled, which shows the cell follows
        // status updates and is not read just once.
        OtsContainer.GetRequiredService<OrderHandler>().CancelOrderAsync(Guid.Parse(orderId), "BINANCE", "USDTBRL", "test").GetAwaiter().GetResult();
        Assert.True(WaitForCell("O1", t => t == "Cancelled"));
    }

    [Fact]
    public void HedgeWatchAndFields()
    {
        LogIn();
        NewSheet("Hedge");
        // The hedge watch takes only a field name, with no id.
        Run("A1 =OTS_HEDGE_WATCH(FIELD_TICKER())");
        Run("A2 =OTS_HEDGE_WATCH(FIELD_SPOT_PRICE())");
        Run("B1 =OTS_HEDGE_FIELDS()");
        Assert.True(WaitForCell("A1", t => t == "WDOF27"));
        // Takes the first spot value and then waits for a different one, so a single static value
        // cannot pass.
        var first = Cell("A2");
        Assert.True(double.TryParse(first, out _), first);
        Assert.True(WaitForCell("A2", t => t != first), "The spot price did not move.");
        // OTS_HEDGE_FIELDS spills its six field names down one column.
        Assert.Equal("Ticker\nForwardPoints\nLastTradePrice\nSpotPrice\nExposure\nStatus", Block("B1", 6, 1));
    }

    [Fact]
    public void MarketDataStreamsShareOneSubscription()
    {
        LogIn();
        NewSheet("Market");
        var marketData = OtsContainer.GetRequiredService<MarketDataService>();
        var cache = OtsContainer.GetRequiredService<CacheDataService>();
        // Builds the key MarketDataService uses for the ticker subscription: venue id, symbol id
        // and the stream kind, joined by '|'.
        var key = $"{cache.GetVenueId("BINANCE")}|{cache.GetSymbolId("BTCUSDT")}|Ticker";

        Run("A1 =OTS_WATCH_TICKER(\"BINANCE\",\"BTCUSDT\",\"LastPrice\")");
        // Until the first tick arrives, a new watch shows #WAITING.
        Assert.Equal("#WAITING", Cell("A1"));
        // Same venue and symbol as A1 with a different field, so it rides on the same ticker
        // subscription.
        Run("A2 =OTS_WATCH_TICKER(\"BINANCE\",\"BTCUSDT\",\"BestAskPrice\")");
        Run("A3 =OTS_WATCH_BOOK(\"B3\",\"WDOF27\",\"BestBidPrice\",\"BOOK_2\")");
        Run("A4 =OTS_WATCH_TRADE(\"BINANCE\",\"USDTBRL\",\"LastPrice\")");
        Assert.True(WaitForCell("A1", t => double.TryParse(t, out _)));
        Assert.True(WaitForCell("A3", t => double.TryParse(t, out _)));
        Assert.True(WaitForCell("A4", t => double.TryParse(t, out _)));
        var price = Cell("A1");
        Assert.True(WaitForCell("A1", t => t != price), "The last price did not move.");
        Assert.True(marketData.TryGetActiveSubscriptionId(key, out var subscription));

        // Clearing A1 leaves A2 watching the key, so the subscription must stay with the same id
        // rather than being rebuilt.
        Run("A1 ");
        Assert.True(marketData.TryGetActiveSubscriptionId(key, out var still));
        Assert.Equal(subscription, still);
        Run("A2 ");
        // Clearing A2 removes the last watcher of the key. Tear-down may lag behind the cell
        // change, so this polls until the subscription is gone.
        Assert.True(WaitUntil(() => !marketData.TryGetActiveSubscriptionId(key, out _)));

        Run("B1 =OTS_WATCH_TICKER(\"BINANCE\",\"BTCUSDT\",\"BestBidPriceX\")");
        // An unknown ticker field is refused at once with its own error, without waiting for data.
        Assert.Equal("#FIELD_NOT_FOR_TICKER", Cell("B1"));
    }

    [Fact]
    public async Task BackendChangesReachTablesAndWatchCells()
    {
        LogIn();
        NewSheet("Live");
        Run("press btnStrategyDashboard");
        // Moves the selection so the position board is written below the strategy board. Its data
        // rows then begin at A22.
        Run("goto A20");
        Run("press btnPositionDashboard");
        Run($"K1 =OTS_STRATEGY_WATCH(\"{HedgeInstance}\", FIELD_STRATEGY_STATUS())");
        Run($"K2 =OTS_POSITION_WATCH(\"{Alpha}\", \"Available\")");
        Run("K3 =OTS_CONNECTOR_WATCH(\"B3\", FIELD_CONNECTOR_LAST_HEARTBEAT())");
        Assert.True(WaitForCell("K1", t => t == "Started"));
        // A heartbeat time cannot be predicted, so any non-empty text that is not an error code
        // counts.
        Assert.True(WaitForCell("K3", t => t.Length > 0 && !t.StartsWith("#")));
        var heartbeat = Cell("K3");
        var available = Cell("K2");

        var strategies = OtsContainer.GetRequiredService<StrategyService>();
        // The pause and start requests each carry this contract metadata.
        var meta = new Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning.ContractMetadata("1.0", 1, DateTime.UtcNow);
        await strategies.PauseAsync(new(meta, Guid.Parse(HedgeInstance)));
        // The finally block restarts the instance even when an assertion fails, because other
        // tests here expect it to be Started.
        try
        {
            Assert.True(WaitForCell("K1", t => t == "Paused"));
            // Two rows of the strategy board must show the new status, not only the watch cell.
            Assert.True(WaitUntil(() => Block("A3", 2, 3).Contains("Paused")), Block("A3", 2, 3));
        }
        finally
        {
            await strategies.StartAsync(new(meta, Guid.Parse(HedgeInstance)));
        }

        // A market IOC buy of 0.25 on ALPHA's BTCUSDT position should change that position's
        // Available value.
        var fill = await OtsContainer.GetRequiredService<OrderHandler>()
            .PlaceOrderAsync("ALPHA", "BINANCE", "BTCUSDT", "MARKET", "BUY", 0.25m, null, null, null, "IOC", null, null);
        Assert.StartsWith("Success", fill);
        Assert.True(WaitForCell("K2", t => t != available), "The position did not follow the fill.");
        // Joins the first seven position columns, ending in Available, and takes the value from
        // K2. This ties the board row to the watch cell.
        Assert.True(WaitUntil(() => Block("A22", 8, 9).Contains($"ALPHA|BINANCE|BTCUSDT|Spot|Long|0|{Cell("K2")}")));
        // Allows 12 seconds for the heartbeat to change instead of the default 15.
        Assert.True(WaitForCell("K3", t => t != heartbeat, 12000), "The connector heartbeat did not move.");
    }

    [Fact]
    public void LoggedOutEveryFunctionAsksForAuthentication()
    {
        LogOut();
        NewSheet("LoggedOut");
        // Uses reflection to collect every public static method in the add-in assembly that has
        // ExcelFunction, starts with OTS_ and does not end with _FIELDS. Field-list functions are
        // left out.
        var functions = typeof(OrderHandler).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
            .Where(m => m.GetCustomAttribute<ExcelFunctionAttribute>() != null && m.Name.StartsWith("OTS_") && !m.Name.EndsWith("_FIELDS"))
            .Select(m => m.Name).ToList();
        // The count is pinned, so adding or removing a worksheet function makes this test fail
        // until it is updated.
        Assert.Equal(19, functions.Count);
        // Each function is entered with no arguments. While logged out, every one must answer
        // #AUTH_REQUIRED rather than an argument error.
        for (int i = 0; i < functions.Count; i++) Run($"A{i + 1} ={functions[i]}()");
        Assert.Equal(string.Join("\n", functions.Select(_ => "#AUTH_REQUIRED")), Block("A1", functions.Count, 1));
    }
}
