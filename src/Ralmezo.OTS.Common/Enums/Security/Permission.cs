namespace Ralmezo.OTS.Common.Enums.Security;

/// <summary>
/// Enumerates all application permissions using a fast, cache-optimized bitmask.
/// This Flags enum is 64 bits wide, so every permission below has a bit of its own.
/// </summary>
[Flags]
public enum Permission : long
{
    Empty = 0,

    // Venue management permissions
    ViewVenues = 1 << 0,        // 1
    CreateVenues = 1 << 1,      // 2
    UpdateVenues = 1 << 2,      // 4
    DeleteVenues = 1 << 3,      // 8

    // Symbol management permissions
    ViewSymbols = 1 << 4,       // 16
    CreateSymbols = 1 << 5,     // 32
    UpdateSymbols = 1 << 6,     // 64
    DeleteSymbols = 1 << 7,     // 128

    // Strategy management permissions
    ViewStrategies = 1 << 8,    // 256
    CreateStrategies = 1 << 9,  // 512
    UpdateStrategies = 1 << 10, // 1024
    DeleteStrategies = 1 << 11, // 2048
    ExecuteStrategies = 1 << 12,// 4096
    PauseStrategies = 1 << 13,  // 8192

    // Order management permissions
    ViewOrders = 1 << 14,       // 16384
    CreateOrders = 1 << 15,     // 32768
    CancelOrders = 1 << 16,     // 65536
    ModifyOrders = 1 << 17,     // 131072

    // Portfolio management permissions
    ViewPortfolios = 1 << 18,   // 262144
    CreatePortfolios = 1 << 19, // 524288
    UpdatePortfolios = 1 << 20, // 1048576
    DeletePortfolios = 1 << 21, // 2097152

    // Market data permissions
    ViewMarketData = 1 << 22,   // 4194304
    ViewHistoricalData = 1 << 23,// 8388608

    // Metrics permissions
    ViewMetrics = 1 << 24,      // 16777216

    // Alert permissions
    ViewAlerts = 1 << 25,       // 33554432
    ManageAlerts = 1 << 26,     // 67108864

    // Audit log permissions
    ViewAuditLogs = 1 << 27,    // 134217728
    ExportAuditLogs = 1 << 28,  // 268435456

    // User management (admin only)
    ViewUsers = 1 << 29,        // 536870912
    CreateUsers = 1 << 30,      // 1073741824
    UpdateUsers = 1L << 31,     // 2147483648

    // System configuration permissions
    ViewSystemConfig = 1L << 32,    // 4294967296
    UpdateSystemConfig = 1L << 33,  // 8589934592
    ManageApiKeys = 1L << 34,       // 17179869184

    // Combined masks for easy checking domain groups
    AllVenuePermissions = ViewVenues | CreateVenues | UpdateVenues | DeleteVenues,
    AllSymbolPermissions = ViewSymbols | CreateSymbols | UpdateSymbols | DeleteSymbols,
    AllStrategyPermissions = ViewStrategies | CreateStrategies | UpdateStrategies | DeleteStrategies | ExecuteStrategies | PauseStrategies,
    AllOrderPermissions = ViewOrders | CreateOrders | CancelOrders | ModifyOrders,
    AllPortfolioPermissions = ViewPortfolios | CreatePortfolios | UpdatePortfolios | DeletePortfolios,
    AllMarketDataPermissions = ViewMarketData | ViewHistoricalData,
    AllMonitoringPermissions = ViewMetrics | ViewAlerts | ManageAlerts,
    AllAuditPermissions = ViewAuditLogs | ExportAuditLogs,
    AllUserPermissions = ViewUsers | CreateUsers | UpdateUsers,
    AllSystemPermissions = ViewSystemConfig | UpdateSystemConfig | ManageApiKeys,

    // Pre-calculated role bitmasks for zero-allocation evaluation
    Administrator = -1 ,
    Trader = ViewVenues | ViewSymbols | ViewStrategies | ExecuteStrategies | ViewOrders | CreateOrders | CancelOrders | ViewPortfolios | ViewMarketData | ViewMetrics,
    Analyst = ViewVenues | ViewSymbols | ViewStrategies | ViewOrders | ViewPortfolios | ViewMarketData | ViewHistoricalData | ViewMetrics | ViewAuditLogs,
    Viewer = ViewVenues | ViewSymbols | ViewStrategies | ViewOrders | ViewPortfolios | ViewMarketData | ViewMetrics
}
