/*
 * Limits and defaults for orders: length limits for IDs and reason texts, a retry ceiling of 5,
 * and an execution timeout that defaults to 5 minutes with a 60-minute maximum.
 */
using Ralmezo.OTS.Common.Enums.Orders;

namespace Ralmezo.OTS.Domain.Shared.Constants.Orders;

public static class OrderConsts
{
    public const int ClientOrderIdMaxLength = 50;
    public const int VenueOrderIdMaxLength = 50;
    public const TimeInForce DefaultTimeInForce = TimeInForce.Day;
    public const int CancellationReasonMaxLength = 500;
    public const int RejectionReasonMaxLength = 500;
    public const int FailureReasonMaxLength = 500;
    public const int OnErrorReasonMaxLength = 500;
    public const int MaxRetryCount = 5;
    public const int DefaultExecutionTimeoutMinutes = 5;
    public const int MaxExecutionTimeoutMinutes = 60;
}
