// Stands in for the DevExpress.XtraRichEdit.Layout namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraRichEdit.Layout
{
    internal static class NamespaceMarker { }
}
