// Stand-in for Microsoft.Office.Interop.Excel.Workbook.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook : _Workbook
    {
        public Workbook(Application app, CellGrid first) : base(app, first)
        {
            app.Workbooks.Items.Add(this);
        }
    }
}
