namespace Ralmezo.OTS.Excel.Client.Services;

public static partial class BoardDataManager
{
    /// <summary>
    /// Colours the audit sheet's blocks: the order fields (rows 1 to 2 + fieldCount) and the fills
    /// table in blue, the modify (rows 18-24) and cancel (rows 26-30) blocks in orange.
    /// </summary>
    private static void ApplyVerticalAuditTheme(dynamic sheet, int fieldCount)
    {
        StyleBlock(sheet, 1, 1, 1, 2, OLE_BOLETA_BLUE_HEADER, OLE_BOLETA_BLUE_TEXT, bold: true);
        StyleBlock(sheet, 2, 1, 2 + fieldCount, 2, OLE_BOLETA_BLUE_BODY, OLE_BOLETA_BLUE_TEXT, bold: false);
        StyleBlock(sheet, 18, 1, 18, 2, OLE_BOLETA_ORANGE_HEADER, OLE_BOLETA_ORANGE_TEXT, bold: true);
        StyleBlock(sheet, 19, 1, 24, 2, OLE_BOLETA_ORANGE_BODY, OLE_BOLETA_ORANGE_TEXT, bold: false);
        StyleBlock(sheet, 26, 1, 26, 2, OLE_BOLETA_ORANGE_HEADER, OLE_BOLETA_ORANGE_TEXT, bold: true);
        StyleBlock(sheet, 27, 1, 30, 2, OLE_BOLETA_ORANGE_BODY, OLE_BOLETA_ORANGE_TEXT, bold: false);
        StyleBlock(sheet, 1, 4, 2, 7, OLE_BOLETA_BLUE_HEADER, OLE_BOLETA_BLUE_TEXT, bold: true);
    }

    private static void StyleBlock(dynamic sheet, int top, int left, int bottom, int right, int fill, int text, bool bold)
    {
        dynamic block = sheet.Range[sheet.Cells[top, left], sheet.Cells[bottom, right]];
        block.Interior.Color = fill;
        block.Font.Color = text;
        block.Font.Bold = bold;
        block.Borders.Color = OLE_WHITE;
        block.Borders.Weight = 2; // xlThin
    }
}
