// Stands in for the DevExpress.XtraGrid.Columns namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraGrid.Columns
{
    internal static class NamespaceMarker { }
}
