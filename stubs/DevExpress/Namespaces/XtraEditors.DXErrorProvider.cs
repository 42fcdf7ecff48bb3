// Stands in for the DevExpress.XtraEditors.DXErrorProvider namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    internal static class NamespaceMarker { }
}
