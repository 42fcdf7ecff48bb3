// Stands in for the DevExpress.XtraEditors.ButtonPanel namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.ButtonPanel
{
    internal static class NamespaceMarker { }
}
