/*
 * Telemetry records that each wrap one realtime DTO under a common abstract base, so a consumer
 * can switch on the concrete type to tell the kinds apart.
 */
namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Holds no members of its own; the payload lives only on the derived records.
/// </summary>
public abstract record CoreTelemetry;
public sealed record CoreTelemetryConnector(ConnectorHealthDto Data) : CoreTelemetry;
public sealed record CoreTelemetryHedge(HedgeExposureDto Data) : CoreTelemetry;
public sealed record CoreTelemetryOrder(OrderSummaryDto Data) : CoreTelemetry;
public sealed record CoreTelemetryOrderExecution(OrderExecutionSummaryDto Data) : CoreTelemetry;
public sealed record CoreTelemetryPanicState(PanicStateChangedDto Data) : CoreTelemetry;
public sealed record CoreTelemetryPortfolio(RmsPortfolioTelemetryDto Data) : CoreTelemetry;
