/*
 * Limits a risk audit's rejection reason to 500 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Orders;

public static class RiskAuditConsts
{
    public const int RejectionReasonMaxLength = 500;
}
