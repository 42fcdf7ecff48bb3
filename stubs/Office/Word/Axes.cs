// Stand-in for Microsoft.Office.Interop.Word.Axes.
namespace Microsoft.Office.Interop.Word
{
    public class Axes
    {
        private readonly Chart chart;

        internal Axes(Chart chart) { this.chart = chart; }

        public Axis Item(XlAxisType Type, XlAxisGroup AxisGroup = XlAxisGroup.xlPrimary) => chart.Axes(Type, AxisGroup);
    }
}
