// Stand-in for Microsoft.Office.Interop.PowerPoint.Axes.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Axes
    {
        private readonly Chart chart;

        internal Axes(Chart chart) { this.chart = chart; }

        public Axis Item(XlAxisType Type, XlAxisGroup AxisGroup = XlAxisGroup.xlPrimary) => chart.Axes(Type, AxisGroup);
    }
}
