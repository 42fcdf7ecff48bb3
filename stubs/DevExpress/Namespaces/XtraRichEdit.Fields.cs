// Stands in for the DevExpress.XtraRichEdit.Fields namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraRichEdit.Fields
{
    internal static class NamespaceMarker { }
}
