// Stand-in for Microsoft.Office.Interop.Word.Legend: one entry per series.
namespace Microsoft.Office.Interop.Word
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
        public ChartBorder Border { get; } = new ChartBorder();
        public Interior Interior { get; } = new Interior();
    }
}
