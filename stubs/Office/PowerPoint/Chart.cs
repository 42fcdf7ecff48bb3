// Stand-in for Microsoft.Office.Interop.PowerPoint.Chart: chart type, series (read from its data sheet), axes, title, legend and areas in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Chart
    {
        private readonly Dictionary<string, Axis> axes = new Dictionary<string, Axis>();
        private readonly Dictionary<string, bool> hasAxis = new Dictionary<string, bool>();

        public Chart(object parent, Microsoft.Office.Core.XlChartType type)
        {
            Parent = parent;
            ChartType = type;
            Data = CellGrid.ChartDefault();
            ChartData = new ChartData(this);
            SeriesCollectionItems = new SeriesCollection(this);
            Legend = new Legend(this);
        }

        internal CellGrid Data;
        internal SeriesCollection SeriesCollectionItems;

        public dynamic Parent { get; }
        public Microsoft.Office.Core.XlChartType ChartType { get; set; }
        public bool HasTitle { get; set; }
        public bool HasLegend { get; set; } = true;
        public bool HasDataTable { get; set; }
        public ChartTitle ChartTitle { get; } = new ChartTitle();
        public Legend Legend { get; }
        public PlotArea PlotArea { get; } = new PlotArea();
        public ChartArea ChartArea { get; } = new ChartArea();
        public ChartFormat Format { get; } = new ChartFormat();
        public int ChartStyle { get; set; } = 201;
        internal int GapWidth = 219, Overlap = -27, DoughnutHoleSize = 75, FirstSliceAngle;

        /// <summary>The data block the series come from: first row names, first column categories (null: all the data).</summary>
        internal int[] Region;
        internal int FirstRow => Region?[0] ?? 1;
        internal int FirstColumn => Region?[1] ?? 1;
        internal int LastRow => Region?[2] ?? Data.LastRow;
        internal int LastColumn => Region?[3] ?? Data.LastColumn;

        /// <summary>Takes the series from a block of the data sheet, e.g. "='Sheet1'!$A$1:$C$5".</summary>
        public void SetSourceData(string Source, object PlotBy = null)
        {
            var address = Source.Split('!')[Source.Split('!').Length - 1].Replace("$", "").Split(':');
            int[] a = CellOf(address[0]), b = address.Length > 1 ? CellOf(address[1]) : a;
            Region = new[] { a[0], a[1], b[0], b[1] };
            ByRows = PlotBy is Microsoft.Office.Interop.Excel.XlRowCol by && by == Microsoft.Office.Interop.Excel.XlRowCol.xlRows;
            SeriesCollectionItems = new SeriesCollection(this);
        }

        private static int[] CellOf(string s)
        {
            int col = 0, i = 0;
            for (; i < s.Length && char.IsLetter(s[i]); i++)
                col = col * 26 + (char.ToUpperInvariant(s[i]) - 'A' + 1);
            return new[] { int.Parse(s.Substring(i)), col };
        }

        public dynamic ChartGroups(object Index = null) => Index == null || Index == System.Type.Missing ? (object)new ChartGroups(this) : new ChartGroup(this);
        public ChartData ChartData { get; }
        public Shapes Shapes { get; } = new Shapes(null);
        public ChartDataTable DataTable { get; } = new ChartDataTable();

        /// <summary>Whether the chart shows an axis (the chart's default member).</summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public bool this[XlAxisType Index1, XlAxisGroup Index2 = XlAxisGroup.xlPrimary]
        {
            get => hasAxis.TryGetValue(Index1 + "/" + Index2, out var v) ? v : Index2 == XlAxisGroup.xlPrimary;
            set => hasAxis[Index1 + "/" + Index2] = value;
        }

        public Chart HasAxis => this;

        public dynamic Axes(object Type = null, XlAxisGroup AxisGroup = XlAxisGroup.xlPrimary)
        {
            if (Type == null || Type == System.Type.Missing)
                return new Axes(this);
            var type = Type is XlAxisType t ? t : XlAxisType.xlValue;
            string key = type + "/" + AxisGroup;
            if (!axes.TryGetValue(key, out var axis))
                axes[key] = axis = new Axis(this, type, AxisGroup);
            return axis;
        }

        /// <summary>All series, or one by 1-based index or name.</summary>
        public dynamic SeriesCollection(object Index = null)
        {
            if (Index == null || Index == System.Type.Missing)
                return SeriesCollectionItems;
            return SeriesCollectionItems.Item(Index);
        }

        public void ApplyDataLabels(XlDataLabelsType Type = XlDataLabelsType.xlDataLabelsShowValue, object LegendKey = null, object AutoText = null, object HasLeaderLines = null, object ShowSeriesName = null, object ShowCategoryName = null, object ShowValue = null, object ShowPercentage = null, object ShowBubbleSize = null, object Separator = null)
        {
            foreach (Series s in SeriesCollectionItems)
                s.ApplyDataLabels(Type);
        }

        /// <summary>Whether each series is a row of the data block (SetSourceData by xlRows) rather than a column.</summary>
        internal bool ByRows;

        private bool Stacked => ChartType.ToString().Contains("Stacked");

        /// <summary>The values of every series, one array each; what is no number counts as 0.</summary>
        private List<double[]> SeriesValues()
        {
            var list = new List<double[]>();
            foreach (Series s in SeriesCollectionItems)
            {
                var a = (Array)s.Values;
                var v = new double[a.Length];
                for (int i = 0; i < a.Length; i++)
                    double.TryParse(Convert.ToString(a.GetValue(a.GetLowerBound(0) + i), System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v[i]);
                list.Add(v);
            }
            return list;
        }

        /// <summary>The lowest and highest value drawn (of the stacks when stacked), 0 included.</summary>
        internal double[] DataRange()
        {
            double lo = 0, hi = 0;
            var values = SeriesValues();
            for (int i = 0; i < (values.Count == 0 ? 0 : values.Max(v => v.Length)); i++)
            {
                double pos = 0, neg = 0;
                foreach (var v in values)
                {
                    double x = i < v.Length ? v[i] : 0;
                    if (Stacked) { if (x >= 0) pos += x; else neg += x; }
                    else { pos = Math.Max(pos, x); neg = Math.Min(neg, x); }
                }
                hi = Math.Max(hi, pos);
                lo = Math.Min(lo, neg);
            }
            return new[] { lo, hi };
        }

        /// <summary>
        /// Left, top, width and height of point index (1-based) of a series in the plot area: one
        /// slot per category with the gap width around the bars, values along the value axis scale;
        /// stacked bars start where the earlier series of the same sign end. Bars (xlBar*) lie
        /// across, the first category at the bottom.
        /// </summary>
        internal double[] PointBounds(Series series, int index)
        {
            var all = SeriesCollectionItems.Cast<Series>().ToList();
            var values = SeriesValues();
            int si = all.IndexOf(series), n = values[si].Length;
            var axis = (Axis)Axes(XlAxisType.xlValue);
            double min = axis.MinimumScale, max = axis.MaximumScale;
            bool across = ChartType.ToString().StartsWith("xlBar");
            var plot = PlotBounds();
            double left = plot[0], top = plot[1], w = plot[2], h = plot[3];
            double length = across ? w : h, slot = (across ? h : w) / n;
            int bars = Stacked ? 1 : values.Count;
            double thick = slot * 100 / (100 + GapWidth) / bars;
            double x = values[si][index - 1], from = 0;
            if (Stacked)
                for (int j = 0; j < si; j++)
                    if (values[j][index - 1] >= 0 == x >= 0) from += values[j][index - 1];
            double a = (Math.Min(from, from + x) - min) / (max - min) * length, b = (Math.Max(from, from + x) - min) / (max - min) * length;
            double start = (index - 1) * slot + (slot - thick * bars) / 2 + (Stacked ? 0 : si * thick);
            return across
                ? new[] { left + a, top + h - start - thick, b - a, thick }
                : new[] { left + start, top + h - b, thick, b - a };
        }

        /// <summary>The inner plot area (the outer one while no inner size is set): left, top, width, height.</summary>
        internal double[] PlotBounds() => PlotArea.InsideWidth > 0 && PlotArea.InsideHeight > 0
            ? new[] { PlotArea.InsideLeft, PlotArea.InsideTop, PlotArea.InsideWidth, PlotArea.InsideHeight }
            : new[] { PlotArea.Left, PlotArea.Top, PlotArea.Width, PlotArea.Height };
    }
}
