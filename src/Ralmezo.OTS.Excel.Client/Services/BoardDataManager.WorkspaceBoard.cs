/*
 * Queues an Excel macro that writes a spilling formula into the active cell, recalculates, then
 * builds a styled board around the spill. It inserts a banner row above the spill, then merges and
 * colours it, and styles the header row and data body in orange tints before setting column
 * widths. All sheet work runs inside that one queued macro, and any failure is reported only on
 * the status bar.
 */
using System;
using ExcelDna.Integration;

namespace Ralmezo.OTS.Excel.Client.Services
{
    public static partial class BoardDataManager
    {
        /// <summary>
        /// Internal helper that injects the clean formula framework onto the active cell.
        /// </summary>
        private static void DeployWorkspaceBoard(string formula, string headerTitle, int totalColumns)
        {
            // The lambda runs later in a macro context where Excel accepts sheet edits, so this
            // method returns without a result and without surfacing errors.
            ExcelAsyncUtil.QueueAsMacro(() =>
            {
                try
                {
                    dynamic excelApp = ExcelDnaUtil.Application;
                    dynamic activeCell = excelApp.ActiveCell;
                    dynamic activeSheet = excelApp.ActiveSheet;

                    int baseRow = activeCell.Row;
                    int baseCol = activeCell.Column;

                    excelApp.StatusBar = $"Deploying {headerTitle} Telemetry Board...";

                    // --- Spill formula ---
                    activeCell.Formula2 = formula;
                    // Recalculating first lets SpillingToRange reflect the formula's real spill
                    // size.
                    excelApp.Calculate();

                    // Extract spill window details to compute the bounding block
                    dynamic spillRange = activeCell.SpillingToRange;
                    // When there is no spill range, 50 rows are assumed. For example, a 20-row
                    // spill at row 5 gives lastRow 24.
                    int spillRows = (spillRange != null) ? Convert.ToInt32(spillRange.Rows.Count) : 50;
                    int lastRow = baseRow + spillRows - 1;

                    // --- Banner row above the spilled headers ---
                    dynamic headerRange = activeSheet.Range[activeSheet.Cells[baseRow, baseCol], activeSheet.Cells[baseRow, baseCol + totalColumns - 1]];
                    // Shifting cells down pushes the whole spill one row lower, so the later row
                    // numbers add one. In the example, the spill moves to rows 6–25.
                    headerRange.Insert(-4121, Type.Missing); // xlShiftDown

                    // Apply professional typography styling properties on top row layout
                    activeSheet.Cells[baseRow, baseCol].Value = headerTitle.ToUpperInvariant();

                    // The banner range is re-read at the same address, which now refers to the
                    // newly inserted empty row.
                    dynamic bannerRange = activeSheet.Range[activeSheet.Cells[baseRow, baseCol], activeSheet.Cells[baseRow, baseCol + totalColumns - 1]];
                    bannerRange.Merge();

                    // --- Data body below the column headers ---
                    string firstColLetter = GetColumnLetter(baseCol);
                    string lastColLetter = GetColumnLetter(baseCol + totalColumns - 1);
                    // In the example, the data body is rows 7–25: the row under the spilled
                    // headers through the shifted last row.
                    int dataStartRow = baseRow + 2;
                    int dataEndRow = lastRow + 1;

                    // This address is built in A1 style from column letters, unlike the
                    // Cells-based ranges above.
                    dynamic dataBodyRange = activeSheet.Range[$"{firstColLetter}{dataStartRow}:{lastColLetter}{dataEndRow}"];
                    dataBodyRange.Font.Name = "Aptos Narrow";
                    dataBodyRange.Font.Size = 10;
                    dataBodyRange.Font.Bold = false;
                    dataBodyRange.Font.Italic = false;
                    // Removes any conditional formatting already in the data body.
                    dataBodyRange.FormatConditions.Delete();

                    // Enforce corporate nested Orange palette background tints
                    bannerRange.Font.Name = "Aptos Narrow";
                    bannerRange.Font.Size = 12;
                    bannerRange.Interior.Color = OLE_ORANGE;
                    bannerRange.Font.Color = OLE_WHITE;
                    bannerRange.Font.Bold = true;
                    bannerRange.Font.Italic = true;
                    bannerRange.HorizontalAlignment = -4108; // xlCenter

                    // Column header row directly beneath the title bar
                    int dataHeaderRow = baseRow + 1;
                    dynamic dataHeaderRange = activeSheet.Range[activeSheet.Cells[dataHeaderRow, baseCol], activeSheet.Cells[dataHeaderRow, baseCol + totalColumns - 1]];

                    dataHeaderRange.Font.Name = "Aptos Narrow";
                    dataHeaderRange.Font.Size = 10;
                    dataHeaderRange.Interior.Color = OLE_ORANGE_LIGHTER;
                    dataHeaderRange.Font.Bold = true;
                    dataHeaderRange.Font.Italic = true;

                    // Separate the header cells with thin white borders
                    dataHeaderRange.Borders.Color = OLE_WHITE;
                    dataHeaderRange.Borders.Weight = 2; // xlThin

                    // Adjust column widths target components seamlessly
                    for (int c = 0; c < totalColumns; c++)
                    {
                        int currentCol = baseCol + c;
                        // This sets the width of entire worksheet columns, so other content in
                        // those columns changes width too.
                        activeSheet.Columns[currentCol].ColumnWidth = 12;
                    }

                    // Setting false hands the status bar back to Excel.
                    excelApp.StatusBar = false;
                }
                catch (Exception ex)
                {
                    // The inner catch keeps a failing status-bar write from escaping the queued
                    // macro.
                    try { ((dynamic)ExcelDnaUtil.Application).StatusBar = $"CRITICAL BOARD ERROR: {ex.Message}"; } catch { }
                }
            });
        }
    }
}
