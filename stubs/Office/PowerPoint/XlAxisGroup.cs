// Stand-in for Microsoft.Office.Interop.PowerPoint.XlAxisGroup (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum XlAxisGroup
    {
        xlPrimary = 1,
        xlSecondary = 2
    }
}
