// Stands in for the DevExpress.XtraEditors.Filtering namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.Filtering
{
    internal static class NamespaceMarker { }
}
