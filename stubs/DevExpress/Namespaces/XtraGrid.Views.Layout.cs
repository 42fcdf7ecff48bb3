// Stands in for the DevExpress.XtraGrid.Views.Layout namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraGrid.Views.Layout
{
    internal static class NamespaceMarker { }
}
