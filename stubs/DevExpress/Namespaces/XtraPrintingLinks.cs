// Stands in for the DevExpress.XtraPrintingLinks namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraPrintingLinks
{
    internal static class NamespaceMarker { }
}
