/*
 * Success-or-failure result that callers can build only through its two factories, because the
 * constructor and setters are private.
 */
namespace Ralmezo.OTS.Application.Contracts.RiskManagement;

public sealed class RmsIntegrationResponse
{
    public bool IsSuccess { get; private set; }

    public string RejectReason { get; private set; }

    private RmsIntegrationResponse() { }

    /// <summary>
    /// RejectReason is left null on success, so read it only when IsSuccess is false.
    /// </summary>
    public static RmsIntegrationResponse Success() => new RmsIntegrationResponse
    {
        IsSuccess = true
    };

    public static RmsIntegrationResponse Failure(string rejectReason) => new RmsIntegrationResponse
    {
        IsSuccess = false,
        RejectReason = rejectReason
    };
}
