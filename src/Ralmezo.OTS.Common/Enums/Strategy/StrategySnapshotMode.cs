namespace Ralmezo.OTS.Common.Enums.Strategy;

/// <summary>
/// Determines how state snapshots are handled for a strategy instance.
/// </summary>
public enum StrategySnapshotMode
{
    /// <summary>
    /// No snapshots are saved.
    /// </summary>
    Off,

    /// <summary>
    /// Only the latest snapshot is saved, replacing previous ones.
    /// </summary>
    Overwrite,

    /// <summary>
    /// All snapshots are saved in sequence, preserving state history.
    /// </summary>
    History,
    Deterministic
}
