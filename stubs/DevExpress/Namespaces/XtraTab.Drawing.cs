// Stands in for the DevExpress.XtraTab.Drawing namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraTab.Drawing
{
    internal static class NamespaceMarker { }
}
