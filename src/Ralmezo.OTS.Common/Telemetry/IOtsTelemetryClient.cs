/*
 * A disposable telemetry sender. Callers pass a delegate that writes one metric to a BinaryWriter.
 */
using System.IO;

namespace Ralmezo.OTS.Common.Telemetry;

public interface IOtsTelemetryClient : IDisposable
{
    void WriteMetricNonBlocking(Action<BinaryWriter> writeAction);
}
