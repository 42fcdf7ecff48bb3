// Stand-in for Microsoft.Office.Interop.Word.Shape (a floating shape, possibly a chart).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class Shape
    {
        public Shape(XlChartType? chartType = null)
        {
            if (chartType != null)
                Chart = new Chart(this, chartType.Value);
        }

        public Chart Chart { get; }
        public MsoTriState HasChart => Chart != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;
    }
}
