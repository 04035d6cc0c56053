/*
 * Turns a 1-based column number into Excel column letters, and holds fixed OLE colour values for
 * formatting cells through Excel.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Windows.Forms;

namespace Ralmezo.OTS.Excel.Client.Services
{
    public static partial class BoardDataManager
    {
        /// <summary>
        /// Works as base 26 with no zero digit, building letters from right to left; a colIndex of
        /// 0 or below skips the loop and returns an empty string.
        /// </summary>
        private static string GetColumnLetter(int colIndex)
        {
            int dividend = colIndex;
            string columnName = string.Empty;
            while (dividend > 0)
            {
                // The minus one maps remainders to A..Z. For 28: modulo is 1, giving "B", and
                // dividend becomes 1; then modulo is 0, giving "A", so the result is "AB".
                int modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo) + columnName;
                // Subtracting modulo before dividing makes 26 give (26-25)/26 = 0, so the result
                // is "Z" and not "AZ".
                dividend = (dividend - modulo) / 26;
            }
            return columnName;
        }

        // OLE Color conversion (System.Drawing.Color -> Excel RGB)
        private static readonly int OLE_BLACK = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, 0, 0));
        /// <summary>
        /// ColorTranslator.ToOle packs red into the low byte (0x00BBGGRR), which is the colour
        /// integer Excel expects.
        /// </summary>
        private static readonly int OLE_WHITE = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.White);
        private static readonly int OLE_ORANGE = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(233, 113, 50));
        private static readonly int OLE_ORANGE_LIGHTER = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(251, 226, 213));
        private static readonly int OLE_ORANGE_LIGHT = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(247, 199, 172));

        private static readonly int OLE_BOLETA_BLUE_HEADER = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(180, 205, 235));
        private static readonly int OLE_BOLETA_BLUE_BODY = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(215, 230, 250));
        private static readonly int OLE_BOLETA_BLUE_TEXT = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(25, 55, 95));

        private static readonly int OLE_BOLETA_ORANGE_HEADER = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(245, 205, 185));
        private static readonly int OLE_BOLETA_ORANGE_BODY = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(255, 235, 225));
        private static readonly int OLE_BOLETA_ORANGE_TEXT = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(105, 45, 15));
    }
}
