/*
 * Trader account states; Empty is 0, so it is the default value.
 */
namespace Ralmezo.OTS.Common.Enums.Trading;

public enum TraderStatus
{
    Empty,
    Active,
    Suspended,
    Blocked,
    Deactivated
}
