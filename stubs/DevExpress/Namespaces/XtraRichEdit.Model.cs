// Stands in for the DevExpress.XtraRichEdit.Model namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraRichEdit.Model
{
    internal static class NamespaceMarker { }
}
