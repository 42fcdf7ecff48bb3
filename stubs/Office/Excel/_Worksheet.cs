// Stand-in for Microsoft.Office.Interop.Excel._Worksheet: a sheet of cells in memory.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class _Worksheet
    {
        internal readonly CellGrid Grid;

        internal _Worksheet(_Workbook workbook, string name, CellGrid grid)
        {
            Parent = workbook;
            Name = name;
            Grid = grid;
        }

        public dynamic Parent { get; }
        public string Name { get; set; }
        public bool AutoFilterMode { get; set; }
        internal readonly System.Collections.Generic.Dictionary<int, double> ColumnWidths = new System.Collections.Generic.Dictionary<int, double>();
        /// <summary>The cells' fills, by (row, column).</summary>
        internal readonly System.Collections.Generic.Dictionary<(int, int), Interior> Interiors = new System.Collections.Generic.Dictionary<(int, int), Interior>();

        /// <summary>All cells; index it with [row, column].</summary>
        public Range Cells => new Range(this, 1, 1, 1048576, 16384);
        public Range Rows => Cells;
        public Range Columns => Cells;
        public Range UsedRange => new Range(this, 1, 1, System.Math.Max(1, Grid.LastRow), System.Math.Max(1, Grid.LastColumn));

        /// <summary>A range by address ("A1", "A2:D5") or between two cells.</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            var a = Cell1 as Range ?? Microsoft.Office.Interop.Excel.Range.Parse(this, (string)Cell1);
            if (Cell2 == null)
                return a;
            var b = Cell2 as Range ?? Microsoft.Office.Interop.Excel.Range.Parse(this, (string)Cell2);
            return new Range(this, a.Row, a.Column, b.Row + b.Rows.Count - 1, b.Column + b.Columns.Count - 1);
        }

        public _Worksheet Range => this;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Range this[object Cell1, object Cell2 = null] => get_Range(Cell1, Cell2);

        public void Activate()
        {
        }

        public object AutoFilter() => AutoFilterMode = !AutoFilterMode;
    }
}
