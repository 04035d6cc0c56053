/*
 * Tests the rules under the boards and live functions by calling add-in types directly instead of
 * through cells. It checks argument checks in the watch functions, header-only spill tables,
 * ordering and filtering in the realtime cache, and how DataDispatcher routes hub events into that
 * cache. It also checks how OtsCellObservable recovers after an error. Recorder collects what an
 * observable pushes, and First and Shape read the first payload from it. FakeSocket exposes the
 * interface's events as public delegate fields, so a test invokes them and the dispatcher, which
 * subscribes through the interface, receives them as hub events.
 */
using ExcelDna.Integration;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Common;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.RTD;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UDFs;
using Ralmezo.OTS.Excel.Client.UI;
using Ralmezo.OTS.Excel.WebSocket.Interfaces;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>The rules the boards and live functions rest on.</summary>
public sealed class LiveDataRulesTests(ExcelFixture excel) : ExcelJobTest(excel)
{
    [Fact]
    public void WatchFunctionsRejectBadArgumentsBeforeSubscribing()
    {
        // Logs in first so the functions reach their argument checks. Each call is a plain method
        // call that returns its error text at once.
        LogIn();
        // LastPrice is not a book field. Depth BOOK_6 is refused, while the job tests use BOOK_2.
        Assert.Equal("#FIELD_NOT_FOR_BOOK", MarketDataFunctions.OTS_WATCH_BOOK("B3", "WDOF27", "LastPrice", "BOOK_1"));
        Assert.Equal("#INVALID_BOOK_DEPTH", MarketDataFunctions.OTS_WATCH_BOOK("B3", "WDOF27", "BestAskQty", "BOOK_6"));
        Assert.Equal("#FIELD_NOT_FOR_TRADE", MarketDataFunctions.OTS_WATCH_TRADE("B3", "WDOF27", "BestBidQty"));
        // A blank venue is reported as an input error before any lookup is made.
        Assert.Equal("#INPUT!", MarketDataFunctions.OTS_WATCH_TICKER(" ", "WDOF27", "LastPrice"));
        // A symbol the cache does not know gives #UNKNOWN_ID.
        Assert.Equal("#UNKNOWN_ID", MarketDataFunctions.OTS_WATCH_TICKER("B3", "NOPE", "LastPrice"));
        // For positions, an empty id gives #ID_MISSING and a bad field with a good id gives
        // #INVALID_FIELD. A non-GUID id with a good field gives #INVALID_ID.
        Assert.Equal("#ID_MISSING", PositionFunctions.OTS_POSITION_WATCH("", "Ticker"));
        Assert.Equal("#INVALID_FIELD", PositionFunctions.OTS_POSITION_WATCH(BoardJobTests.Alpha, "Unknown"));
        Assert.Equal("#INVALID_ID", PositionFunctions.OTS_POSITION_WATCH("not-an-id", "Ticker"));
        // Ticker is a position field, so the portfolio watch refuses it.
        Assert.Equal("#INVALID_FIELD", PortfolioFunctions.OTS_PORTFOLIO_WATCH(BoardJobTests.Alpha, "Ticker"));
    }

    [Fact]
    public void SpillTablesKeepTheirHeadersWhenEmpty()
    {
        // Logged out, so there is no data, yet each table still pushes a header row plus one
        // filler row. Orders have 13 columns, strategies 8 and positions 9.
        LogOut();
        Assert.Equal(new[] { 2, 13 }, Shape(new OrdersObservable()));
        Assert.Equal(new[] { 2, 8 }, Shape(new StrategiesObservable()));
        Assert.Equal(new[] { 2, 9 }, Shape(new PositionsObservable()));
        var portfolios = First(new PortfolioObservable());
        // The filler row is typed by column. The first column, AssignedPortfolios, holds an empty
        // string, and column 3, MaxNotionalLimit, holds 0.0.
        Assert.Equal(new object[] { "AssignedPortfolios", string.Empty, 0.0 }, new[] { portfolios[0, 0], portfolios[1, 0], portfolios[1, 3] });
    }

    [Fact]
    public void RealtimeCacheOrdersStatusesAndHidesTheHedgePortfolio()
    {
        // A new cache, not the container's, so no live data mixes in.
        var cache = new RealtimeApiService();
        var older = Status(Guid.NewGuid(), "Started");
        // The two DTOs are created 20 ms apart. Although newer is added first, the cache lists
        // older first.
        Thread.Sleep(20);
        var newer = Status(Guid.NewGuid(), "Paused");
        cache.UpdateStrategyStatus(newer);
        cache.UpdateStrategyStatus(older);
        Assert.Equal(new[] { older, newer }, cache.GetAllStrategyStatuses());

        // The portfolio with the hedge trader id is left out by default. The rest come back sorted
        // by name.
        cache.UpdatePortfolio(Portfolio(DefaultConsts.HedgeTraderId, "A HEDGE"));
        cache.UpdatePortfolio(Portfolio(Guid.NewGuid(), "ZETA"));
        cache.UpdatePortfolio(Portfolio(Guid.NewGuid(), "BETA"));
        Assert.Equal(["BETA", "ZETA"], cache.GetAllPortfolios().Select(p => p.PortfolioName));
        // With clean set to false the hedge portfolio is included, and the list is still sorted.
        Assert.Equal(["A HEDGE", "BETA", "ZETA"], cache.GetAllPortfolios(clean: false).Select(p => p.PortfolioName));
    }

    [Fact]
    public void DispatcherAppliesEachBatchToTheCache()
    {
        var socket = new FakeSocket();
        var cache = new RealtimeApiService();
        // The dispatcher subscribes to FakeSocket's events and writes into the local cache.
        // Disposing it at the end of the test releases it.
        using var dispatcher = new DataDispatcher(socket, cache, OtsContainer.GetRequiredService<CacheDataService>(), Diagnostics);

        // An empty strategy batch leaves StrategiesVersion at 0. One status in the next batch
        // moves it to 1.
        socket.OnStrategyBatchUpdated!(new StrategyBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, []));
        Assert.Equal(0, cache.StrategiesVersion);
        socket.OnStrategyBatchUpdated(new StrategyBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, [Status(Guid.NewGuid(), "Created")]));
        Assert.Equal(1, cache.StrategiesVersion);

        var hedgeId = Guid.NewGuid();
        // A market data batch with only a hedge exposure sets the cache's hedge and a snapshot
        // keyed by the hedge's instance id.
        socket.OnMarketDataBatchUpdated!(new MarketDataBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, [], [], [],
            new HedgeExposureDto { StrategyInstanceId = hedgeId, Ticker = "WDOF27", Status = "Paused" }));
        Assert.Equal("WDOF27", cache.GetHedge().Ticker);
        // The snapshot carries a name the DTO does not, together with the DTO's status.
        Assert.Equal(("Dollar Hedge", "Paused"), (cache.GetSnapshot(hedgeId).StrategyInstanceName, cache.GetSnapshot(hedgeId).Status));

        var panic = new PanicStateChangedDto(Guid.Empty, Guid.Empty, Guid.Empty, true, null, "drill", Guid.Empty, 3);
        socket.OnPanicStateChanged!(panic);
        // The cache keeps the very object passed in, not a copy.
        Assert.Same(panic, cache.GetLastPanic());

        // An order batch with nothing in it, its executions list absent, changes nothing.
        socket.OnOrderBatchUpdated!(new OrderBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, [], null!));
        Assert.Equal(0, cache.OrdersVersion);
        // The panic also logs a CRITICAL diagnostic that quotes its reason.
        Assert.Contains(Diagnostics.Entries, e => e.Level == "CRITICAL" && e.Message == "PANIC STATE ACTIVATED: drill");
    }

    [Fact]
    public void CellStreamSendsAGoodValueAgainAfterAnError()
    {
        // Three values in turn: a good one, one that throws, then a good one again.
        var values = new Queue<Func<object>>([() => 1.5, () => throw new InvalidOperationException("down"), () => 1.5]);
        Action? raise = null;
        var observer = new Recorder();
        // Subscribing pushes the first value at once. Each call to raise pulls the next value, so
        // two raises give three values in all.
        using (new OtsCellObservable(() => values.Dequeue()(), handler => raise = handler, _ => { }).Subscribe(observer))
        {
            raise!();
            raise();
        }
        // The exception becomes the text "#ERROR: " plus its message, sent through OnNext. The
        // stream keeps going and sends the next good value.
        Assert.Equal(new object[] { 1.5, "#ERROR: down", 1.5 }, observer.Values);
    }

    /// <summary>
    /// Only the instance id and status vary. The empty ids and nulls fill the remaining constructor
    /// arguments.
    /// </summary>
    private static StrategyInstanceStatusDto Status(Guid id, string status) =>
        new(Guid.Empty, Guid.Empty, Guid.Empty, id, "instance", status, 0, 0, null, null, null, null, null);

    /// <summary>
    /// Only the trader id and name vary between portfolios.
    /// </summary>
    private static RmsPortfolioTelemetryDto Portfolio(Guid id, string name) =>
        new(Guid.Empty, id, name, true, true, false, 0, 0, 0, 0, [], []);

    private static object[,] First(IExcelObservable observable)
    {
        var observer = new Recorder();
        // The first value pushed on subscribe is the table itself. The subscription is disposed
        // right after reading it.
        using (observable.Subscribe(observer)) return (object[,])observer.Values[0];
    }

    private static int[] Shape(IExcelObservable observable)
    {
        var payload = First(observable);
        return [payload.GetLength(0), payload.GetLength(1)];
    }

    /// <summary>
    /// Keeps errors in the same list as values, so a test sees everything in the order it arrived.
    /// </summary>
    private sealed class Recorder : IExcelObserver
    {
        public List<object> Values { get; } = new();
        public void OnNext(object value) => Values.Add(value);
        public void OnError(Exception exception) => Values.Add(exception);
        public void OnCompleted() { }
    }

    /// <summary>Raises the hub's events by hand.</summary>
    private sealed class FakeSocket : IWebSocketClient
    {
        /// <summary>
        /// Public fields so a test can invoke them directly. The explicit event implementations
        /// below add handlers to these fields and remove them.
        /// </summary>
        public Action<StrategyBatchDto>? OnStrategyBatchUpdated;
        public Action<MarketDataBatchDto>? OnMarketDataBatchUpdated;
        public Action<PanicStateChangedDto>? OnPanicStateChanged;
        public Action<OrderBatchDto>? OnOrderBatchUpdated;

        event Action<StrategyBatchDto>? IWebSocketClient.OnStrategyBatchUpdated { add => OnStrategyBatchUpdated += value; remove => OnStrategyBatchUpdated -= value; }
        event Action<MarketDataBatchDto>? IWebSocketClient.OnMarketDataBatchUpdated { add => OnMarketDataBatchUpdated += value; remove => OnMarketDataBatchUpdated -= value; }
        event Action<PanicStateChangedDto>? IWebSocketClient.OnPanicStateChanged { add => OnPanicStateChanged += value; remove => OnPanicStateChanged -= value; }
        event Action<OrderBatchDto>? IWebSocketClient.OnOrderBatchUpdated { add => OnOrderBatchUpdated += value; remove => OnOrderBatchUpdated -= value; }
        /// <summary>
        /// These events are never raised here.
        /// </summary>
        public event Action<RmsPortfolioBatchDto>? OnPortfolioBatchUpdated;
        public event Action<ConnectorHealthStatusBatchDto>? OnConnectorStatusBatchUpdated;
        public event Action<bool, string>? OnConnectionStatusChanged;
        public bool IsConnected => true;
        public Task ConnectAsync(string token) => Task.CompletedTask;
        public Task DisconnectAsync() => Task.CompletedTask;
        public Task RequestSync() => Task.CompletedTask;
    }
}
