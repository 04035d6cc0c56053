/*
 * Trader roles. Empty is 0, while Default is a separate member at 5.
 */
namespace Ralmezo.OTS.Common.Enums.Trading;

public enum TraderRole
{
    Empty,
    Viewer,
    Trader,
    Supervisor,
    Internal,
    Default
}
