// Stands in for the DevExpress.PivotGrid.Criteria namespace, which the code imports but takes nothing from.
namespace DevExpress.PivotGrid.Criteria
{
    internal static class NamespaceMarker { }
}
