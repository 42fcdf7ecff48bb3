// Stand-in for Microsoft.Office.Interop.Excel.Range: a block of cells of a sheet; Value gives one value or a 1-based 2D array.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Range : IEnumerable
    {
        private readonly _Worksheet sheet;
        private readonly int r1, c1, r2, c2;

        internal Range(_Worksheet sheet, int r1, int c1, int r2, int c2)
        {
            this.sheet = sheet;
            this.r1 = r1;
            this.c1 = c1;
            this.r2 = r2;
            this.c2 = c2;
        }

        /// <summary>"B3" or "A2:D5" (with or without $).</summary>
        internal static Range Parse(_Worksheet sheet, string address)
        {
            var parts = address.Replace("$", "").Split('!').Last().Split(':');
            int[] a = Cell(parts[0]), b = parts.Length > 1 ? Cell(parts[1]) : a;
            return new Range(sheet, a[0], a[1], b[0], b[1]);
        }

        private static int[] Cell(string s)
        {
            int col = 0, i = 0;
            for (; i < s.Length && char.IsLetter(s[i]); i++)
                col = col * 26 + (char.ToUpperInvariant(s[i]) - 'A' + 1);
            return new[] { int.Parse(s.Substring(i)), col };
        }

        private static string Name(int col) => col <= 0 ? "" : Name((col - 1) / 26) + (char)('A' + (col - 1) % 26);

        public dynamic Parent => sheet;
        public Worksheet Worksheet => (Worksheet)sheet;
        public int Row => r1;
        public int Column => c1;
        public Range Rows => new Range(sheet, r1, c1, r2, c2) { byRows = true };
        public Range Columns => new Range(sheet, r1, c1, r2, c2) { byColumns = true };
        private bool byRows, byColumns;
        public int Count => byRows ? r2 - r1 + 1 : byColumns ? c2 - c1 + 1 : (r2 - r1 + 1) * (c2 - c1 + 1);
        public Range Cells => this;
        public string Address => "$" + Name(c1) + "$" + r1 + (r1 == r2 && c1 == c2 ? "" : ":$" + Name(c2) + "$" + r2);
        public string ID { get; set; } = "";
        public Font Font => new Font(this);
        /// <summary>The fill of a cell, kept by the sheet; a range's stands for its cells' fills.</summary>
        public Interior Interior => r1 == r2 && c1 == c2 ? CellInterior((r1, c1)) : new Interior(CellsOf().Select(CellInterior).ToList());

        private Interior CellInterior((int, int) cell) => sheet.Interiors.TryGetValue(cell, out var interior) ? interior : sheet.Interiors[cell] = new Interior();
        public DisplayFormat DisplayFormat => new DisplayFormat(Interior);

        public object NumberFormat
        {
            get => sheet.Grid.Format(r1, c1);
            set { foreach (var (r, c) in CellsOf()) sheet.Grid.SetFormat(r, c, Convert.ToString(value)); }
        }

        /// <summary>The cell at [row, column] counted from this range's top-left corner, 1-based.</summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Range this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                int r = Convert.ToInt32(RowIndex);
                if (ColumnIndex == null && byColumns)
                    return new Range(sheet, r1, c1 + r - 1, r2, c1 + r - 1);
                if (ColumnIndex == null && byRows)
                    return new Range(sheet, r1 + r - 1, c1, r1 + r - 1, c2);
                if (ColumnIndex == null)
                {
                    // a single index counts along the rows of the range
                    int width = c2 - c1 + 1;
                    return new Range(sheet, r1 + (r - 1) / width, c1 + (r - 1) % width, r1 + (r - 1) / width, c1 + (r - 1) % width);
                }
                int c = Convert.ToInt32(ColumnIndex);
                return new Range(sheet, r1 + r - 1, c1 + c - 1, r1 + r - 1, c1 + c - 1);
            }
        }

        public Range Item(object RowIndex, object ColumnIndex = null) => this[RowIndex, ColumnIndex];

        private IEnumerable<(int, int)> CellsOf()
        {
            for (int r = r1; r <= Math.Min(r2, Math.Max(r1, sheet.Grid.LastRow + 1)); r++)
                for (int c = c1; c <= Math.Min(c2, Math.Max(c1, sheet.Grid.LastColumn + 1)); c++)
                    yield return (r, c);
        }

        public dynamic Value
        {
            get
            {
                if (r1 == r2 && c1 == c2)
                    return sheet.Grid[r1, c1];
                var a = Array.CreateInstance(typeof(object), new[] { r2 - r1 + 1, c2 - c1 + 1 }, new[] { 1, 1 });
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2; c++)
                        a.SetValue(sheet.Grid[r, c], r - r1 + 1, c - c1 + 1);
                return a;
            }
            set
            {
                if (value is Array a && a.Rank == 2)
                {
                    int lr = a.GetLowerBound(0), lc = a.GetLowerBound(1);
                    for (int r = 0; r < a.GetLength(0); r++)
                        for (int c = 0; c < a.GetLength(1); c++)
                            sheet.Grid[r1 + r, c1 + c] = a.GetValue(lr + r, lc + c);
                }
                else
                    for (int r = r1; r <= r2; r++)
                        for (int c = c1; c <= c2; c++)
                            sheet.Grid[r, c] = value;
                (sheet as Worksheet)?.OnChange(this);
            }
        }

        public dynamic Value2 { get => Value; set => Value = value; }

        public string Text => Convert.ToString(sheet.Grid[r1, c1], System.Globalization.CultureInfo.CurrentCulture) ?? "";

        public Characters Characters => new Characters(this);

        public object Clear()
        {
            foreach (var (r, c) in CellsOf().ToList())
                sheet.Grid[r, c] = null;
            return true;
        }

        public object ClearContents() => Clear();

        /// <summary>Column width in characters, kept per sheet column (8.43 until set).</summary>
        public dynamic ColumnWidth
        {
            get => sheet.ColumnWidths.TryGetValue(c1, out var w) ? w : 8.43;
            set { for (int c = c1; c <= c2 && c <= c1 + 1000; c++) sheet.ColumnWidths[c] = System.Convert.ToDouble(value); }
        }

        /// <summary>Turns the sheet's filter buttons on or off.</summary>
        public object AutoFilter() => sheet.AutoFilter();

        public object AutoFit() => true;

        public IEnumerator GetEnumerator()
        {
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    yield return new Range(sheet, r, c, r, c);
        }
    }
}
