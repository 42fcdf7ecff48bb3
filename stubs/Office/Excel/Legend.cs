// Stand-in for Microsoft.Office.Interop.Excel.Legend: one entry per series.
namespace Microsoft.Office.Interop.Excel
{
    public class Legend
    {
        private readonly Chart chart;

        internal Legend(Chart chart) { this.chart = chart; }

        public dynamic LegendEntries(object Index = null)
        {
            var all = new LegendEntries(chart);
            if (Index == null || Index == System.Type.Missing)
                return all;
            return all.Item(System.Convert.ToInt32(Index));
        }

        public ChartFormat Format { get; } = new ChartFormat();
        public ChartFont Font { get; } = new ChartFont();
        public Border Border { get; } = new Border();
        public Interior Interior { get; } = new Interior();
    }
}
