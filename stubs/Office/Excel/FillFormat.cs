// Stand-in for Microsoft.Office.Interop.Excel.FillFormat (the fill of a chart element).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class FillFormat
    {
        public ColorFormat ForeColor { get; } = new ColorFormat();
        public ColorFormat BackColor { get; } = new ColorFormat { RGB = 0xFFFFFF };
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public float Transparency { get; set; }

        public void Solid() => Visible = MsoTriState.msoTrue;
    }
}
