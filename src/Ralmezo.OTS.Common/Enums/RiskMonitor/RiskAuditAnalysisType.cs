namespace Ralmezo.OTS.Common.Enums.RiskMonitor;

/// <summary>
/// The macro-level intent of the potential action being evaluated.
/// </summary>
public enum RiskAuditAnalysisType
{
    /// <summary>
    /// Empty is 0, so an unset analysis type names no action.
    /// </summary>
    Empty = 0,
    PlaceOrder,
    ModifyOrder,
    CancelOrder
}
