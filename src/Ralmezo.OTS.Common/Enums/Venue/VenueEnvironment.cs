namespace Ralmezo.OTS.Common.Enums.Venue;

/// <summary>
/// Represents the target deployment environment for a connectivity configuration.
/// </summary>
public enum VenueEnvironment
{
    /// <summary>
    /// Indicates an unspecified or unallocated environment state.
    /// </summary>
    Empty = 0,

    /// <summary>
    /// Connects to the live trading servers where real capital is at risk.
    /// </summary>
    Production = 1,

    /// <summary>
    /// Connects to a broker-provided staging sandbox for paper-trading and integration verification.
    /// </summary>
    Sandbox = 2,

    /// <summary>
    /// Indicates a deterministic local test double (Mock) used for unit testing and CI pipelines.
    /// </summary>
    Mocked = 3
}
