// Stands in for the DevExpress.XtraGrid.Views.Layout.ViewInfo namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraGrid.Views.Layout.ViewInfo
{
    internal static class NamespaceMarker { }
}
