namespace Ralmezo.OTS.Common.Enums.Monitoring;

/// <summary>
/// Defines the different types of alerts in the system.
/// </summary>
public enum AlertType
{
    /// <summary>
    /// Values follow declaration order, e.g. Generic is 1 and SystemAlert is 23. Inserting into any
    /// group renumbers every later alert type.
    /// </summary>
    Empty = 0,
    Generic,                // Generic alert type for cross bounded context.
    
    // Venue Connection
    VenueConnectionLost,    // Wallet lost connection with a venue.
    VenueOffline,           // Wallet is offline with a venue.
    VenueUnavailable,       // Wallet is unavailable for a venue.

    // Reconnecting
    HighReconnectAttempts,  // Wallet is having difficulties connecting with a venue.
    
    // Service/Connectors
    VenueOrderManagementIssue,  // OrderManagement service issue on a venue.
    VenueConnectionManagerIssue,// ConnectionManager issue to a venue.
    VenueWalletManagerIssue,    // WalletManager issue on a venue.
    VenueAuthenticatorIssue,    // Authenticator issue on a venue.
    VenueInfoServiceIssue,      // Info issue on a venue.
    VenueMarketDataIssue,       // MarketData issue on a venue.
    
    // Latency & Time
    HighMarketDataLatency,      // Market Data issue on a venue.
    CriticalMarketDataLatency,  // Market Data latency is critically high.
    ClockSkewDetected,          // Clock difference between OTS and Venue is high.
    
    // System & Engine Health
    StrategyEngineUnhealthy,    // Strategy Engine service is unhealthy.
    TradingEngineCritical,      // Trading Engine service is in a critical state.
    MonitoringLoopError,        // Monitoring loop crashed.
    AggregationLoopError,       // Aggregation loop crashed.

    // Execution & Risk
    CriticalOrderMismatch,      // Order state mismatch between OTS and Venue.
    PreTradeRiskViolation,      // Pre-trade risk check failed.
    ExcessiveSlippage,          // Price moved excessively between decision and execution.
    MaxDrawdownExceeded,        // Max drawdown limit exceeded.
    /// <summary>
    /// This is the last member. New alert types appended after it keep the existing numbers.
    /// </summary>
    SystemAlert,                // Abstract system alert.
}
