// Stands in for the Html export options of DevExpress.XtraRichEdit.RichEditControl (plain state).
namespace DevExpress.XtraRichEdit.Export
{
    public class HtmlDocumentExporterOptions
    {
        public bool ExportListItemStyle { get; set; } = true;
        public Html.ExportRootTag ExportRootTag { get; set; }
        public bool KeepLineSpacing { get; set; } = true;
    }
}
