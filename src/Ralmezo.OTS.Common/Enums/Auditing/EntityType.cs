namespace Ralmezo.OTS.Common.Enums.Auditing;

/// <summary>
/// Types of entities that can be audited in the system
/// </summary>
public enum EntityType
{
    /// <summary>
    /// Values are implicit and follow declaration order: Venue is 1 and SystemConfiguration is 43.
    /// Inserting into the middle of a group renumbers every later member, so append new entities at
    /// the end.
    /// </summary>
    Empty = 0,
    
    // Configuration & Initialization
    Venue,
    VenueConnectivityConfig,
    Symbol,
    VenueSymbol,
    SymbolMapping,
    AssetInfo,
    FeeInfo,
    AccountInfo,
    
    // Trader Management & Volume Risk Control
    Trader,
    TraderPermission,
    DailyAllocation,
    
    // Capital Mobility
    Deposit,
    Withdrawal,
    TradingAccount,
    
    // Strategy & Template Management
    Strategy,
    StrategyInstance,
    StrategyParameter,
    StrategyMetric,
    StrategyExecution,
    StrategyLeg,
    StrategyRiskParameters,
    
    // Market Monitoring
    Ticker,
    AggregatedTicker,
    OrderBook,
    OrderBookLevel,
    AggregatedOrderBook,
    AggregatedOrderBookLevel,
    Candlestick,
    Trade,
    
    // Performance Monitoring, Alerts & Health
    PerformanceMetric,
    SystemAlert,
    HealthCheck,
    
    // Order Management & Lifecycle
    Order,
    OrderExecution,
    OrderLog,
    
    // Portfolio, Positions & Balances
    Portfolio,
    Position,
    Balance,
    
    // Security, Audit & Compliance
    OrderRequest,
    User,
    Role,
    ApiKey,
    SystemConfiguration
}
