// Stands in for the DevExpress.XtraTreeList.Menu namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraTreeList.Menu
{
    internal static class NamespaceMarker { }
}
