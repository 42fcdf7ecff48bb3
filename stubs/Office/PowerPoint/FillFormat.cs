// Stand-in for Microsoft.Office.Interop.PowerPoint.FillFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class FillFormat
    {
        public ColorFormat ForeColor { get; } = new ColorFormat(0x00C47244);
        public ColorFormat BackColor { get; } = new ColorFormat(0xFFFFFF);
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public float Transparency { get; set; }
        public MsoFillType Type { get; private set; } = MsoFillType.msoFillSolid;

        public void Solid()
        {
            Type = MsoFillType.msoFillSolid;
            Visible = MsoTriState.msoTrue;
        }

        public void Background() => Type = MsoFillType.msoFillBackground;

        internal void CopyFrom(FillFormat o)
        {
            ForeColor.CopyFrom(o.ForeColor);
            BackColor.CopyFrom(o.BackColor);
            Visible = o.Visible;
            Transparency = o.Transparency;
            Type = o.Type;
        }
    }
}
