// Stand-in for Microsoft.Office.Interop.PowerPoint.SlideShowTransition.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideShowTransition
    {
        public MsoTriState Hidden { get; set; } = MsoTriState.msoFalse;
        public PpEntryEffect EntryEffect { get; set; } = PpEntryEffect.ppEffectNone;
        public float Duration { get; set; }
    }
}
