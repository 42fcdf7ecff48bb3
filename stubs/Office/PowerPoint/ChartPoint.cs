// Stand-in for Microsoft.Office.Interop.PowerPoint.Point (its state; Point is the type the code names): one value of a series with its own format, marker and label.
using System;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ChartPoint
    {
        private readonly Series series;
        private readonly int index;

        internal ChartPoint(Series series, int index)
        {
            this.series = series;
            this.index = index;
            DataLabel = new DataLabel(this);
        }

        public dynamic Parent => series;
        /// <summary>"S{series}P{point}", both 1-based, as the chart names its points.</summary>
        public string Name => "S" + (System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Series>(((Chart)series.Parent).SeriesCollectionItems)).IndexOf(series) + 1) + "P" + index;
        public object Value => ((Array)series.Values).GetValue(index);
        public ChartFormat Format { get; } = new ChartFormat();
        public ChartBorder Border { get; } = new ChartBorder();
        public DataLabel DataLabel { get; }
        public bool HasDataLabel { get; set; }
        public XlMarkerStyle MarkerStyle { get; set; } = XlMarkerStyle.xlMarkerStyleAutomatic;
        public int MarkerSize { get; set; } = 5;
        public int MarkerBackgroundColor { get; set; }
        public int MarkerForegroundColor { get; set; }
        /// <summary>Where the point is drawn in the chart, in points (laid out from the values unless set).</summary>
        public double Left { get => left ?? Bounds()[0]; set => left = value; }
        public double Top { get => top ?? Bounds()[1]; set => top = value; }
        public double Width { get => width ?? Bounds()[2]; set => width = value; }
        public double Height { get => height ?? Bounds()[3]; set => height = value; }
        private double? left, top, width, height;

        public void ApplyDataLabels(XlDataLabelsType Type = XlDataLabelsType.xlDataLabelsShowValue, object LegendKey = null, object AutoText = null, object HasLeaderLines = null, object ShowSeriesName = null, object ShowCategoryName = null, object ShowValue = null, object ShowPercentage = null, object ShowBubbleSize = null, object Separator = null)
        {
            HasDataLabel = Type != XlDataLabelsType.xlDataLabelsShowNone;
        }

        private double[] Bounds() => ((Chart)series.Parent).PointBounds(series, index);
    }
}
