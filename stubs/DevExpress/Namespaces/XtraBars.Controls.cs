// Stands in for the DevExpress.XtraBars.Controls namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraBars.Controls
{
    internal static class NamespaceMarker { }
}
