/*
 * Producers push core telemetry through Emit, and consumers drain it from the channel Reader.
 */
using System.Threading.Channels;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.Interfaces
{
    public interface ICoreTelemetryManager
    {
        ChannelReader<CoreTelemetry> Reader { get; }
        void Emit(CoreTelemetry telemetry);
    }
}
