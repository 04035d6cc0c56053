namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;

/// <summary>
/// Requests the official StrategyHost application to start the selected strategy instance.
/// </summary>
/// <param name="Meta">A versioning and correlation metadata.</param>
/// <param name="StrategyInstanceId">Official-side durable strategy instance identifier to mutate.</param>
public sealed record StartStrategyInstanceCommand(
    Versioning.ContractMetadata Meta,
    System.Guid StrategyInstanceId);

/// <summary>
/// Requests the official StrategyHost application to stop the selected strategy instance.
/// </summary>
/// <param name="Meta">A versioning and correlation metadata.</param>
/// <param name="StrategyInstanceId">Official-side durable strategy instance identifier to mutate.</param>
public sealed record StopStrategyInstanceCommand(
    Versioning.ContractMetadata Meta,
    System.Guid StrategyInstanceId);

/// <summary>
/// Requests the official StrategyHost application to pause the selected strategy instance.
/// </summary>
/// <param name="Meta">A versioning and correlation metadata.</param>
/// <param name="StrategyInstanceId">Official-side durable strategy instance identifier to mutate.</param>
public sealed record PauseStrategyInstanceCommand(
    Versioning.ContractMetadata Meta,
    System.Guid StrategyInstanceId);

/// <summary>
/// Requests the official StrategyHost application to restart the selected strategy instance.
/// </summary>
/// <param name="Meta">A versioning and correlation metadata.</param>
/// <param name="StrategyInstanceId">Official-side durable strategy instance identifier to mutate.</param>
public sealed record RestartStrategyInstanceCommand(
    Versioning.ContractMetadata Meta,
    System.Guid StrategyInstanceId);

/// <summary>
/// Requests the official StrategyHost application to panic the selected strategy instance.
/// </summary>
/// <param name="Meta">A versioning and correlation metadata.</param>
/// <param name="StrategyInstanceId">Official-side durable strategy instance identifier to mutate.</param>
/// <param name="Reason">An audit reason for enabling panic.</param>
public sealed record PanicStrategyInstanceCommand(
    Versioning.ContractMetadata Meta,
    System.Guid StrategyInstanceId,
    string Reason);

/// <summary>
/// Requests the official StrategyHost application to unload the selected strategy instance.
/// </summary>
/// <param name="Meta">A versioning and correlation metadata.</param>
/// <param name="StrategyInstanceId">Official-side durable strategy instance identifier to mutate.</param>
public sealed record UnloadStrategyInstanceCommand(
    Versioning.ContractMetadata Meta,
    System.Guid StrategyInstanceId);
