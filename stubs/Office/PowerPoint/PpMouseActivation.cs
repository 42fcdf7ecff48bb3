// Stand-in for Microsoft.Office.Interop.PowerPoint.PpMouseActivation (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpMouseActivation
    {
        ppMouseClick = 1,
        ppMouseOver = 2
    }
}
