using System;
using System.Collections.Generic;
using System.Windows;

namespace Components.UI.Macros
{
    /// <summary>
    /// Reads what the macro grid's copy puts on the clipboard back into cells.
    /// </summary>
    internal static class MacroClipboardHelper
    {
        /// <summary>
        /// The clipboard's text as rows of cells: one row a line, cells split on tabs, the form a
        /// DataGrid copy (and a spreadsheet) leaves. Null when the clipboard holds no text.
        /// </summary>
        public static List<string[]> ParseClipboardData()
        {
            if (!Clipboard.ContainsText())
            {
                return null;
            }

            List<string> lines = new List<string>(Clipboard.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None));
            // A copy ends every row with a line break, which leaves one empty line at the end.
            if (lines.Count > 0 && lines[lines.Count - 1].Length == 0)
            {
                lines.RemoveAt(lines.Count - 1);
            }

            List<string[]> rows = new List<string[]>();
            foreach (string line in lines)
            {
                rows.Add(line.Split('\t'));
            }

            return rows.Count > 0 ? rows : null;
        }
    }
}
