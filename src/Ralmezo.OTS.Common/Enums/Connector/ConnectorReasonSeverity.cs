namespace Ralmezo.OTS.Common.Enums.Connector;

/// <summary>
/// Standardized severity classification for transport and software faults.
/// </summary>
public enum ConnectorReasonSeverity
{
    /// <summary>
    /// Values rise with severity, so faults compare numerically from Healthy to FatalNonRetryable.
    /// </summary>
    Healthy = 0,
    Warning = 1,
    FatalRetryable = 2,
    FatalNonRetryable = 3
}
