// Stand-in for Microsoft.Office.Interop.PowerPoint.Series: a data column of the chart; Name and Values read the chart's data.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Series
    {
        private readonly Chart chart;
        internal readonly int Column;
        private readonly Dictionary<int, Point> points = new Dictionary<int, Point>();
        private Microsoft.Office.Core.XlChartType? chartType;

        internal Series(Chart chart, int column)
        {
            this.chart = chart;
            Column = column;
        }

        public dynamic Parent => chart;
        public string Name { get => Convert.ToString(At(chart.ByRows ? chart.FirstColumn : chart.FirstRow)); set => SetAt(chart.ByRows ? chart.FirstColumn : chart.FirstRow, value); }
        public Microsoft.Office.Core.XlChartType ChartType { get => chartType ?? chart.ChartType; set => chartType = value; }
        /// <summary>The gallery type of the series (xlColumn, xlPie, ...), from its chart type unless set.</summary>
        public int Type { get => type ?? GalleryOf(ChartType); set => type = value; }
        public XlAxisGroup AxisGroup { get; set; } = XlAxisGroup.xlPrimary;
        public ChartFormat Format { get; } = new ChartFormat();
        public ChartBorder Border { get; } = new ChartBorder();
        /// <summary>Whether the points show labels: set for all points, true when any does.</summary>
        public bool HasDataLabels
        {
            get => Enumerable.Range(1, Rows.Count()).Any(i => PointAt(i).HasDataLabel);
            set { foreach (var i in Enumerable.Range(1, Rows.Count())) PointAt(i).HasDataLabel = value; }
        }
        public bool HasLeaderLines { get; set; }
        public int Explosion { get; set; }
        public XlMarkerStyle MarkerStyle { get; set; } = XlMarkerStyle.xlMarkerStyleAutomatic;
        public int MarkerSize { get; set; } = 5;
        public int MarkerBackgroundColor { get; set; }
        public int MarkerForegroundColor { get; set; }
        /// <summary>
        /// Read-only here and always built as if the data ran in columns, ignoring ByRows; the
        /// interop Formula can also be set.
        /// </summary>
        public string Formula
        {
            get
            {
                char col = (char)('A' + Column - 1), cat = (char)('A' + chart.FirstColumn - 1);
                int first = chart.FirstRow, last = chart.LastRow;
                return "=SERIES(Sheet1!$" + col + "$" + first + ",Sheet1!$" + cat + "$" + (first + 1) + ":$" + cat + "$" + last + ",Sheet1!$" + col + "$" + (first + 1) + ":$" + col + "$" + last + "," + (Column - chart.FirstColumn) + ")";
            }
        }

        private IEnumerable<int> Rows => chart.ByRows ? Enumerable.Range(chart.FirstColumn + 1, Math.Max(0, chart.LastColumn - chart.FirstColumn)) : Enumerable.Range(chart.FirstRow + 1, Math.Max(0, chart.LastRow - chart.FirstRow));

        /// <summary>The values, 1-based, as a chart gives them.</summary>
        public dynamic Values
        {
            get => ToArray(Rows.Select(At).ToArray());
            set
            {
                int r = (chart.ByRows ? chart.FirstColumn : chart.FirstRow) + 1;
                foreach (var v in (System.Collections.IEnumerable)value)
                    SetAt(r++, v);
            }
        }

        public dynamic XValues
        {
            get => ToArray(Rows.Select(r => chart.ByRows ? chart.Data[chart.FirstRow, r] : chart.Data[r, chart.FirstColumn]).ToArray());
            set
            {
                int r = chart.FirstRow + 1;
                foreach (var v in (System.Collections.IEnumerable)value)
                    chart.Data[r++, chart.FirstColumn] = v;
            }
        }

        private static Array ToArray(object[] items)
        {
            var a = Array.CreateInstance(typeof(object), new[] { items.Length }, new[] { 1 });
            for (int i = 0; i < items.Length; i++)
                a.SetValue(items[i], i + 1);
            return a;
        }

        public dynamic Points(object Index = null)
        {
            var all = new Points(this, Rows.Count());
            if (Index == null || Index == System.Type.Missing)
                return all;
            return PointAt(Convert.ToInt32(Index));
        }

        internal Point PointAt(int i)
        {
            if (i < 1 || i > Rows.Count())
                throw new System.Runtime.InteropServices.COMException("Series.Points: no point " + i);
            if (!points.TryGetValue(i, out var p))
                points[i] = p = new Point(this, i);
            return p;
        }

        public dynamic DataLabels(object Index = null)
        {
            var labels = new DataLabels(this);
            if (Index == null || Index == System.Type.Missing)
                return labels;
            return PointAt(Convert.ToInt32(Index)).DataLabel;
        }

        /// <summary>
        /// Only Type is used, to turn every point's label on or off; the interop method also
        /// applies the other Show options given.
        /// </summary>
        public void ApplyDataLabels(XlDataLabelsType Type = XlDataLabelsType.xlDataLabelsShowValue, object LegendKey = null, object AutoText = null, object HasLeaderLines = null, object ShowSeriesName = null, object ShowCategoryName = null, object ShowValue = null, object ShowPercentage = null, object ShowBubbleSize = null, object Separator = null)
        {
            HasDataLabels = Type != XlDataLabelsType.xlDataLabelsShowNone;
        }

        /// <summary>
        /// Only makes the fill visible; PowerPoint resets all of the series' formatting to the
        /// chart's defaults.
        /// </summary>
        public void ClearFormats() => Format.Fill.Visible = MsoTriState.msoTrue;

        public void Delete() => chart.SeriesCollectionItems.Deleted.Add(Column);

        private int? type;

        private static int GalleryOf(Microsoft.Office.Core.XlChartType chartType)
        {
            var name = chartType.ToString();
            string[] prefixes = { "xl3DColumn", "xl3DBar", "xl3DPie", "xl3DArea", "xl3DLine", "xlColumn", "xlBar", "xlLine", "xlPie", "xlDoughnut", "xlArea", "xlXYScatter", "xlRadar", "xlBubble" };
            int[] types = { -4100, -4099, -4102, -4098, -4101, 3, 2, 4, 5, -4120, 1, -4169, -4151, 15 };
            var i = System.Array.FindIndex(prefixes, name.StartsWith);
            return i < 0 ? (int)chartType : types[i];
        }

        /// <summary>The cell at position p along this series (a row of a column series, a column of a row series).</summary>
        private object At(int p) => chart.ByRows ? chart.Data[Column, p] : chart.Data[p, Column];

        private void SetAt(int p, object value)
        {
            if (chart.ByRows)
                chart.Data[Column, p] = value;
            else
                chart.Data[p, Column] = value;
        }
    }
}
