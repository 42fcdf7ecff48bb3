// Stands in for the DevExpress.XtraTreeList.Nodes.Operations namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraTreeList.Nodes.Operations
{
    internal static class NamespaceMarker { }
}
