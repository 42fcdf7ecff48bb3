// Stand-in helper for Office chart data and Excel sheets: cell values by row and column, 1-based.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class CellGrid
    {
        private readonly Dictionary<long, object> cells = new Dictionary<long, object>();
        private readonly Dictionary<long, string> formats = new Dictionary<long, string>();

        private static long Key(int row, int column) => ((long)row << 20) | (uint)column;

        /// <summary>The data a new chart starts with: three series over four categories.</summary>
        public static CellGrid ChartDefault()
        {
            var g = new CellGrid();
            string[] names = { "Series 1", "Series 2", "Series 3" };
            double[,] values = { { 4.3, 2.4, 2 }, { 2.5, 4.4, 2 }, { 3.5, 1.8, 3 }, { 4.5, 2.8, 5 } };
            for (int c = 0; c < 3; c++)
                g[1, c + 2] = names[c];
            for (int r = 0; r < 4; r++)
            {
                g[r + 2, 1] = "Category " + (r + 1);
                for (int c = 0; c < 3; c++)
                    g[r + 2, c + 2] = values[r, c];
            }
            return g;
        }

        public CellGrid Clone()
        {
            var g = new CellGrid();
            foreach (var kv in cells)
                g.cells[kv.Key] = kv.Value;
            foreach (var kv in formats)
                g.formats[kv.Key] = kv.Value;
            return g;
        }

        public object this[int row, int column]
        {
            get => cells.TryGetValue(Key(row, column), out var v) ? v : null;
            set
            {
                if (value == null || value as string == "")
                    cells.Remove(Key(row, column));
                else
                    cells[Key(row, column)] = value;
            }
        }

        /// <summary>The cells that hold a value.</summary>
        public IEnumerable<(int Row, int Column, object Value)> Values
        {
            get
            {
                foreach (var kv in cells)
                    yield return ((int)(kv.Key >> 20), (int)(kv.Key & 0xFFFFF), kv.Value);
            }
        }

        public string Format(int row, int column) => formats.TryGetValue(Key(row, column), out var f) ? f : "General";

        public void SetFormat(int row, int column, string format) => formats[Key(row, column)] = format;

        public int LastRow
        {
            get
            {
                int last = 0;
                foreach (var k in cells.Keys)
                    last = System.Math.Max(last, (int)(k >> 20));
                return last;
            }
        }

        public int LastColumn
        {
            get
            {
                int last = 0;
                foreach (var k in cells.Keys)
                    last = System.Math.Max(last, (int)(k & 0xFFFFF));
                return last;
            }
        }
    }
}
