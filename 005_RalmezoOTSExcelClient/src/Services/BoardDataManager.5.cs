namespace Ralmezo.OTS.Excel.Client.Services;

public static partial class BoardDataManager
{
}
