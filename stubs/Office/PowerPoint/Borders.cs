// Stand-in for Microsoft.Office.Interop.PowerPoint.Borders: the six border lines of a table cell.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Borders
    {
        private readonly Dictionary<PpBorderType, LineFormat> lines = new Dictionary<PpBorderType, LineFormat>();

        public int Count => 6;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public LineFormat this[PpBorderType BorderType] => Item(BorderType);

        public LineFormat _Index(int Index) => Item((PpBorderType)Index);

        public LineFormat Item(PpBorderType BorderType)
        {
            if (!lines.TryGetValue(BorderType, out var line))
                lines[BorderType] = line = new LineFormat();
            return line;
        }
    }
}
