// Stand-in for Microsoft.Office.Interop.PowerPoint.Chart: the chart type of a chart shape.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Chart
    {
        private readonly Shape shape;

        internal Chart(Shape shape, XlChartType type) { this.shape = shape; ChartType = type; }

        public dynamic Parent => shape;
        public XlChartType ChartType { get; set; }
        public bool HasTitle { get; set; }
        public bool HasLegend { get; set; } = true;
    }
}
