using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Result of a strategy instance operation.
/// </summary>
public class StrategyOperationResult {
    /// <summary>
    /// Gets or sets whether the operation was successful.
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Gets or sets the result message.
    /// </summary>
    public string Message { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets errors if the operation failed.
    /// </summary>
    public IReadOnlyList<string> Errors { get; set; } = [];

    /// <summary>
    /// Gets or sets warnings if any.
    /// </summary>
    public IReadOnlyList<string> Warnings { get; set; } = [];

    /// <summary>
    /// Gets or sets additional metadata.
    /// </summary>
    public Dictionary<string, object?> Metadata { get; set; } = [];

    /// <summary>
    /// Gets or sets the correlation ID for calling protocol.
    /// </summary>
    public long CorrelationId { get; set; }

    /// <summary>
    /// Gets or sets the processing time in microseconds.
    /// </summary>
    public long ExecutionTimeUs { get; set; }

    /// <summary>
    /// Gets or sets the strategy instance ID.
    /// </summary>
    public Guid StrategyInstanceId { get; set; } = Guid.Empty;

    /// <summary>
    /// Gets or sets the algorithm name.
    /// </summary>
    public string AlgorithmName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the strategy name.
    /// </summary>
    public string StrategyName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the original status before operation.
    /// </summary>
    public StrategyInstanceStatus? OldStatus { get; set; }

    /// <summary>
    /// Gets or sets the new status after operation.
    /// </summary>
    public StrategyInstanceStatus? NewStatus { get; set; }
}
