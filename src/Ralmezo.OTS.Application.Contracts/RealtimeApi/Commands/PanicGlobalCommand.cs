namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;

using Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;

/// <summary>
/// Triggers global panic state.
/// </summary>
public sealed record PanicGlobalCommand(
    ContractMetadata Meta);
