// Stands in for the DevExpress.Utils.Controls namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Controls
{
    internal static class NamespaceMarker { }
}
