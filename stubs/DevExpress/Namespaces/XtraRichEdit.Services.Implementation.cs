// Stands in for the DevExpress.XtraRichEdit.Services.Implementation namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraRichEdit.Services.Implementation
{
    internal static class NamespaceMarker { }
}
