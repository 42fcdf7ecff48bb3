// Stands in for the DevExpress.XtraEditors.Popup namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.Popup
{
    internal static class NamespaceMarker { }
}
