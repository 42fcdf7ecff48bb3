// Stands in for the DevExpress.XtraEditors.TextEditController.Helpers namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.TextEditController.Helpers
{
    internal static class NamespaceMarker { }
}
