// Stands in for the Export options of DevExpress.XtraRichEdit.RichEditControl (plain state).
namespace DevExpress.XtraRichEdit
{
    public class RichEditExportOptions
    {
        public Export.HtmlDocumentExporterOptions Html { get; } = new Export.HtmlDocumentExporterOptions();
    }
}
