// Stands in for the DevExpress.XtraRichEdit.Services namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraRichEdit.Services
{
    internal static class NamespaceMarker { }
}
