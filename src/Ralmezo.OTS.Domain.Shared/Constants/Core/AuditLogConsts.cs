/*
 * Length limits for audit log keys (100) and descriptions (500).
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Core;

public static class AuditLogConsts
{
    public const int KeyMaxLength = 100;
    public const int DescriptionMaxLength = 500;
}
