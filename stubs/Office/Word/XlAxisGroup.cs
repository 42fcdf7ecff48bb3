// Stand-in for Microsoft.Office.Interop.Word.XlAxisGroup (values the code uses).
namespace Microsoft.Office.Interop.Word
{
    public enum XlAxisGroup
    {
        xlPrimary = 1,
        xlSecondary = 2
    }
}
