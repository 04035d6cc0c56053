/*
 * Immutable name plus HTTP and SignalR base URLs of one backend environment.
 */
namespace Ralmezo.OTS.Excel.Client.Configuration;

public sealed record OtsEnvironment(string Name, string HostUrl, string SignalRUrl);
