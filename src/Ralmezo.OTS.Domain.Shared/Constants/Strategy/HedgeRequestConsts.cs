/*
 * Limits a hedge request's cancellation reason to 500 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Strategy;

public static class HedgeRequestConsts
{
    public const int CancellationReasonMaxLength = 500;
}
