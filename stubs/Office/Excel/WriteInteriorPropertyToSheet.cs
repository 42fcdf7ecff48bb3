// Stand-in for the macro WriteInteriorPropertyToSheet of rendavoMapWizard.xlam, the MapWizard's Excel add-in, which the
// repository lacks (a blank placeholder of that name ships beside the program): Application.Run runs it while that
// workbook is open. On the active sheet, for each row from firstRow to lastRow, it writes the fill of the cell in the
// source column into the target column: property 1 = colour, 2 = pattern, 3 = pattern colour.
using System;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    internal static class WriteInteriorPropertyToSheet
    {
        internal const string Workbook = "rendavoMapWizard.xlam";
        internal const string Macro = Workbook + "!WriteInteriorPropertyToSheet";

        internal static object Run(Application app, object[] args)
        {
            int source = Convert.ToInt32(args[0]), target = Convert.ToInt32(args[1]), firstRow = Convert.ToInt32(args[2]), lastRow = Convert.ToInt32(args[3]), property = Convert.ToInt32(args[4]);
            // The active sheet: that of the last workbook opened; an add-in workbook (.xlam) opens hidden and never becomes active.
            var sheet = app.Workbooks.Items.Last(w => !w.Name.EndsWith(".xlam", StringComparison.OrdinalIgnoreCase)).Worksheets[1];
            for (int r = firstRow; r <= lastRow; r++)
            {
                var interior = sheet.Cells[r, source].Interior;
                sheet.Cells[r, target].Value = property == 1 ? interior.Color : property == 2 ? interior.Pattern : interior.PatternColor;
            }
            return null;
        }
    }
}
