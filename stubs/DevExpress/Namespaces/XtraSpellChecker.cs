// Stands in for the DevExpress.XtraSpellChecker namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraSpellChecker
{
    internal static class NamespaceMarker { }
}
