// Stand-in for Microsoft.Office.Interop.PowerPoint.PpEntryEffect (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpEntryEffect
    {
        ppEffectMixed = -2,
        ppEffectNone = 0,
        ppEffectPushLeft = 3852,
        ppEffectPushUp = 3853
    }
}
