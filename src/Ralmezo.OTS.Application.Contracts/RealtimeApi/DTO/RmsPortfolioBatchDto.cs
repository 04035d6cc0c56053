/*
 * Immutable records carrying one trader's risk telemetry for a batch of portfolios. Each portfolio
 * holds its trading flags, limit and usage pairs, per-venue cash balances and asset exposures.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Reserved and Available are separate decimal amounts for each venue, currency, type and side.
/// </summary>
public sealed record RmsCashBalanceEntry(Guid VenueId, string VenueName, string Currency, string Type, string Side, decimal Reserved, decimal Available);
/// <summary>
/// Record equality compares the CashBalances and AssetExposures arrays by reference, so entries
/// whose arrays hold equal contents are still unequal.
/// </summary>
public sealed record RmsPortfolioTelemetryDto(Guid TraderId, Guid PortfolioId, string PortfolioName, bool CanTrade, bool IsActive, bool IsInstitutionalHedge, decimal MaxNotionalLimit, decimal CurrentOpenNotional, decimal MaxDailyVolumeLimit, decimal CurrentDailyVolumeSpent, RmsCashBalanceEntry[] CashBalances, RmsAssetExposureEntry[] AssetExposures);
public sealed record RmsPortfolioBatchDto(Guid RoutingId, Guid UserId, Guid TraderId, List<RmsPortfolioTelemetryDto> Portfolios) : RealtimeApiDtoBase(RoutingId, UserId, TraderId);
