/*
 * Carries one immutable snapshot of a strategy instance at CapturedAt: its identity and runtime
 * versions, status and terminal state, profit and loss, order, trade and hedge counters,
 * message-processing counts with average and maximum latencies, and the last recorded error.
 */
using System;
using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// As a positional record, callers must pass all 47 values in declared order, and adding, removing
/// or reordering a parameter changes that constructor. Equality compares every value. The nullable
/// timestamps, identifiers and PnL fields can be null.
/// </summary>
public sealed record StrategyInstanceSnapshotDto(
	Guid StrategyInstanceId,
	string StrategyInstanceName,
	string AlgorithmName,
	string RuntimeVersion,
	int RuntimeParameterVersion,
	string BaseCurrency,
	StrategyInstanceStatus Status,
	DateTime CapturedAt,
	Guid? LastTraderActionId,
	DateTime? LastTraderActionAt,
	bool IsTerminal,
	DateTime? CompletedAt,
	decimal? RealizedPnL,
	decimal? UnrealizedPnL,
	int TotalOrdersSubmitted,
	int TotalOrdersAccepted,
	int TotalOrdersOpen,
	int TotalOrdersCancelled,
	int TotalOrdersRejected,
	int TotalOrdersFailed,
	int TotalOrdersFilled,
	int TotalTrades,
	DateTime? FirstOrderAt,
	DateTime? LastOrderAt,
	DateTime? LastTradeAt,
	int TotalHedgeRequestsSubmitted,
	DateTime? LastHedgeRequestAt,
	long TotalOrderBooksProcessed,
	long AvgOrderBookLatencyUs,
	long TotalTickersProcessed,
	long AvgTickerLatencyUs,
	long TotalTradesProcessed,
	long AvgTradeLatencyUs,
	long TotalAlgoritmStatusSignalsProcessed,
	long TotalOrdersSignalProcessed,
	long TotalAlgoritmManagementSignalsProcessed,
	long TotalTicksProcessed,
	long TotalRiskEvaluationsApproved,
	long TotalRiskEvaluationsRejected,
	long AvgRiskEvaluationLatencyUs,
	long TotalEvaluations,
	long AvgEvaluationLatencyUs,
	long MaxEvaluationLatencyUs,
	int TotalErrors,
	string LastErrorCode,
	string LastErrorMessage,
	DateTime? LastErrorAt);
