/*
 * Identifies monitored components for each venue. Every venue block lists the same eight roles in
 * one fixed order: connector, transport, connector service, cache, market data, venue info, order
 * management and wallet. No member has an explicit value, so Empty is 0 and the numbers run on
 * across blocks. The first block takes 1 to 8, the second 9 to 16, the sixth 41 to 48, and the
 * closing one-member block takes 49. Adding or reordering any member shifts every later value.
 */
namespace Ralmezo.OTS.Common.Enums.Monitoring;

/// <summary>
/// Defines the various instance identifiers for monitoring engine components.
/// </summary>
public enum InstanceName
{
    /// <summary>
    /// Default value and the only member at zero.
    /// </summary>
    Empty,
    
    // ==========================================
    // Mirae Asset
    // ==========================================
    MiraeConnector,
    /// <summary>
    /// A role's value is its block's connector value plus the role's position, e.g. 1 + 1 = 2 here.
    /// </summary>
    MiraeVenueTransport,
    MiraeConnectorService,
    MiraeCacheManager,
    MiraeMarketData,
    MiraeVenueInfo,
    MiraeOrderManagement,
    MiraeWalletManager,
    
    // ==========================================
    // Marex
    // ==========================================
    MarexConnector,
    MarexVenueTransport,
    MarexConnectorService,
    MarexCacheManager,
    MarexMarketData,
    MarexVenueInfo,
    MarexOrderManagement,
    MarexWalletManager,

    // ==========================================
    // FalconX
    // ==========================================
    FalconXConnector,
    FalconXVenueTransport,
    FalconXConnectorService,
    FalconXCacheManager,
    FalconXMarketData,
    FalconXVenueInfo,
    FalconXOrderManagement,
    FalconXWalletManager,

    // ==========================================
    // XP Investimentos (Nonco)
    // ==========================================
    NoncoConnector,
    NoncoVenueTransport,
    NoncoConnectorService,
    NoncoCacheManager,
    NoncoMarketData,
    NoncoVenueInfo,
    NoncoOrderManagement,
    NoncoWalletManager,

    // ==========================================
    // Foxbit
    // ==========================================
    FoxbitConnector,
    FoxbitVenueTransport,
    FoxbitConnectorService,
    FoxbitCacheManager,
    FoxbitMarketData,
    FoxbitVenueInfo,
    FoxbitOrderManagement,
    FoxbitWalletManager,

    // ==========================================
    // Deribit
    // ==========================================
    DeribitConnector,
    DeribitVenueTransport,
    DeribitConnectorService,
    DeribitCacheManager,
    DeribitMarketData,
    DeribitVenueInfo,
    DeribitOrderManagement,
    DeribitWalletManager,

    // ==========================================
    // Binance
    // ==========================================
    BinanceMarketData
}
