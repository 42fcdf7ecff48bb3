// Stand-in for Microsoft.Office.Interop.Word.InlineShape (a shape in the text flow, possibly a chart).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class InlineShape
    {
        public InlineShape(XlChartType? chartType = null)
        {
            if (chartType != null)
                Chart = new Chart(this, chartType.Value);
        }

        public Chart Chart { get; }
        public MsoTriState HasChart => Chart != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public float Width { get; set; } = 360;
        public float Height { get; set; } = 216;
    }
}
