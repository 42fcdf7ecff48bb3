// Stand-in for Microsoft.Office.Interop.PowerPoint.PpWindowState (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpWindowState
    {
        ppWindowNormal = 1,
        ppWindowMinimized = 2,
        ppWindowMaximized = 3
    }
}
