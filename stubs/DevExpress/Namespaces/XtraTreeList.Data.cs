// Stands in for the DevExpress.XtraTreeList.Data namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraTreeList.Data
{
    internal static class NamespaceMarker { }
}
