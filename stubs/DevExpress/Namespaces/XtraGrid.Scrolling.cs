// Stands in for the DevExpress.XtraGrid.Scrolling namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraGrid.Scrolling
{
    internal static class NamespaceMarker { }
}
