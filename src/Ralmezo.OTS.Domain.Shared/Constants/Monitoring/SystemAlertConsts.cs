/*
 * Length limits for a system alert's code, message and related entity type.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Monitoring;

public static class SystemAlertConsts
{
    public const int AlertCodeMaxLength = 50;
    public const int MessageMaxLength = 1000;
    public const int RelatedEntityTypeMaxLength = 100;
}
