// Stands in for the DevExpress.XtraCharts namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraCharts
{
    internal static class NamespaceMarker { }
}
