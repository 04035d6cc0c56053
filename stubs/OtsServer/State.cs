// Stand-in for the OTS backend (the real host commands trading venues and is not available here):
// the in-memory state it serves, seeded from seed.json, and the changes its routes make to it.
using System.Text.Json;
using Ralmezo.OTS.Application.Contracts.Orders;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Application.Contracts.Trading;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Stubs.OtsServer;

/// <summary>
/// Holds the backend's in-memory data: the deserialized Seed, plus token, order, execution,
/// subscription and status tables that OtsState keeps beside it, with statuses filled from the
/// seeded instances at construction. Tick moves a price using a Random seeded with 7, so every run
/// repeats the same sequence, and it keeps the first price it sees as that symbol's anchor.
/// ApplyFill builds a new telemetry record with updated cash, exposure and daily volume and stores
/// it back into the seed list, so later reads see the fill.
/// </summary>
public sealed record SeedUser(string UserName, string Password);

public sealed class Seed
{
    public List<SeedUser> Users { get; set; } = [];
    public List<VenueDto> Venues { get; set; } = [];
    public List<SymbolMappingDto> SymbolMappings { get; set; } = [];
    public Dictionary<Guid, decimal> Prices { get; set; } = [];
    public List<PortfolioDto> Portfolios { get; set; } = [];
    public List<RmsPortfolioTelemetryDto> PortfolioTelemetry { get; set; } = [];
    public List<StrategyDefinitionDto> Definitions { get; set; } = [];
    public List<StrategyInstanceDto> Instances { get; set; } = [];
    public List<ConnectorHealthDto> Connectors { get; set; } = [];
    public HedgeExposureDto? Hedge { get; set; }
}

public sealed record Subscription(Guid Id, Guid VenueId, Guid SymbolId, MarketDataStream Streams, int Depth);

/// <summary>
/// Everything the backend knows. Callers lock on the instance while they read or change it.
/// </summary>
public sealed class OtsState
{
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public OtsState(Seed seed)
    {
        Seed = seed;
        foreach (var instance in seed.Instances) Statuses[instance.Id] = StatusOf(instance);
        Hedge = seed.Hedge;
    }

    public Seed Seed { get; }
    public Dictionary<string, SeedUser> Tokens { get; } = [];
    public Dictionary<Guid, StrategyInstanceStatusDto> Statuses { get; } = [];
    public Dictionary<Guid, OrderSummaryDto> Orders { get; } = [];
    public List<OrderExecutionSummaryDto> Executions { get; } = [];
    public Dictionary<Guid, Subscription> Subscriptions { get; } = [];
    public HedgeExposureDto? Hedge { get; set; }
    private readonly Random _random = new(7);
    private readonly Dictionary<Guid, decimal> _anchors = [];

    /// <summary>The user whose token a request carries (bearer header, or access_token as the hub sends it).</summary>
    public SeedUser? UserOf(HttpContext context)
    {
        var header = context.Request.Headers.Authorization.ToString();
        string? token = header.StartsWith("Bearer ") ? header[7..] : context.Request.Query["access_token"];
        lock (this) return token != null && Tokens.TryGetValue(token, out var user) ? user : null;
    }

    public static StrategyInstanceStatusDto StatusOf(StrategyInstanceDto instance) => new(
        Guid.Empty, Guid.Empty, Guid.Empty, instance.Id, instance.Name, instance.Status.ToString(),
        0, 0, 0m, instance.RealizedPnLAmount, 0m, null, null, DateTime.UtcNow, "STATUS", $"Instance is {instance.Status}.");

    public SymbolMappingDto? Mapping(Guid venueId, Guid symbolId) =>
        Seed.SymbolMappings.FirstOrDefault(m => m.VenueId == venueId && m.SymbolId == symbolId);

    public string VenueName(Guid venueId) => Seed.Venues.FirstOrDefault(v => v.Id == venueId)?.VenueName ?? "N/A";

    /// <summary>
    /// Moves a symbol's price by up to 0.1% either way, pulled back towards its seeded price, and
    /// returns the new price.
    /// </summary>
    public decimal Tick(Guid symbolId)
    {
        var price = Seed.Prices.TryGetValue(symbolId, out var current) ? current : 100m;
        var anchor = _anchors.TryGetValue(symbolId, out var seeded) ? seeded : _anchors[symbolId] = price;
        price = Math.Round(price * (1m + (decimal)(_random.NextDouble() - 0.5) / 500m) + (anchor - price) / 50m, 4);
        Seed.Prices[symbolId] = price;
        return price;
    }

    public decimal Price(Guid symbolId) => Seed.Prices.TryGetValue(symbolId, out var price) ? price : 100m;

    /// <summary>Applies a fill to the portfolio's cash (quote currency) and to the ticker's exposure.</summary>
    public RmsPortfolioTelemetryDto? ApplyFill(OrderSummaryDto order, decimal quantity, decimal price)
    {
        int index = Seed.PortfolioTelemetry.FindIndex(p => p.PortfolioId == order.PortfolioId);
        if (index < 0) return null;
        var portfolio = Seed.PortfolioTelemetry[index];
        decimal signed = order.OrderSide == nameof(OrderSide.Buy) ? quantity : -quantity;
        decimal notional = quantity * price;

        var cash = portfolio.CashBalances.ToList();
        int cashIndex = cash.FindIndex(c => c.Currency == order.Currency);
        if (cashIndex >= 0) cash[cashIndex] = cash[cashIndex] with { Available = cash[cashIndex].Available - signed * price };

        var assets = portfolio.AssetExposures.ToList();
        int assetIndex = assets.FindIndex(a => a.Ticker == order.Ticker && a.VenueId == order.VenueId);
        if (assetIndex < 0)
        {
            assets.Add(new RmsAssetExposureEntry(order.VenueId, VenueName(order.VenueId), order.Ticker, "Spot", signed >= 0 ? "Long" : "Short", 0m, signed, price, price));
        }
        else
        {
            var asset = assets[assetIndex];
            decimal available = asset.Available + signed;
            decimal average = signed > 0 && available != 0 ? (asset.Available * asset.AveragePrice + signed * price) / available : asset.AveragePrice;
            assets[assetIndex] = asset with { Available = available, AveragePrice = Math.Round(average, 4), LastPrice = price, Side = available >= 0 ? "Long" : "Short" };
        }

        portfolio = portfolio with
        {
            CurrentDailyVolumeSpent = portfolio.CurrentDailyVolumeSpent + notional,
            CashBalances = [.. cash],
            AssetExposures = [.. assets]
        };
        Seed.PortfolioTelemetry[index] = portfolio;
        return portfolio;
    }
}
