// Stand-in for Microsoft.Office.Interop.Word.LineFormat (the outline of a chart element).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class LineFormat
    {
        public ColorFormat ForeColor { get; } = new ColorFormat();
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public float Weight { get; set; } = 0.75f;
        public float Transparency { get; set; }
        public MsoLineDashStyle DashStyle { get; set; } = MsoLineDashStyle.msoLineSolid;
        public MsoLineStyle Style { get; set; } = MsoLineStyle.msoLineSingle;
    }
}
