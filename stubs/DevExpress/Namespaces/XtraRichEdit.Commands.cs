// Stands in for the DevExpress.XtraRichEdit.Commands namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraRichEdit.Commands
{
    internal static class NamespaceMarker { }
}
