// Stand-in for Microsoft.Office.Interop.PowerPoint.Points: the points of a series, 1-based.
using System.Collections;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Points : IEnumerable
    {
        private readonly Series series;

        internal Points(Series series, int count)
        {
            this.series = series;
            Count = count;
        }

        public int Count { get; }

        public Point Item(int Index) => series.PointAt(Index);

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Point this[int Index] => Item(Index);

        public IEnumerator GetEnumerator() => Enumerable.Range(1, Count).Select(Item).ToList().GetEnumerator();
    }
}
