namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Represents the status of a strategy instance for real-time API responses.
/// This is a read-only DTO providing current strategy execution information.
/// </summary>
public sealed record StrategyInstanceStatusDto(
    Guid RoutingId,
    Guid UserId,
    Guid TraderId,
    Guid StrategyInstanceId,
    string StrategyInstanceName,
    string Status,
    int OpenOrdersCount,
    int TotalTradesCount,
    decimal? ObjectivePnL,
    decimal? RealizedPnl,
    decimal? UnrealizedPnl,
    DateTime? LastOrderAt,
    DateTime? LastFillAt,
    DateTime? ActionAt = null,
    string? ActionCode = null,
    string? ActionMessage = null) : RealtimeApiDtoBase(RoutingId, UserId, TraderId) {
    /// <summary>
    /// Gets the strategy instance identifier.
    /// </summary>
    public Guid StrategyInstanceId { get; init; } = StrategyInstanceId;

    /// <summary>
    /// Gets the strategy instance name/alias.
    /// </summary>
    public string StrategyInstanceName { get; init; } = StrategyInstanceName;

    /// <summary>
    /// Gets the current status of the strategy instance (as string).
    /// </summary>
    public string Status { get; init; } = Status;

    /// <summary>
    /// Gets the number of open orders for this strategy.
    /// </summary>
    public int OpenOrdersCount { get; init; } = OpenOrdersCount;

    /// <summary>
    /// Gets the total number of trades for this strategy.
    /// </summary>
    public int TotalTradesCount { get; init; } = TotalTradesCount;

    /// <summary>
    /// Gets the objective PnL.
    /// </summary>
    public decimal? ObjectivePnL { get; init; } = ObjectivePnL;

    /// <summary>
    /// Gets the realized PnL.
    /// </summary>
    public decimal? RealizedPnl { get; init; } = RealizedPnl;

    /// <summary>
    /// Gets the unrealized PnL.
    /// </summary>
    public decimal? UnrealizedPnl { get; init; } = UnrealizedPnl;

    /// <summary>
    /// Gets the timestamp of the last order.
    /// </summary>
    public DateTime? LastOrderAt { get; init; } = LastOrderAt;

    /// <summary>
    /// Gets the timestamp of the last fill.
    /// </summary>
    public DateTime? LastFillAt { get; init; } = LastFillAt;

    /// <summary>
    /// Gets the timestamp of the action based on the action code.
    /// </summary>
    public DateTime? ActionAt { get; init; } = ActionAt;

    /// <summary>
    /// Gets the action code for the last operation.
    /// </summary>
    public string? ActionCode { get; init; } = ActionCode;

    /// <summary>
    /// Gets the human-readable action message.
    /// </summary>
    public string? ActionMessage { get; init; } = ActionMessage;
}
