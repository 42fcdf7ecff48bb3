// Stand-in for Microsoft.Office.Interop.Word.DataLabels: the labels of a series' points.
using System.Collections;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class DataLabels : IEnumerable
    {
        private readonly Series series;

        internal DataLabels(Series series) { this.series = series; }

        private Points All => (Points)series.Points();

        public int Count => All.Count;
        public XlDataLabelPosition Position { get => Count > 0 ? Item(1).Position : XlDataLabelPosition.xlLabelPositionCenter; set { foreach (DataLabel l in this) l.Position = value; } }
        public ChartFont Font => Count > 0 ? Item(1).Font : new ChartFont();
        public ChartFormat Format => Count > 0 ? Item(1).Format : new ChartFormat();

        public DataLabel Item(object Index) => series.PointAt(System.Convert.ToInt32(Index)).DataLabel;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public DataLabel this[object Index] => Item(Index);

        public void Delete() => series.HasDataLabels = false;

        public IEnumerator GetEnumerator() => Enumerable.Range(1, Count).Select(i => Item(i)).ToList().GetEnumerator();
    }
}
