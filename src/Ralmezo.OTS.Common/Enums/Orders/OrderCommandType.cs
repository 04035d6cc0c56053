/*
 * Commands on an existing order; Cancel is 0, the default.
 */
namespace Ralmezo.OTS.Common.Enums.Orders;

public enum OrderCommandType
{
    Cancel = 0,
    Modify = 1
}
