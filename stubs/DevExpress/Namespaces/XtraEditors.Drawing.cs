// Stands in for the DevExpress.XtraEditors.Drawing namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.Drawing
{
    internal static class NamespaceMarker { }
}
