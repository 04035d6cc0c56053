/*
 * Limits fund transfer notes to 500 characters.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Trading;

public static class FundTransferConsts
{
    public const int NotesMaxLength = 500;
}
