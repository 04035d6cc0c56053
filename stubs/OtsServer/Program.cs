// Stand-in for the OTS backend (the real host commands trading venues and is not available here):
// the HTTP routes and SignalR hub messages the Excel add-in uses, served from in-memory state on
// 127.0.0.1, one port per environment of the add-in's settings. Usage: OtsServer [mockedPort sandboxPort productionPort]
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;
using Ralmezo.OTS.Application.Contracts;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Common.Exceptions.Orders;
using Ralmezo.OTS.Common.Exceptions.Trading;
using Ralmezo.OTS.Stubs.OtsServer;
using Volo.Abp;

// The contracts' module chain loads first, as the real OTS host does.
using (var abp = await AbpApplicationFactory.CreateAsync<OTSApplicationContractsModule>())
{
    await abp.InitializeAsync();
    Console.WriteLine($"ABP modules loaded: {string.Join(", ", abp.Modules.Select(m => m.Type.Name))}");
    await abp.ShutdownAsync();
}

int[] ports = args.Length == 3 ? args.Select(int.Parse).ToArray() : [5101, 5102, 5103];
var seedPath = Path.Combine(AppContext.BaseDirectory, "seed.json");
var state = new OtsState(JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), OtsState.Json)!);

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.UseUrls(ports.Select(p => $"http://127.0.0.1:{p}").ToArray());
builder.Services.AddSignalR();
builder.Services.AddSingleton(state);
builder.Services.AddHostedService<PriceGenerator>();
var app = builder.Build();

// Every request is logged with the port it came in on, so an environment switch shows.
app.Use(async (context, next) =>
{
    Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} :{context.Connection.LocalPort} {context.Request.Method} {context.Request.Path}");
    await next();
});

// Everything under /api and the hub needs a token from connect/token, except the heartbeat.
app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value ?? string.Empty;
    bool open = path.StartsWith("/connect/") || path == "/api/account/refresh" || path == "/api/ops/strategy/heartbeat";
    if (!open && state.UserOf(context) is null)
    {
        // This sends a bare 401 with no WWW-Authenticate header, unlike ASP.NET Core's bearer
        // authentication, which adds one.
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return;
    }
    await next();
});

object IssueToken(SeedUser user)
{
    var access = Guid.NewGuid().ToString("N");
    var refresh = Guid.NewGuid().ToString("N");
    lock (state)
    {
        state.Tokens[access] = user;
        state.Tokens["refresh:" + refresh] = user;
    }
    // expires_in says an hour, but no issue time is stored, so a token stays valid for the life of
    // the process. An OAuth 2.0 token server stops accepting a token once it expires.
    return new { access_token = access, refresh_token = refresh, expires_in = 3600, token_type = "Bearer" };
}

app.MapPost("/connect/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    // Any grant_type other than password, refresh_token included, gets invalid_grant here. An
    // OAuth 2.0 token endpoint answers unsupported_grant_type instead.
    var user = state.Seed.Users.FirstOrDefault(u => form["grant_type"] == "password" && u.UserName == form["username"] && u.Password == form["password"]);
    return user is null
        ? Results.BadRequest(new { error = "invalid_grant", error_description = "The user name or password is invalid." })
        : Results.Json(IssueToken(user));
});

app.MapPost("/api/account/refresh", (RefreshRequest body) =>
{
    SeedUser? user;
    lock (state) state.Tokens.TryGetValue("refresh:" + body.RefreshToken, out user);
    return user is null ? Results.BadRequest() : Results.Json(IssueToken(user));
});

app.MapGet("/api/ops/strategy/heartbeat", () => new EngineStatusDto(StrategyEngineStatus.Running));

// Reference data.
app.MapGet("/api/ops-app/venue", () => state.Seed.Venues);
app.MapGet("/api/ops-app/symbol/symbol-mapping-list", () => state.Seed.SymbolMappings);
app.MapGet("/api/ops-app/strategy-definition", () => state.Seed.Definitions);
app.MapGet("/api/ops-app/portfolio", () => state.Seed.Portfolios);
app.MapGet("/api/ops-app/strategy-instance", () => { lock (state) return state.Seed.Instances.ToList(); });
app.MapGet("/api/ops-app/strategy-instance/active-strategy-instances", () =>
{
    lock (state) return state.Seed.Instances.Where(i => i.Status < StrategyInstanceStatus.Stopped).ToList();
});

// Orders: rejections carry the code of the matching exception class.
IResult Reject(Exception ex) => Results.BadRequest(new
{
    error = new { code = ex.GetType().Name, message = "The order request was rejected.", details = ex.Message, data = new { message = ex.Message } }
});

app.MapPost("/api/ops/order/place-order", async (PlaceDMAOrderRequest request, IHubContext<OtsHub> hub) =>
{
    OrderSummaryDto order;
    var executions = new List<OrderExecutionSummaryDto>();
    RmsPortfolioTelemetryDto? portfolio = null;
    lock (state)
    {
        if (!state.Seed.Portfolios.Any(p => p.Id == request.PortfolioId)) return Reject(new OrderPlacementException($"Portfolio {request.PortfolioId} does not exist."));
        var mapping = state.Mapping(request.VenueId, request.SymbolId);
        if (mapping is null) return Reject(new SymbolNotFoundException($"Symbol {request.Ticker} is not listed on venue {state.VenueName(request.VenueId)}."));
        if (request.Quantity <= 0) return Reject(new OrderPlacementException($"Quantity must be greater than zero (got {request.Quantity})."));
        if (request.OrderType != OrderType.Market && request.LimitPrice is null or <= 0) return Reject(new OrderPlacementException("A limit price greater than zero is required."));

        var id = Guid.NewGuid();
        order = new OrderSummaryDto(Guid.Empty, Guid.Empty, Guid.Empty, null, id, request.PortfolioId, request.VenueId, request.SymbolId,
            mapping.Symbol?.Ticker ?? request.Ticker, $"CL-{id.ToString()[..8]}", null, Guid.Empty, request.OrderSide.ToString(), request.OrderType.ToString(),
            mapping.Symbol?.QuoteAsset ?? "BRL", request.Quantity, request.LimitPrice ?? 0m, 0m, 0m, nameof(OrderStatus.New), true);

        if (request.OrderType == OrderType.Market)
        {
            var price = state.Price(request.SymbolId);
            order = order with { VenueOrderId = $"VN-{id.ToString()[..8]}", OrderPrice = price, ExecutedQuantity = request.Quantity, AveragePrice = price, Status = nameof(OrderStatus.Filled), IsActive = false };
            var fill = new OrderExecutionSummaryDto(Guid.Empty, Guid.Empty, Guid.Empty, Guid.NewGuid(), id, order.Ticker, request.Quantity, price, DateTime.UtcNow);
            state.Executions.Add(fill);
            executions.Add(fill);
            portfolio = state.ApplyFill(order, request.Quantity, price);
        }
        else
        {
            order = order with { VenueOrderId = $"VN-{id.ToString()[..8]}" };
        }
        state.Orders[id] = order;
    }

    await hub.Clients.All.SendAsync("OrderBatchUpdated", new OrderBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, [order], executions));
    if (portfolio != null) await hub.Clients.All.SendAsync("PortfolioBatchUpdated", new RmsPortfolioBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, [portfolio]));
    return Results.Json(order.OrderId);
});

app.MapPost("/api/ops/order/modify-order", async (ModifyDMAOrderRequest request, IHubContext<OtsHub> hub) =>
{
    OrderSummaryDto order;
    lock (state)
    {
        if (!state.Orders.TryGetValue(request.OrderId, out var current)) return Reject(new OrderNotFoundException($"Order {request.OrderId} was not found."));
        if (!current.IsActive) return Reject(new OrderPlacementException($"Order {request.OrderId} is {current.Status} and can no longer be modified."));
        if (request.NewQuantity <= 0) return Reject(new OrderPlacementException($"Quantity must be greater than zero (got {request.NewQuantity})."));
        order = current with { OrderQuantity = request.NewQuantity, OrderPrice = request.NewLimitPrice ?? current.OrderPrice, Status = nameof(OrderStatus.Replaced), Text = request.Reason };
        state.Orders[order.OrderId] = order;
    }
    await hub.Clients.All.SendAsync("OrderBatchUpdated", new OrderBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, [order], []));
    return Results.Ok();
});

app.MapPost("/api/ops/order/cancel-order", async (CancelDMAOrderRequest request, IHubContext<OtsHub> hub) =>
{
    OrderSummaryDto order;
    lock (state)
    {
        if (!state.Orders.TryGetValue(request.OrderId, out var current)) return Reject(new OrderNotFoundException($"Order {request.OrderId} was not found."));
        if (!current.IsActive) return Reject(new OrderCancellationException($"Order {request.OrderId} is already {current.Status}."));
        order = current with { Status = nameof(OrderStatus.Cancelled), IsActive = false, Text = request.Reason };
        state.Orders[order.OrderId] = order;
    }
    await hub.Clients.All.SendAsync("OrderBatchUpdated", new OrderBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, [order], []));
    return Results.Ok();
});

// Market data subscriptions; the generator streams each live one.
app.MapPost("/api/ops/market-data/subscribe", (SubscriptionRequest request) =>
{
    lock (state)
    {
        if (state.Mapping(request.VenueId, request.SymbolId) is null)
        {
            return Results.Json(new[] { new SubscriptionResponse(Guid.Empty, Guid.Empty, Guid.Empty, request.CorrelationId, Guid.Empty, request.SubscriptionRequestId, false, "Symbol not listed on venue.", nameof(SymbolNotFoundException)) });
        }
        var subscription = new Subscription(Guid.NewGuid(), request.VenueId, request.SymbolId, request.Streams, Math.Max(1, request.OrderBookDepth ?? 1));
        state.Subscriptions[subscription.Id] = subscription;
        Console.WriteLine($"  subscribed {subscription.Id} ({request.Streams}, depth {subscription.Depth})");
        return Results.Json(new[] { new SubscriptionResponse(Guid.Empty, Guid.Empty, Guid.Empty, request.CorrelationId, subscription.Id, request.SubscriptionRequestId, true) });
    }
});

app.MapPost("/api/ops/market-data/unsubscribe", (UnsubscriptionRequest request) =>
{
    lock (state)
    {
        bool removed = state.Subscriptions.Remove(request.SubscriptionId);
        Console.WriteLine($"  unsubscribed {request.SubscriptionId} ({(removed ? "removed" : "unknown")})");
        return removed ? Results.Ok() : Results.NotFound();
    }
});

// Strategy commands.
StrategyInstanceDto? Find(Guid id) => state.Seed.Instances.FirstOrDefault(i => i.Id == id);

T Read<T>(IReadOnlyDictionary<string, JsonElement>? metadata, string key) =>
    metadata != null && metadata.TryGetValue(key, out var value) ? value.Deserialize<T>(OtsState.Json)! : default!;

async Task Publish(IHubContext<OtsHub> hub, params StrategyInstanceDto[] instances)
{
    List<StrategyInstanceStatusDto> changes;
    lock (state) changes = instances.Select(i => state.Statuses[i.Id] = OtsState.StatusOf(i)).ToList();
    await hub.Clients.All.SendAsync("StrategyBatchUpdated", new StrategyBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, changes));
}

app.MapPost("/api/ops/strategy/create", async (OperationRequest request, IHubContext<OtsHub> hub) =>
{
    var definitionId = Read<Guid>(request.Metadata, "StrategyDefinitionId");
    var name = Read<string>(request.Metadata, "StrategyInstanceName");
    StrategyInstanceDto instance;
    lock (state)
    {
        var definition = state.Seed.Definitions.FirstOrDefault(d => d.Id == definitionId);
        if (definition is null || string.IsNullOrWhiteSpace(name))
        {
            return Results.Json(new CreateStrategyInstanceResult(null, request.CorrelationId, false, 0, definition is null ? "Unknown strategy definition." : "An instance name is required."));
        }

        var portfolioId = Read<Guid>(request.Metadata, "PortfolioId");
        instance = new StrategyInstanceDto
        {
            Id = Guid.NewGuid(),
            Name = name,
            StrategyDefinitionId = definition.Id,
            PortfolioId = portfolioId == Guid.Empty ? null : portfolioId,
            Type = definition.Type,
            Status = StrategyInstanceStatus.Created,
            PluginName = definition.PluginName,
            RiskParametersDto = Read<StrategyRiskParametersDto>(request.Metadata, "RuntimeRiskParameters") ?? definition.RiskParameters,
            RuntimeParameters = Parameters(request.Metadata),
            Legs = (Read<List<StrategyLegCreateDto>>(request.Metadata, "Legs") ?? []).Select(leg => new StrategyInstanceLegDto
            {
                Id = Guid.NewGuid(),
                Name = leg.Name,
                StrategyGroup = leg.StrategyGroup,
                VenuePoolIds = leg.VenuePool,
                SymbolId = leg.SymbolId,
                SequenceNumber = leg.SequenceNumber,
                IsActive = leg.IsActive,
                StrategyRole = leg.StrategyRole,
                MarketDataStream = leg.MarketDataStream,
                OrderBookMaxDepth = leg.OrderBookMaxDepth,
                ExecutionCondition = leg.ExecutionCondition
            }).ToList(),
            CreatedAt = DateTime.UtcNow
        };
        state.Seed.Instances.Add(instance);
        Console.WriteLine($"  created {instance.Name} ({instance.PluginName}) with {instance.RuntimeParameters!.Count} parameters and {instance.Legs.Count} legs");
    }
    await Publish(hub, instance);
    return Results.Json(new CreateStrategyInstanceResult(instance.Id, request.CorrelationId, true, 0, null));
});

Dictionary<string, JsonElement> Parameters(IReadOnlyDictionary<string, JsonElement>? metadata) =>
    (metadata != null && metadata.TryGetValue("Parameters", out var list) && list.ValueKind == JsonValueKind.Array ? list.EnumerateArray() : Enumerable.Empty<JsonElement>())
        .Where(p => p.TryGetProperty("parameterName", out _) || p.TryGetProperty("ParameterName", out _))
        .ToDictionary(
            p => (p.TryGetProperty("parameterName", out var n) ? n : p.GetProperty("ParameterName")).GetString()!,
            p => (p.TryGetProperty("defaultValue", out var v) || p.TryGetProperty("DefaultValue", out v) ? v : default).Clone());

async Task<IResult> Transition(Guid id, long correlationId, string action, StrategyInstanceStatus target, IHubContext<OtsHub> hub, bool initialization = false)
{
    StrategyInstanceDto? instance;
    StrategyInstanceStatus old;
    lock (state)
    {
        instance = Find(id);
        if (instance is null) return Results.NotFound();
        old = instance.Status;
        instance.Status = target;
        Console.WriteLine($"  {action} {instance.Name}: {old} -> {target}");
    }
    await Publish(hub, instance);
    return initialization
        ? Results.Json(new StrategyInitializationResult { StrategyInstanceId = id, CorrelationId = correlationId, IsSuccess = true, StrategyName = instance.Name })
        : Results.Json(new StrategyOperationResult { IsSuccess = true, Message = $"{action} accepted.", CorrelationId = correlationId, StrategyInstanceId = id, StrategyName = instance.Name, OldStatus = old, NewStatus = target });
}

app.MapPost("/api/ops/strategy/start", (StartStrategyInstanceCommand c, IHubContext<OtsHub> hub) => Transition(c.StrategyInstanceId, c.Meta.CorrelationId, "start", StrategyInstanceStatus.Started, hub, initialization: true));
app.MapPost("/api/ops/strategy/pause", (PauseStrategyInstanceCommand c, IHubContext<OtsHub> hub) => Transition(c.StrategyInstanceId, c.Meta.CorrelationId, "pause", StrategyInstanceStatus.Paused, hub));
app.MapPost("/api/ops/strategy/stop", (StopStrategyInstanceCommand c, IHubContext<OtsHub> hub) => Transition(c.StrategyInstanceId, c.Meta.CorrelationId, "stop", StrategyInstanceStatus.Stopped, hub));
app.MapPost("/api/ops/strategy/panic", (PanicStrategyInstanceCommand c, IHubContext<OtsHub> hub) => Transition(c.StrategyInstanceId, c.Meta.CorrelationId, "panic", StrategyInstanceStatus.Stopped, hub));

app.MapPost("/api/ops/strategy/unload", (UnloadStrategyInstanceCommand c) =>
{
    lock (state)
    {
        var instance = Find(c.StrategyInstanceId);
        if (instance is null) return Results.NotFound();
        state.Seed.Instances.Remove(instance);
        state.Statuses.Remove(instance.Id);
        Console.WriteLine($"  unload {instance.Name}");
        return Results.Json(new StrategyOperationResult { IsSuccess = true, Message = "unload accepted.", CorrelationId = c.Meta.CorrelationId, StrategyInstanceId = instance.Id, StrategyName = instance.Name, OldStatus = instance.Status });
    }
});

app.MapPost("/api/ops/strategy/global-panic", async (PanicGlobalCommand c, IHubContext<OtsHub> hub) =>
{
    List<StrategyInstanceDto> stopped;
    List<OrderSummaryDto> cancelled;
    lock (state)
    {
        stopped = state.Seed.Instances.Where(i => i.Status < StrategyInstanceStatus.Stopped).ToList();
        stopped.ForEach(i => i.Status = StrategyInstanceStatus.Stopped);
        cancelled = state.Orders.Values.Where(o => o.IsActive).Select(o => o with { Status = nameof(OrderStatus.Cancelled), IsActive = false, Text = "Global panic" }).ToList();
        cancelled.ForEach(o => state.Orders[o.OrderId] = o);
        Console.WriteLine($"  global panic: {stopped.Count} instances stopped, {cancelled.Count} orders cancelled");
    }
    await Publish(hub, [.. stopped]);
    await hub.Clients.All.SendAsync("OrderBatchUpdated", new OrderBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, cancelled, []));
    await hub.Clients.All.SendAsync("PanicStateChanged", new PanicStateChangedDto(Guid.Empty, Guid.Empty, Guid.Empty, true, null, "Global panic requested from Excel.", Guid.Empty, cancelled.Count));
    return Results.Json(new StrategyOperationResult { IsSuccess = true, Message = $"{stopped.Count} instances stopped, {cancelled.Count} orders cancelled.", CorrelationId = c.Meta.CorrelationId });
});

app.MapPost("/api/ops/strategy/update-parameters", async (OperationRequest request, IHubContext<OtsHub> hub) =>
{
    StrategyInstanceDto? instance;
    lock (state)
    {
        instance = Find(request.StrategyInstanceId);
        if (instance is null) return Results.Json(new StrategyOperationResult { IsSuccess = false, Message = "Unknown strategy instance.", CorrelationId = request.CorrelationId });
        instance.RuntimeParameters = Parameters(request.Metadata);
        instance.RiskParametersDto = Read<StrategyRiskParametersDto>(request.Metadata, "RuntimeRiskParameters") ?? instance.RiskParametersDto;
        instance.UpdatedAt = DateTime.UtcNow;
        Console.WriteLine($"  update-parameters {instance.Name}: {string.Join(", ", instance.RuntimeParameters.Select(p => $"{p.Key}={p.Value}"))}");
    }
    await Publish(hub, instance);
    return Results.Json(new StrategyOperationResult { IsSuccess = true, Message = "Parameters hot-reloaded.", CorrelationId = request.CorrelationId, StrategyInstanceId = instance.Id, StrategyName = instance.Name, NewStatus = instance.Status });
});

IResult PairCommand(OperationRequest request, string action)
{
    lock (state)
    {
        var instance = Find(request.StrategyInstanceId);
        if (instance is null) return Results.Json(new StrategyOperationResult { IsSuccess = false, Message = "Unknown strategy instance.", CorrelationId = request.CorrelationId });
        var pair = request.Metadata!["Pair"];
        Guid legId = pair.Deserialize<PairLeg>(OtsState.Json)?.StrategyInstanceLegId ?? Guid.Empty;
        var leg = instance.Legs.FirstOrDefault(l => l.Id == legId);
        if (action != "add-pair" && leg is null) return Results.Json(new StrategyOperationResult { IsSuccess = false, Message = "Unknown pricing pair leg.", CorrelationId = request.CorrelationId });

        if (action == "delete-pair")
        {
            instance.Legs.Remove(leg!);
        }
        else
        {
            var values = pair.Deserialize<AddOrModifyCurrencyPricingPair>(OtsState.Json)!;
            if (leg is null)
            {
                leg = new StrategyInstanceLegId();
                instance.Legs.Add(leg);
            }
            leg.Name = $"{values.BaseCurrency}/{values.QuoteCurrency}";
            leg.SymbolId = values.SymbolId;
            leg.VenuePoolIds = values.VenuePoolId;
            leg.SequenceNumber = instance.Legs.IndexOf(leg) + 1;
            leg.Pair = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(JsonSerializer.Serialize(values))!;
        }
        Console.WriteLine($"  {action} on {instance.Name}: {instance.Legs.Count} pairs");
        return Results.Json(new StrategyOperationResult { IsSuccess = true, Message = $"{action} accepted.", CorrelationId = request.CorrelationId, StrategyInstanceId = instance.Id, StrategyName = instance.Name });
    }
}

app.MapPost("/api/ops/strategy/add-pair", (OperationRequest request) => PairCommand(request, "add-pair"));
app.MapPost("/api/ops/strategy/modify-pair", (OperationRequest request) => PairCommand(request, "modify-pair"));
app.MapPost("/api/ops/strategy/delete-pair", (OperationRequest request) => PairCommand(request, "delete-pair"));

app.MapHub<OtsHub>("/hubs/ots");

Console.WriteLine($"OTS backend stand-in listening on 127.0.0.1 ports {string.Join(", ", ports)} (Mocked, Sandbox, Production)");
app.Run();

/// <summary>StrategyOperationRequest as it arrives: the payload values stay JSON.</summary>
public sealed record OperationRequest(Guid StrategyInstanceId, long CorrelationId, string? Reason, Dictionary<string, JsonElement>? Metadata);

public sealed record RefreshRequest(string RefreshToken);

/// <summary>The leg a pricing pair command names.</summary>
public sealed record PairLeg(Guid? StrategyInstanceLegId);

/// <summary>A new leg of the pricing instance, with a fresh id.</summary>
public sealed class StrategyInstanceLegId : StrategyInstanceLegDto
{
    public StrategyInstanceLegId() => Id = Guid.NewGuid();
}

/// <summary>The hub the add-in connects to with its bearer token.</summary>
public sealed class OtsHub(OtsState state) : Hub
{
    public override Task OnConnectedAsync()
    {
        if (state.UserOf(Context.GetHttpContext()!) is null) Context.Abort();
        return base.OnConnectedAsync();
    }

    /// <summary>Sends the caller the whole state.</summary>
    public async Task RequestSync()
    {
        StrategyBatchDto strategies;
        RmsPortfolioBatchDto portfolios;
        ConnectorHealthStatusBatchDto connectors;
        OrderBatchDto orders;
        MarketDataBatchDto market;
        lock (state)
        {
            strategies = new(Guid.Empty, Guid.Empty, Guid.Empty, state.Statuses.Values.ToList());
            portfolios = new(Guid.Empty, Guid.Empty, Guid.Empty, state.Seed.PortfolioTelemetry.ToList());
            connectors = new(Guid.Empty, Guid.Empty, Guid.Empty, state.Seed.Connectors.ToList());
            orders = new(Guid.Empty, Guid.Empty, Guid.Empty, state.Orders.Values.ToList(), state.Executions.ToList());
            market = new(Guid.Empty, Guid.Empty, Guid.Empty, [], [], [], state.Hedge);
        }
        Console.WriteLine($"  sync to {Context.ConnectionId}");
        await Clients.Caller.SendAsync("StrategyBatchUpdated", strategies);
        await Clients.Caller.SendAsync("PortfolioBatchUpdated", portfolios);
        await Clients.Caller.SendAsync("ConnectorStatusBatchUpdated", connectors);
        await Clients.Caller.SendAsync("OrderBatchUpdated", orders);
        await Clients.Caller.SendAsync("MarketDataBatchUpdated", market);
    }
}

/// <summary>
/// Moves prices twice a second and pushes books, tickers and trades for each live subscription,
/// with the dollar hedge following its contract's price and its instance's status; every tenth tick a connector heartbeat.
/// </summary>
public sealed class PriceGenerator(OtsState state, IHubContext<OtsHub> hub) : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        for (long tick = 1; !stoppingToken.IsCancellationRequested; tick++)
        {
            await Task.Delay(500, stoppingToken);
            MarketDataBatchDto batch;
            ConnectorHealthStatusBatchDto? connectors = null;
            lock (state)
            {
                var books = new List<MarketOrderBookDto>();
                var tickers = new List<MarketTickerDto>();
                var trades = new List<MarketTradeDto>();
                foreach (var symbolId in state.Subscriptions.Values.Select(s => s.SymbolId).Distinct().ToList()) state.Tick(symbolId);
                foreach (var s in state.Subscriptions.Values)
                {
                    var price = state.Price(s.SymbolId);
                    var step = Math.Max(0.0001m, Math.Round(price / 2000m, 4));
                    var bids = Enumerable.Range(1, s.Depth).Select(level => new BookEntry(price - step * level, 10m * level)).ToArray();
                    var asks = Enumerable.Range(1, s.Depth).Select(level => new BookEntry(price + step * level, 10m * level)).ToArray();
                    if (s.Streams.HasFlag(MarketDataStream.OrderBook)) books.Add(new MarketOrderBookDto(s.Id, Guid.Empty, Guid.Empty, [s.VenueId], s.SymbolId, bids, asks));
                    if (s.Streams.HasFlag(MarketDataStream.Ticker)) tickers.Add(new MarketTickerDto(s.Id, Guid.Empty, Guid.Empty, s.VenueId, s.SymbolId, price, 5m, bids[0].Price, bids[0].Quantity, asks[0].Price, asks[0].Quantity));
                    if (s.Streams.HasFlag(MarketDataStream.Trade)) trades.Add(new MarketTradeDto(s.Id, Guid.Empty, Guid.Empty, s.VenueId, s.SymbolId, price, 1m + tick % 5));
                }

                if (state.Hedge is { } hedge)
                {
                    var contract = state.Seed.SymbolMappings.FirstOrDefault(m => m.Symbol?.Ticker == hedge.Ticker);
                    var last = contract is null ? hedge.LastTradePrice : state.Tick(contract.SymbolId);
                    var status = state.Seed.Instances.FirstOrDefault(i => i.Id == hedge.StrategyInstanceId)?.Status.ToString() ?? hedge.Status;
                    state.Hedge = hedge with { LastTradePrice = last, SpotPrice = Math.Round(last - hedge.ForwardPoints, 4), Status = status };
                }
                batch = new MarketDataBatchDto(Guid.Empty, Guid.Empty, Guid.Empty, books, tickers, trades, state.Hedge);

                if (tick % 10 == 0)
                {
                    connectors = new(Guid.Empty, Guid.Empty, Guid.Empty, state.Seed.Connectors.Select(c => c with { LastHeartbeat = DateTime.UtcNow }).ToList());
                    state.Seed.Connectors.Clear();
                    state.Seed.Connectors.AddRange(connectors.ConnectorHealth);
                }
            }
            await hub.Clients.All.SendAsync("MarketDataBatchUpdated", batch, stoppingToken);
            if (connectors != null) await hub.Clients.All.SendAsync("ConnectorStatusBatchUpdated", connectors, stoppingToken);
        }
    }
}
