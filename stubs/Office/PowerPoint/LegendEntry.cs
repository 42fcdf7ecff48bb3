// Stand-in for Microsoft.Office.Interop.PowerPoint.LegendEntry.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class LegendEntry
    {
        private readonly Series series;

        internal LegendEntry(Series series) { this.series = series; }

        public ChartFont Font { get; } = new ChartFont();
        public bool Deleted { get; private set; }

        public void Delete() => Deleted = true;
    }
}
