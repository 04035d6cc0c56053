namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Результат попытки создания экземпляра стратегии.
/// StrategyInstanceId = null --> ошибка, ErrorMessage содержит описание сбоя.
/// </summary>
public sealed record CreateStrategyInstanceResult(
    Guid? StrategyInstanceId,
    long CorrelationId,
    bool IsSuccess,
    long ExecutionTimeUs,
    string? ErrorMessage)
{
    /// <summary>
    /// Set once, at construction, in UTC, and the private init means callers cannot override it. So
    /// a with-copy keeps the original time, not the copy time.
    /// </summary>
    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
