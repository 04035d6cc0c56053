/*
 * Transfer routes between account types, external wallets and sub-accounts, plus payments. Empty
 * is 0 and TaxPayment is last at 10.
 */
namespace Ralmezo.OTS.Common.Enums.Wallet;

public enum TransferType
{
    Empty,
    SpotToMargin,           
    MarginToSpot,           
    SpotToFutures,          
    FuturesToSpot,          
    InternalRebalancing,    
    ToExternalWallet,     
    FromExternalWallet,    
    SubAccountTransfer,    
    InterestPayment,        
    TaxPayment              
}
