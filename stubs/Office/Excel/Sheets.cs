// Stand-in for Microsoft.Office.Interop.Excel.Sheets: the worksheets of a workbook, 1-based, by index or name.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Sheets : ComCollection<Worksheet>
    {
        private readonly _Workbook workbook;

        internal Sheets(_Workbook workbook) { this.workbook = workbook; }

        internal override string NameOf(Worksheet item) => item.Name;

        public Worksheet Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            var ws = new Worksheet(workbook, "Sheet" + (Items.Count + 1), new CellGrid());
            Items.Add(ws);
            return ws;
        }
    }
}
