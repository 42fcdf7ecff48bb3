// Stand-in for Microsoft.Office.Interop.PowerPoint.LineFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class LineFormat
    {
        public ColorFormat ForeColor { get; } = new ColorFormat(0x00843C2F);
        public ColorFormat BackColor { get; } = new ColorFormat(0xFFFFFF);
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public float Weight { get; set; } = 0.75f;
        public float Transparency { get; set; }
        public MsoLineDashStyle DashStyle { get; set; } = MsoLineDashStyle.msoLineSolid;
        public MsoLineStyle Style { get; set; } = MsoLineStyle.msoLineSingle;
        public MsoArrowheadStyle BeginArrowheadStyle { get; set; } = MsoArrowheadStyle.msoArrowheadNone;
        public MsoArrowheadStyle EndArrowheadStyle { get; set; } = MsoArrowheadStyle.msoArrowheadNone;

        public MsoArrowheadLength BeginArrowheadLength { get; set; } = MsoArrowheadLength.msoArrowheadLengthMedium;
        public MsoArrowheadWidth BeginArrowheadWidth { get; set; } = MsoArrowheadWidth.msoArrowheadWidthMedium;
        public MsoArrowheadLength EndArrowheadLength { get; set; } = MsoArrowheadLength.msoArrowheadLengthMedium;
        public MsoArrowheadWidth EndArrowheadWidth { get; set; } = MsoArrowheadWidth.msoArrowheadWidthMedium;
        public MsoTriState InsetPen { get; set; } = MsoTriState.msoFalse;
        public MsoPatternType Pattern { get; set; } = MsoPatternType.msoPatternMixed;

        internal void CopyFrom(LineFormat o)
        {
            ForeColor.CopyFrom(o.ForeColor);
            BackColor.CopyFrom(o.BackColor);
            Visible = o.Visible;
            Weight = o.Weight;
            Transparency = o.Transparency;
            DashStyle = o.DashStyle;
            Style = o.Style;
            BeginArrowheadStyle = o.BeginArrowheadStyle;
            EndArrowheadStyle = o.EndArrowheadStyle;
            BeginArrowheadLength = o.BeginArrowheadLength;
            BeginArrowheadWidth = o.BeginArrowheadWidth;
            EndArrowheadLength = o.EndArrowheadLength;
            EndArrowheadWidth = o.EndArrowheadWidth;
        }
    }
}
