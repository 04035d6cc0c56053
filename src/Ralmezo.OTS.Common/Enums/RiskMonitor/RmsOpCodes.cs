/*
 * One-byte operation codes for risk management messages.
 */
namespace Ralmezo.OTS.Common.Enums.RiskMonitor;

public enum RmsOpCodes : byte
{
    NewTraderPermissions = 0x01,
    UpdateTraderPermissions = 0x02,
    ProcessIncrementalCashMovement = 0x03,
    TransferAssetInventoryBookToBook = 0x04,
    ApplyMarkToMarketSettlement = 0x05,
    UpdateSingleInstrumentMarginFactor = 0x06,
    ValidateNetMarketExposureBoundary = 0x07,
    ExecuteSessionalRolloverReset = 0x08,
    AdjustActiveAssetInventory = 0x09,
    /// <summary>
    /// The values are hexadecimal, so 0x10 is 16. The codes 10 through 15 belong to no member.
    /// </summary>
    UpdateTraderPortfolioAssignments = 0x10,
    ProvisionNewPortfolioContainer = 0x11,
    ActivatePortfolioValidationNode = 0x12,
    SuspendPortfolioValidationNode = 0x13
}
