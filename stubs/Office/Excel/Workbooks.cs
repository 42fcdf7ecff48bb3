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

        /// <summary>Opens a workbook; the stand-in reads no Excel files, so it gets an empty sheet named after the file.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null)
        {
            if (!System.IO.File.Exists(Filename))
                throw new System.Runtime.InteropServices.COMException("Sorry, we couldn't find " + Filename, unchecked((int)0x800A03EC));
            var wb = new Workbook(app, new CellGrid()) { FullName = System.IO.Path.GetFullPath(Filename) };
            if (!Items.Contains(wb)) Items.Add(wb);
            return wb;
        }

        internal override string NameOf(Workbook item) => item.Name;
    }
}
