using Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace telteZo.Helpers
{
    public static class ExcelHelpers
    {
        /// <summary>
        /// Whether Excel is in cell edit mode. Excel refuses to change Interactive while a cell is
        /// being edited, so writing the value it already has fails exactly then.
        /// </summary>
        public static bool IsEditing(Application xlApp)
        {
            try
            {
                xlApp.Interactive = xlApp.Interactive;
                return false;
            }
            catch (COMException)
            {
                return true;
            }
        }

        /// <summary>
        /// The range copied in a running Excel, read from the clipboard's "Link" data
        /// ("Excel\0[Book]Sheet\0R1C1:R2C3\0"); null when the clipboard holds no Excel range or
        /// Excel is not running.
        /// </summary>
        public static Range GetRangeFromClipboard()
        {
            try
            {
                if (!(System.Windows.Forms.Clipboard.GetData("Link") is MemoryStream stream)) return null;

                string[] parts = Encoding.Default.GetString(stream.ToArray()).Split('\0');
                if (parts.Length < 3 || !parts[0].Equals("Excel", StringComparison.OrdinalIgnoreCase)) return null;

                string topic = parts[1];
                int open = topic.LastIndexOf('['), close = topic.LastIndexOf(']');
                if (open < 0 || close < open) return null;
                string book = topic.Substring(open + 1, close - open - 1);
                string sheet = topic.Substring(close + 1);

                Application xlApp = (Application)System.Runtime.InteropServices.Marshal.GetActiveObject("Excel.Application");
                Workbook workbook = xlApp.Workbooks[book];
                Worksheet worksheet = (Worksheet)workbook.Worksheets[sheet];
                string address = (string)xlApp.ConvertFormula(parts[2], XlReferenceStyle.xlR1C1, XlReferenceStyle.xlA1);
                Range range = worksheet.Range[address];

                Marshal.ReleaseComObject(worksheet);
                Marshal.ReleaseComObject(workbook);
                Marshal.ReleaseComObject(xlApp);
                return range;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return null;
            }
        }
    }
}
