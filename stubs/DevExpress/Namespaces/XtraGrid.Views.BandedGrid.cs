// Stands in for the DevExpress.XtraGrid.Views.BandedGrid namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraGrid.Views.BandedGrid
{
    internal static class NamespaceMarker { }
}
