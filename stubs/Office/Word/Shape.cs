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
        internal Shapes Owner;
        public string Name { get; set; }
        public string AlternativeText { get; set; } = "";
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public void Delete() => Owner?.Remove(this);
    }
}
