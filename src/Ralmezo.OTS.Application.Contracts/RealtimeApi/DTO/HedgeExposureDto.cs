/*
 * Carries one strategy instance's hedge state as an immutable record set through init properties,
 * with a hand-written Deconstruct that lets callers unpack its seven values by position.
 */
namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Риск-профиль и состояние хеджирования экземпляра стратегии.
/// </summary>
public sealed record HedgeExposureDto : RealtimeApiDtoBase, IEquatable<HedgeExposureDto>
{
    public Guid StrategyInstanceId { get; init; }
    /// <summary>
    /// Defaults to empty, so a Ticker left unset is never null.
    /// </summary>
    public string Ticker { get; init; } = string.Empty;
    public decimal ForwardPoints { get; init; }
    public decimal LastTradePrice { get; init; }
    public decimal SpotPrice { get; init; }
    public decimal NetExposure { get; init; }
    public string Status { get; init; } = string.Empty;

    /// <summary>
    /// The order of these parameters fixes the tuple positions callers unpack, so reordering them
    /// silently swaps values at every deconstruction site.
    /// </summary>
    public void Deconstruct(
        out Guid StrategyInstanceId,
        out string Ticker,
        out decimal ForwardPoints,
        out decimal LastTradePrice,
        out decimal SpotPrice,
        out decimal NetExposure,
        out string Status)
    {
        StrategyInstanceId = this.StrategyInstanceId;
        Ticker = this.Ticker;
        ForwardPoints = this.ForwardPoints;
        LastTradePrice = this.LastTradePrice;
        SpotPrice = this.SpotPrice;
        NetExposure = this.NetExposure;
        Status = this.Status;
    }
}
