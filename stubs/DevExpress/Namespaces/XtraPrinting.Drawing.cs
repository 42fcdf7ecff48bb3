// Stands in for the DevExpress.XtraPrinting.Drawing namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraPrinting.Drawing
{
    internal static class NamespaceMarker { }
}
