// Stand-in for Microsoft.Office.Interop.PowerPoint.ShadowFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShadowFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
        public ColorFormat ForeColor { get; } = new ColorFormat(0);
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float Blur { get; set; }
        public float Transparency { get; set; }
        public float Size { get; set; } = 100;
        public MsoTriState Obscured { get; set; } = MsoTriState.msoFalse;
        public MsoTriState RotateWithShape { get; set; } = MsoTriState.msoTrue;
        public MsoShadowStyle Style { get; set; } = MsoShadowStyle.msoShadowStyleOuterShadow;
        public MsoShadowType Type { get; set; } = MsoShadowType.msoShadow1;
    }
}
