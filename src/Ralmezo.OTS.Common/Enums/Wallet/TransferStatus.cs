/*
 * Transfer lifecycle states, running from Draft through approval and venue submission to an
 * outcome. Empty is 0 and PartiallyCompleted is last at 10.
 */
namespace Ralmezo.OTS.Common.Enums.Wallet;

public enum TransferStatus
{
    Empty, 
    Draft,                  
    PendingApproval,        
    Approved,               
    SubmittedToVenue,       
    Processing,             
    Completed,              
    Failed,                 
    Cancelled,              
    Reversed,               
    PartiallyCompleted      
}
