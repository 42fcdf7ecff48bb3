// Stands in for the DevExpress.XtraPrinting namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraPrinting
{
    internal static class NamespaceMarker { }
}
