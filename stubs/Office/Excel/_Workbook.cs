// Stand-in for Microsoft.Office.Interop.Excel._Workbook: a workbook's sheets and file state.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class _Workbook
    {
        internal _Workbook(Application app, CellGrid first)
        {
            Application = app;
            Worksheets = new Sheets(this);
            Worksheets.Items.Add(new Worksheet(this, "Sheet1", first));
        }

        public Application Application { get; }
        public Sheets Worksheets { get; }
        public Sheets Sheets => Worksheets;
        public string FullName { get; internal set; } = "";
        public string Path => FullName == "" ? "" : System.IO.Path.GetDirectoryName(FullName);
        public string Name => FullName == "" ? "Chart in Microsoft PowerPoint" : System.IO.Path.GetFileName(FullName);
        public bool Saved { get; set; } = true;
        public OfficeTheme Theme { get; } = new OfficeTheme();
        public bool IsClosed { get; private set; }

        /// <summary>Writes the workbook to its file (in the stand-in's own format), if it has one.</summary>
        public void Save()
        {
            if (FullName != "")
                WorkbookFile.Save(this, FullName);
            Saved = true;
        }

        public void SaveAs(object Filename)
        {
            FullName = System.IO.Path.GetFullPath((string)Filename);
            Save();
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            IsClosed = true;
            Application.Workbooks.Items.Remove((Workbook)this);
        }
    }
}
