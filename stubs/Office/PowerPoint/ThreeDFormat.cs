// Stand-in for Microsoft.Office.Interop.PowerPoint.ThreeDFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ThreeDFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
    }
}
