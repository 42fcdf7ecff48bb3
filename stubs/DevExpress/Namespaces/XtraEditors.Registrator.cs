// Stands in for the DevExpress.XtraEditors.Registrator namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.Registrator
{
    internal static class NamespaceMarker { }
}
