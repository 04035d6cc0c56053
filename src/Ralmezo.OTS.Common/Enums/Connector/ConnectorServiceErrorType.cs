namespace Ralmezo.OTS.Common.Enums.Connector;

/// <summary>
/// Specifies the types of errors that can occur within a connector service.
/// </summary>
/// <remarks>
/// The ConnectorServiceErrorType enum is used to categorize errors related to connectivity,
/// subscriptions, data handling, and internal processing in a connectivity service.
/// </remarks>
public enum ConnectorServiceErrorType
{
    // Transport/Connectivity Errors
    ConnectionLost,         // Disconnection and internet connection lost
    /// <summary>
    /// ConnectionLost above is 0, so an error type left unset reads as a lost connection.
    /// </summary>
    TimeoutError,           // Timeout-related errors
    ApiError,               // Generic API error
    UnknownError,           // Unclassified or unknown errors

    // API Feedback Mappings
    SymbolNotFound,         // Invalid or unsupported trading instrument
    RateLimitExceeded,      // Server-side rate limit throttle violation
    AuthenticationError,    // API key permission problems

    // Subscription Errors
    SubscriptionFailed,     // Subscription to a service failed

    // Data Errors
    DataCorrupted,          // Data stream corrupted or unreadable

    // Internal Processing Errors
    SymbolsLoadFailed,      // Failures in parsing or initial download of markets
    TradingRulesLoadFailed, // Failures in constraint enumeration
    AssetsLoadFailed,       // Currency assets loading issues
    ServerTimeSyncFailed,   // Cannot perform latency time check
    DeserializationFailed,  // Runtime crash serializing core DTO
    ConstraintViolation,    // Venue live state order checks failure

    // OMS Specific
    OrderRequestValidationFailed, // Order request failed validation
    OrderPlacementFailed,         // Failure while sending a new order to the venue
    OrderReplacementFailed,       // Failure while replacing an existing order
    OrderCancellationFailed,      // Failure while cancelling an existing order
    UserDataStreamError,          // Issue handling account updates/execution reports
    /// <summary>
    /// This is a separate value from the wallet-group InsufficientFunds. This one concerns local
    /// free balance.
    /// </summary>
    InsufficientBalance,          // Local state holds insufficient free balance to fulfill trade
    InvalidOrderParameters,       // Type-specific arguments missing (e.g. Limit without price)
    PermissionDenied,             // Account lacks capability for asset type or command

    // WMS Specific
    WithdrawalFailed,
    InvalidAddress,
    DepositAddressGenerationFailed,
    BalanceQueryFailed,
    HistoryQueryFailed,
    TransferFailed,             // Internal transfer errors
    InsufficientFunds,

    // URMS Specific
    BalanceUpdateFailed,
    PositionUpdateFailed,
    SynchronizationFailed       // Bringing local state in-sync with venue data stream
}
