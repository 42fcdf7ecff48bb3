// Stand-in for Microsoft.Office.Interop.PowerPoint.Table: a grid of cells, each with its own text shape.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Table
    {
        private readonly Shape shape;
        internal readonly List<List<Cell>> Grid = new List<List<Cell>>();
        internal readonly List<float> ColumnWidths = new List<float>();
        internal readonly List<float> RowHeights = new List<float>();

        internal Table(Shape shape, int rows, int columns)
        {
            this.shape = shape;
            for (int c = 0; c < columns; c++)
                ColumnWidths.Add(shape.Width / columns);
            for (int r = 0; r < rows; r++)
            {
                RowHeights.Add(shape.Height / rows);
                Grid.Add(Enumerable.Range(0, columns).Select(_ => new Cell(shape)).ToList());
            }
        }

        public dynamic Parent => shape;
        public bool FirstRow { get; set; } = true;
        public bool LastRow { get; set; }
        public bool FirstCol { get; set; }
        public bool LastCol { get; set; }
        public bool HorizBanding { get; set; } = true;
        public bool VertBanding { get; set; }
        public TableStyle Style { get; private set; } = new TableStyle("{5C22544A-7EE6-4342-B048-85BDC9FD1C3A}", "Medium Style 2 - Accent 1");

        public void ApplyStyle(string StyleID = "", bool SaveFormatting = false) => Style = new TableStyle(StyleID, StyleID);

        public Rows Rows => new Rows(this);
        public Columns Columns => new Columns(this);

        public Cell Cell(int Row, int Column)
        {
            if (Row < 1 || Row > Grid.Count || Column < 1 || Column > ColumnWidths.Count)
                throw new System.Runtime.InteropServices.COMException("Table.Cell : The specified value is out of range.");
            // The cell's shape lies where its row and column are in the table.
            var cell = Grid[Row - 1][Column - 1];
            cell.Shape.Place(shape.Left + ColumnWidths.Take(Column - 1).Sum(), shape.Top + RowHeights.Take(Row - 1).Sum(), ColumnWidths[Column - 1], RowHeights[Row - 1]);
            return cell;
        }

        internal void InsertRow(int index)
        {
            Grid.Insert(index, Enumerable.Range(0, ColumnWidths.Count).Select(_ => new Cell(shape)).ToList());
            RowHeights.Insert(index, RowHeights.Count > 0 ? RowHeights[System.Math.Max(0, index - 1)] : 30);
        }

        internal void InsertColumn(int index)
        {
            foreach (var row in Grid)
                row.Insert(index, new Cell(shape));
            ColumnWidths.Insert(index, ColumnWidths.Count > 0 ? ColumnWidths[System.Math.Max(0, index - 1)] : 100);
        }

        internal Table CloneFor(Shape s)
        {
            var t = new Table(s, Grid.Count, ColumnWidths.Count);
            t.ColumnWidths.Clear();
            t.ColumnWidths.AddRange(ColumnWidths);
            t.RowHeights.Clear();
            t.RowHeights.AddRange(RowHeights);
            for (int r = 0; r < Grid.Count; r++)
                for (int c = 0; c < ColumnWidths.Count; c++)
                    t.Grid[r][c].Shape.TextStore.CopyFrom(Grid[r][c].Shape.TextStore);
            return t;
        }
    }
}
