using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;

namespace telteZo.Helpers
{
    public static class ExcelHelpers
    {
        /// <summary>
        /// Whether Excel is in cell edit mode. Excel refuses to change Interactive while a cell is
        /// being edited, so writing the value it already has fails exactly then.
        /// </summary>
        public static bool IsEditing(Excel.Application xlApp)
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
        public static Excel.Range GetRangeFromClipboard()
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

                Excel.Application xlApp = (Excel.Application)Marshal.GetActiveObject("Excel.Application");
                Excel.Workbook workbook = xlApp.Workbooks[book];
                Excel.Worksheet worksheet = (Excel.Worksheet)workbook.Worksheets[sheet];
                string address = (string)xlApp.ConvertFormula(parts[2], Excel.XlReferenceStyle.xlR1C1, Excel.XlReferenceStyle.xlA1);
                Excel.Range range = worksheet.Range[address];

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
