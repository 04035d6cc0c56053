/*
 * A telemetry receiver. BindHandler supplies a handler that reads messages from a BinaryReader,
 * and StartListenerLoopAsync takes a stopping token.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Ralmezo.OTS.Common.Telemetry;

public interface IOtsTelemetryServer
{
    void BindHandler(Func<BinaryReader, CancellationToken, Task> handler);
    Task StartListenerLoopAsync(CancellationToken stoppingToken);
}
