// Stand-in for Microsoft.Office.Interop.PowerPoint.PpTextStyleType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpTextStyleType
    {
        ppDefaultStyle = 1,
        ppTitleStyle = 2,
        ppBodyStyle = 3
    }
}
