using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using ExcelDna.Integration;

namespace Ralmezo.OTS.Excel.Client.Services
{
    [SupportedOSPlatform("windows")]
    public static partial class BoardDataManager
    {
        /// <summary>
        /// Builds a per-order audit sheet from the OrderId in the active cell, or activates the
        /// existing sheet for that order instead of building a second one.
        /// </summary>
        public static void CreateFillBoard()
        {
            // Sheet edits run as a queued macro so the COM calls happen on Excel's main thread in
            // a context that allows changing the workbook.
            ExcelAsyncUtil.QueueAsMacro(() =>
            {
                try
                {
                    // 1. Acquire stable references to the active environment context.
                    dynamic app = ExcelDnaUtil.Application;
                    dynamic originalSheet = app.ActiveSheet;
                    dynamic selectedCell = app.ActiveCell;

                    // 2. Extract and define the execution anchor GUID (OrderId).
                    string activeCellValue = selectedCell.Value?.ToString() ?? string.Empty;

                    // Guid.TryParse is the real gate; the length check only rejects short values
                    // before parsing, and a non-GUID here would otherwise name a sheet and feed
                    // every formula below.
                    if (string.IsNullOrWhiteSpace(activeCellValue) ||
                        activeCellValue.Length < 32 ||
                        !Guid.TryParse(activeCellValue, out _))
                    {
                        app.StatusBar = "CRITICAL: Select the exact cell containing the OrderId GUID before pressing Fills Board.";
                        return;
                    }

                    app.StatusBar = $"Creating dedicated execution audit sheet for Order: {activeCellValue}...";

                    // =========================================================================
                    // 3. DEDICATED AUDIT SHEET
                    // =========================================================================
                    dynamic workbook = app.ActiveWorkbook;
                    dynamic sheets = workbook.Worksheets;

                    // Name the audit board after the OrderId's first 25 hex digits, as many as
                    // Excel's 31-character sheet names leave room for, so two orders share a board
                    // only when all 25 digits match.
                    string newSheetName = $"Audit_{Guid.Parse(activeCellValue).ToString("N").Substring(0, 25).ToUpperInvariant()}";

                    // Check if this specific order audit board already exists; if so, switch to it
                    dynamic targetSheet;
                    try
                    {
                        // Indexing Worksheets by a missing name throws, so the catch below doubles
                        // as the "not found" branch.
                        targetSheet = sheets[newSheetName];
                        targetSheet.Activate();
                        app.StatusBar = $"Switching view context to existing board: {newSheetName}";
                        // An existing board is left untouched; its layout is not rebuilt or
                        // refreshed.
                        return;
                    }
                    catch
                    {
                        // Board does not exist; add a new sheet right after the current one
                        targetSheet = sheets.Add(After: originalSheet);
                        targetSheet.Name = newSheetName;
                    }

                    // =========================================================================
                    // SHEET UI CONFIGURATION & VERTICAL MATRIX MAPPING
                    // =========================================================================
                    targetSheet.Cells[1, 1].Value = "ORDER";

                    // Merging only A1:B1 leaves the rest of the header row free for the fills
                    // table in columns D to G.
                    targetSheet.Range[targetSheet.Cells[1, 1], targetSheet.Cells[1, 2]].Merge();

                    targetSheet.Cells[2, 1].Value = "OrderId";
                    targetSheet.Cells[2, 2].Value = activeCellValue;

                    string[] fieldKeys = {
                        "FIELD_ORDER_STRATEGY()", "FIELD_ORDER_PORTFOLIO()", "FIELD_ORDER_CLORDID()",
                        "FIELD_ORDER_VENUE()", "FIELD_ORDER_TICKER()", "FIELD_ORDER_SIDE()",
                        "FIELD_ORDER_TYPE()", "FIELD_ORDER_PRICE()", "FIELD_ORDER_QTY()",
                        "FIELD_ORDER_EXECUTED_QTY()", "FIELD_ORDER_AVG_PRICE()", "FIELD_ORDER_STATUS()",
                        "FIELD_ORDER_ACTIVE()", "FIELD_ORDER_TEXT()"
                    };

                    // Field rows start at 3 because rows 1 and 2 hold the title and OrderId; the
                    // 14 keys fill rows 3 to 16, which the fixed row references below depend on.
                    for (int i = 0; i < fieldKeys.Length; i++)
                    {
                        int rowIndex = i + 3;
                        targetSheet.Cells[rowIndex, 1].Formula2 = "=" + fieldKeys[i];
                        // B$2 anchors every watch formula to the OrderId cell, while A{rowIndex}
                        // picks up the field key written in the same row.
                        targetSheet.Cells[rowIndex, 2].Formula2 = $"=OTS_WATCH_ORDER(B$2, A{rowIndex})";
                    }

                    // =========================================================================
                    // 4. LIVE MODIFY SECTION (Vertical Mapping)
                    // =========================================================================
                    targetSheet.Cells[18, 1].Value = "MODIFY ORDER";
                    dynamic modifyHeaderRange = targetSheet.Range[targetSheet.Cells[18, 1], targetSheet.Cells[18, 2]];
                    modifyHeaderRange.Merge();

                    targetSheet.Cells[19, 1].Value = "New Quantity";
                    // B11 is the 9th key, FIELD_ORDER_QTY, so the modify quantity starts at the
                    // live order quantity; reordering fieldKeys silently changes this source.
                    targetSheet.Cells[19, 2].Formula2 = "=B$11";

                    targetSheet.Cells[20, 1].Value = "New Price";
                    // B10 is the 8th key, FIELD_ORDER_PRICE, giving the live price as the default
                    // new price.
                    targetSheet.Cells[20, 2].Formula2 = "=B$10";

                    targetSheet.Cells[21, 1].Value = "Reason";
                    targetSheet.Cells[21, 2].Formula2 = "TRADER MODIFY REQUEST ON DMA SHEET";

                    targetSheet.Cells[22, 1].Value = "Trigger";
                    targetSheet.Cells[22, 2].Value = false;

                    targetSheet.Cells[23, 1].Value = "Formula";
                    // The arguments are fixed cells: B22 trigger, B2 OrderId, B6 and B7 venue and
                    // ticker, B15 active flag, B21 reason, B24 result; moving any row breaks this call.
                    targetSheet.Cells[23, 2].Formula2 = "=OTS_DMA_MODIFY_ORDER(B22, B2, B6, B7, B19, B20, B15, B21, B24)";

                    targetSheet.Cells[24, 1].Value = "Result";
                    // The result cell is passed into the formula above, so it must stay at B24.
                    targetSheet.Cells[24, 2].Value = "#WAITING_EXECUTION";

                    // =========================================================================
                    // 5. LIVE CANCEL SECTION (Vertical Mapping)
                    // =========================================================================
                    targetSheet.Cells[26, 1].Value = "CANCEL ORDER";
                    dynamic cancelHeaderRange = targetSheet.Range[targetSheet.Cells[26, 1], targetSheet.Cells[26, 2]];
                    cancelHeaderRange.Merge();

                    targetSheet.Cells[27, 1].Value = "Reason";
                    targetSheet.Cells[27, 2].Formula2 = "TRADER CANCEL REQUEST ON DMA SHEET";

                    targetSheet.Cells[28, 1].Value = "Trigger";
                    targetSheet.Cells[28, 2].Value = false;

                    targetSheet.Cells[29, 1].Value = "Formula";
                    // Uses B28 trigger, B27 reason and B30 result, plus the same B2, B6, B7 and
                    // B15 (active flag) fields as modify.
                    targetSheet.Cells[29, 2].Formula2 = "=OTS_DMA_CANCEL_ORDER(B28, B2, B6, B7, B15, B27, B30)";

                    targetSheet.Cells[30, 1].Value = "Result";
                    targetSheet.Cells[30, 2].Value = "#WAITING_EXECUTION";

                    // =========================================================================
                    // 6. EXECUTION FILLS TABLE
                    // =========================================================================
                    targetSheet.Cells[1, 4].Value = "FILLS";
                    dynamic fillsHeaderRange = targetSheet.Range[targetSheet.Cells[1, 4], targetSheet.Cells[1, 7]];
                    fillsHeaderRange.Merge();

                    targetSheet.Cells[2, 4].Value = "ExecutionId";
                    targetSheet.Cells[2, 5].Value = "LastPrice";
                    targetSheet.Cells[2, 6].Value = "LastQty";
                    targetSheet.Cells[2, 7].Value = "Timestamp";

                    // The OrderId is embedded as a literal rather than referencing B2, so editing
                    // B2 does not retarget the fills table.
                    targetSheet.Cells[3, 4].Formula2 = $"=OTS_ORDER_WATCH_FILLS(\"{activeCellValue}\")";

                    // Force recalculation once to resolve array spillovers
                    app.Calculate();

                    // =========================================================================
                    // 7. THEME & COLUMN WIDTHS
                    // =========================================================================

                    ApplyVerticalAuditTheme(targetSheet, fieldKeys.Length);

                    // Force optimal 20.0 character width for data keys
                    // Widths are set after the theme so these values take precedence over any
                    // widths it applies.
                    targetSheet.Columns["A"].ColumnWidth = 20;

                    // Force optimal 40.0 character width for the live values
                    targetSheet.Columns["B"].ColumnWidth = 40;

                    // Standard 15.0 width for the fills columns
                    targetSheet.Columns["D"].ColumnWidth = 15;
                    targetSheet.Columns["E"].ColumnWidth = 15;
                    targetSheet.Columns["F"].ColumnWidth = 15;
                    targetSheet.Columns["G"].ColumnWidth = 22; // Accommodates full timestamps

                    // Setting StatusBar to false hands the status bar back to Excel instead of
                    // leaving the last message shown.
                    app.StatusBar = false;
                }
                catch (Exception ex)
                {
                    // Excel is fetched again here because the app variable in the try block is out
                    // of scope in this handler.
                    dynamic app = ExcelDnaUtil.Application;
                    app.StatusBar = "CRITICAL ISOLATED FILL SHEET ENGINE ERROR: " + ex.Message;
                }
            });
        }
    }
}
