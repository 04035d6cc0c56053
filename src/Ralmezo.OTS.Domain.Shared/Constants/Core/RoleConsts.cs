/*
 * Length limits for role names (100) and descriptions (500).
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Core;

public static class RoleConsts
{
    public const int NameMaxLength = 100;
    public const int DescriptionMaxLength = 500;
}
