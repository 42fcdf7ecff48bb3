// Stand-in for Microsoft.Office.Interop.PowerPoint.PpActionType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpActionType
    {
        ppActionMixed = -2,
        ppActionNone = 0,
        ppActionHyperlink = 7
    }
}
