// Stand-in for Microsoft.Office.Interop.PowerPoint.PpColorSchemeIndex (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpColorSchemeIndex
    {
        ppSchemeColorMixed = -2,
        ppNotSchemeColor = 0,
        ppBackground = 1,
        ppForeground = 2,
        ppShadow = 3,
        ppTitle = 4,
        ppFill = 5,
        ppAccent1 = 6,
        ppAccent2 = 7,
        ppAccent3 = 8
    }
}
