// Stands in for DevExpress.XtraRichEdit.Export.Html.ExportRootTag.
namespace DevExpress.XtraRichEdit.Export.Html
{
    public enum ExportRootTag { Html, Body }
}
