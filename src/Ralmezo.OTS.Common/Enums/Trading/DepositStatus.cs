/*
 * Deposit lifecycle states; Empty is 0 and Reproved is last at 7.
 */
namespace Ralmezo.OTS.Common.Enums.Trading;

public enum DepositStatus
{
    Empty,
    AwaitingApproval,
    Pending,
    Processing,
    Completed,
    Failed,
    Cancelled,
    Reproved
}
