/*
 * Contract for risk management operations, grouped into portfolio lifecycle and cash, margin and
 * exposure rules, asset inventory books, and trader permissions. Every method is asynchronous and
 * returns an RmsIntegrationResponse rather than a domain-specific result, so callers read the
 * outcome from that object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralmezo.OTS.Common.DTO.RiskManagement;
using Ralmezo.OTS.Common.Enums.Trading;
using Ralmezo.OTS.Common.Enums.Venue;
using Ralmezo.OTS.Common.Enums.Orders;

namespace Ralmezo.OTS.Application.Contracts.RiskManagement;

/// <summary>
/// Interface definition for calling core RMS capabilities across service boundaries.
/// </summary>
public interface IRiskManagementIntegrationService
{
    // =========================================================================
    // [1] Portfolio Management
    // =========================================================================
    Task<RmsIntegrationResponse> AddOrUpdatePortfolioAsync(Guid portfolioId, string name, Guid? traderId);
    Task<RmsIntegrationResponse> StartPortfolioAsync(Guid portfolioId);
    Task<RmsIntegrationResponse> PausePortfolioAsync(Guid portfolioId);
    /// <summary>
    /// Cash is addressed by portfolio, venue, ledger account type and currency. The amount is
    /// applied as an increment of the given transaction type.
    /// </summary>
    Task<RmsIntegrationResponse> ProcessIncrementalCashMovementAsync(
        Guid portfolioId, 
        Guid venueId, 
        PositionType ledgerAccountType, 
        string currency, 
        TransactionType transactionType, 
        decimal amount);
    /// <summary>
    /// Uses the same addressing as the incremental cash call, but carries a mark-to-market
    /// settlement amount.
    /// </summary>
    Task<RmsIntegrationResponse> ApplyMarkToMarketSettlementAsync(
        Guid portfolioId, 
        Guid venueId, 
        PositionType ledgerAccountType, 
        string currency, 
        TransactionType transactionType, 
        decimal settlementAmount);

    // =========================================================================
    // [2] Margin & Exposure Rules
    // =========================================================================
    Task<RmsIntegrationResponse> UpdateSingleInstrumentMarginFactorAsync(
        Guid venueId, 
        Guid symbolId, 
        MarginModelType modelType, 
        decimal contractMultiplier, 
        decimal initialMarginFactor,        
        decimal maintenanceMarginFactor,    
        bool isShortAllowed);
    
    /// <summary>
    /// Checks an incoming quantity on the given order side against the net exposure boundary for
    /// one portfolio, venue and symbol.
    /// </summary>
    Task<RmsIntegrationResponse> ValidateNetMarketExposureBoundaryAsync(
        Guid portfolioId, 
        Guid venueId, 
        Guid symbolId, 
        decimal incomingQuantity, 
        OrderSide orderSide);

    /// <summary>
    /// Takes no arguments, so it acts on sessional state as a whole rather than on any single
    /// portfolio.
    /// </summary>
    Task<RmsIntegrationResponse> ExecuteSessionalRolloverResetAsync();

    // =========================================================================
    // [3] Asset Inventory Book & Transfers
    // =========================================================================
    Task<RmsIntegrationResponse> AdjustActiveAssetInventoryAsync(
        Guid? portfolioId, 
        Guid venueId, 
        Guid symbolId, 
        TransactionType transactionType, 
        decimal quantityDelta, 
        decimal entryPrice);

    /// <summary>
    /// Moves inventory between books as described by one multilateral payload.
    /// </summary>
    Task<RmsIntegrationResponse> TransferAssetInventoryBookToBookAsync(MultilateralTransferPayload payload);

    // =========================================================================
    // [4] Trader Permissions & Portfolio Assignments
    // =========================================================================
    Task<RmsIntegrationResponse> NewTraderPermissionsAsync(Guid traderId, AddOrUpdateTraderPermission permissions);

    /// <summary>
    /// Takes the same permission payload as NewTraderPermissionsAsync, applied to an existing
    /// trader.
    /// </summary>
    Task<RmsIntegrationResponse> UpdateTraderPermissionsAsync(Guid traderId, AddOrUpdateTraderPermission permissions);

    /// <summary>
    /// Passes the full set of assigned portfolio ids; as a HashSet, it holds no duplicates.
    /// </summary>
    Task<RmsIntegrationResponse> UpdateTraderPortfolioAssignmentsAsync(Guid traderId, HashSet<Guid> assignedPortfolioIds);
}
