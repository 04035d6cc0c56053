/*
 * Length limits for a trader's name, email and document fields.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Trading;

public static class TraderConsts
{
    public const int NameMaxLength = 100;
    public const int EmailMaxLength = 255;
    public const int DocumentMaxLength = 20;
}
