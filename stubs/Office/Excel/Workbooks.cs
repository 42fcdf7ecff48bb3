// Stand-in for Microsoft.Office.Interop.Excel.Workbooks.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks : ComCollection<Workbook>
    {
        private readonly Application app;

        internal Workbooks(Application app) { this.app = app; }

        public Workbook Add(object Template = null)
        {
            var wb = new Workbook(app, new CellGrid());
            if (!Items.Contains(wb)) Items.Add(wb);
            return wb;
        }

        /// <summary>Opens a workbook file of the stand-in's own format.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null)
        {
            var wb = WorkbookFile.Load(app, Filename);
            if (!Items.Contains(wb)) Items.Add(wb);
            return wb;
        }

        internal override string NameOf(Workbook item) => item.Name;
    }
}
