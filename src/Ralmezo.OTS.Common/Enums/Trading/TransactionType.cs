namespace Ralmezo.OTS.Common.Enums.Trading;

public enum TransactionType
{
    /// <summary>
    /// Empty is 0. Buy is 1, Sell is 2, and Tax is 11 by position.
    /// </summary>
    Empty,

    // Trading Transaction
    Buy,
    Sell, 

    // Capital Operation
    Deposit,
    Withdrawal,
        
    // Internal Allocation
    TransferOut,
    TransferIn,

    // Operational Event
    // (PNL arrives in the open position)
    Fee,      
    Dividend, 
    Adjustment,
    Interest, 
    Tax       
}
