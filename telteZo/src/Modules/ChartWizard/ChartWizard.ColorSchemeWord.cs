/*
 * Applies a color scheme to the active Word chart and can reapply the chart's stored preset.
 * ApplyColorSchemeWD fetches the chart, records the scheme string on it with SetChartTag, and then
 * walks every series. For each series it either colors the series as a whole or, in autofit mode,
 * colors each point on its own. Each color, marker and border value comes from GetSchemeSetting
 * for the series or point index, and the series type decides which of them are written. Every COM
 * object obtained is released in nested finally blocks, innermost first. UpdatePresetWD reads the
 * "preset" tag from the active chart and passes it to ApplyPresetWD.
 */
using telteZo;
using telteZo.Helpers;
using telteZo.Resources;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using XlChartType = Microsoft.Office.Core.XlChartType;
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        #region Word specific

        /// <summary>
        /// Applies a color scheme to the chart
        /// </summary>
        /// <param name="colorScheme">XML configuration of the color scheme</param>
        private void ApplyColorSchemeWD(string colorScheme)
        {
            // An empty or whitespace scheme, or a null XmlConfig, returns before any COM object is
            // fetched, so nothing needs releasing and the chart is left unchanged.
            if (string.IsNullOrWhiteSpace(colorScheme)) return;
            if (XmlConfig == null) return;

            // These references are declared outside the try so the outer finally can release
            // whichever of them were actually obtained, even if a later step throws.
            Microsoft.Office.Interop.Word.Chart WdChart = null;
            SeriesCollection WdSeriesCollection = null;
            Series WdLegendSeries = null;


            try
            {
                // GetActiveChart is cast to a Word chart. A null result means there is no chart to
                // color, so the method returns and the finally finds every reference still null.
                WdChart = (Microsoft.Office.Interop.Word.Chart)GetActiveChart();
                if (WdChart == null) return;

                // The scheme is recorded on the chart under the "colorscheme" key before any
                // coloring starts, so the tag is already set even if a later COM call fails.
                SetChartTag(WdChart, "colorscheme", colorScheme);

                // Autofit switches to per-point coloring: each point takes the scheme entries for
                // its own index, rather than the whole series taking the entries for the series
                // index.
                Boolean autofit = false;
                WdSeriesCollection = WdChart.SeriesCollection(System.Type.Missing);
                // The first series is read only to test the single-series case. It is kept in
                // WdLegendSeries so the outer finally can release it.
                WdLegendSeries = WdSeriesCollection[1];
                // The prompt appears only for a chart with exactly one series that is neither pie
                // nor doughnut. Pie and doughnut series turn autofit on inside the loop without
                // asking.
                if (WdSeriesCollection.Count == 1 && WdLegendSeries.Type != (Int32)XlChartGallery.xlPie && WdLegendSeries.Type != xlDoughnut)
                {
                    // A Yes answer to the localized question switches to per-point coloring. Any
                    // other answer leaves autofit false, so the single series gets one set of
                    // colors.
                    if (UiHelpers.AskQuestion(ResourceManager.GetString("ApplyColorScheme_SingleSeries"), MessageBoxButtons.YesNo,
                            MessageBoxDefaultButton.Button1, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        autofit = true;
                    }
                }

                // apply color scheme
                for (Int32 SeriesIndex = 1; SeriesIndex <= WdSeriesCollection.Count; SeriesIndex++)
                {
                    // These per-series references are reset to null on each pass, so the finally
                    // of this pass releases only what this series obtained.
                    Series WdSeries = null;
                    ChartFormat WdChartFormat = null;
                    LineFormat WdLineFormat = null;
                    ColorFormat WdLineForeColor = null;
                    FillFormat WdFillFormat = null;
                    ColorFormat WdFillForeColor = null;
                    DataLabels WdDataLabels = null;
                    Points WdPoints = null;
                    ChartBorder WdBorder = null;

                    try
                    {

                        // Office collections are 1-based, which is why the loop runs from 1 to
                        // Count inclusive. A chart with three series gets indexes 1, 2 and 3.
                        WdSeries = WdSeriesCollection[SeriesIndex];
                        WdChartFormat = WdSeries.Format;
                        WdLineFormat = WdChartFormat.Line;
                        WdLineForeColor = WdLineFormat.ForeColor;
                        WdFillFormat = WdChartFormat.Fill;
                        WdFillForeColor = WdFillFormat.ForeColor;
                        // A pie or doughnut series turns autofit on, and nothing resets it. Every
                        // series after it in the loop is therefore also colored point by point.
                        if (WdSeries.Type == (Int32)XlChartGallery.xlPie || WdSeries.Type == xlDoughnut)
                        {
                            autofit = true;
                        }

                        if (autofit == true)
                        {
                            // A visible series line with a weight of zero or less is hidden before
                            // the points are processed.
                            if (WdLineFormat.Visible == MsoTriState.msoTrue && WdLineFormat.Weight <= 0)
                            {
                                WdLineFormat.Visible = MsoTriState.msoFalse;
                            }

                            // Type.Missing asks for the whole points collection. The reference is
                            // released by the series-level finally, not the per-point one.
                            WdPoints = WdSeries.Points(System.Type.Missing);
                            for (Int32 PointIndex = 1; PointIndex <= WdPoints.Count; PointIndex++)
                            {
                                // These per-point references are reset for every point and
                                // released by the inner finally, so a failure on one point does
                                // not leave earlier points' objects held.
                                Point WdPoint = null;
                                ChartFormat WdPointFormat = null;
                                LineFormat WdPointLineFormat = null;
                                ColorFormat WdPointLineForeColor = null;
                                FillFormat WdPointFillFormat = null;
                                ColorFormat WdPointFillForeColor = null;
                                DataLabel WdPointDataLabel = null;
                                ChartBorder WdPointBorder = null;

                                try
                                {

                                    // Settings are looked up by point index, so point 3 receives
                                    // whatever GetSchemeSetting returns for index 3. A null result
                                    // means that property is left as it is.
                                    Int32? PointFillColor = GetSchemeSetting("fill", colorScheme, PointIndex);
                                    Int32? PointLineColor = GetSchemeSetting("line", colorScheme, PointIndex);
                                    Int32? PointFontColor = GetSchemeSetting("font", colorScheme, PointIndex);

                                    Int32? PointMarkerForegroundColor = GetSchemeSetting("markerForeground", colorScheme, PointIndex);
                                    Int32? PointMarkerBackgroundColor = GetSchemeSetting("markerBackground", colorScheme, PointIndex);
                                    Int32? PointMarkerStyle = GetSchemeSetting("markerStyle", colorScheme, PointIndex);
                                    Int32? PointMarkerSize = GetSchemeSetting("markerSize", colorScheme, PointIndex);
                                    Int32? PointBorderColor = GetSchemeSetting("border", colorScheme, PointIndex);

                                    WdPoint = WdPoints[PointIndex];
                                    WdPointFormat = WdPoint.Format;
                                    WdPointLineFormat = WdPointFormat.Line;
                                    WdPointLineForeColor = WdPointLineFormat.ForeColor;
                                    WdPointFillFormat = WdPointFormat.Fill;
                                    WdPointFillForeColor = WdPointFillFormat.ForeColor;

                                    // autofit line
                                    if (WdPointLineFormat.Visible == MsoTriState.msoTrue && WdPointLineFormat.Weight <= 0)
                                    {
                                        // This is the same rule as at series level: a visible line
                                        // with no positive weight is hidden, so the checks below
                                        // that need Weight > 0 skip it.
                                        WdPointLineFormat.Visible = MsoTriState.msoFalse;
                                    }

                                    // The series type, not the point, decides which properties are
                                    // written. Types not listed fall to the default case and keep
                                    // their colors, though their data labels can still be handled
                                    // below.
                                    switch (WdSeries.Type)
                                    {
                                        case (Int32)XlChartGallery.xlArea:
                                        case (Int32)XlChartGallery.xlBar:
                                        case (Int32)XlChartGallery.xlColumn:
                                        case (Int32)XlChartGallery.xlPie:
                                        case xlDoughnut:
                                            // For area, bar, column, pie and doughnut, the line
                                            // color is written only when the outline is visible
                                            // with a positive weight, and the fill only when the
                                            // fill is visible. Hidden parts stay hidden.
                                            if (WdPointLineFormat.Visible == MsoTriState.msoTrue && WdPointLineFormat.Weight > 0 && PointLineColor != null)
                                            {
                                                WdPointLineForeColor.RGB = (Int32)PointLineColor;
                                            }
                                            if (WdPointFillFormat.Visible == MsoTriState.msoTrue && PointFillColor != null)
                                            {
                                                WdPointFillForeColor.RGB = (Int32)PointFillColor;
                                            }
                                            break;
                                        case (Int32)XlChartGallery.xlLine:
                                        case xlXYScatter:
                                            // Within the line and scatter types, a series whose
                                            // ChartType is xlBubble is colored like the filled
                                            // types, using both the line and the fill settings.
                                            if (WdSeries.ChartType == XlChartType.xlBubble)
                                            {
                                                if (WdPointLineFormat.Visible == MsoTriState.msoTrue && WdPointLineFormat.Weight > 0 && PointLineColor != null)
                                                {
                                                    WdPointLineForeColor.RGB = (Int32)PointLineColor;
                                                }
                                                if (WdPointFillFormat.Visible == MsoTriState.msoTrue && PointFillColor != null)
                                                {
                                                    WdPointFillForeColor.RGB = (Int32)PointFillColor;
                                                }
                                            }
                                            else
                                            {
                                                // For plain line and scatter points, the scheme's
                                                // fill entry sets the line color. The line entry is
                                                // not used in this branch.
                                                if (WdPointLineFormat.Visible == MsoTriState.msoTrue && WdPointLineFormat.Weight > 0 && PointFillColor != null)
                                                {
                                                    WdPointLineForeColor.RGB = (Int32)PointFillColor;
                                                }
                                                // Marker colors are written only when a setting
                                                // exists and the current value is not -2.
                                                if (WdPoint.MarkerForegroundColor != -2 && PointMarkerForegroundColor != null)
                                                {
                                                    WdPoint.MarkerForegroundColor = (Int32)PointMarkerForegroundColor;
                                                }
                                                if (WdPoint.MarkerBackgroundColor != -2 && PointMarkerBackgroundColor != null)
                                                {
                                                    WdPoint.MarkerBackgroundColor = (Int32)PointMarkerBackgroundColor;
                                                }
                                                // Style and size are written only when the point
                                                // already shows a marker, so points without markers
                                                // never gain one. The size check reads MarkerStyle
                                                // again, after the style may have just been changed.
                                                if (WdPoint.MarkerStyle != XlMarkerStyle.xlMarkerStyleNone && PointMarkerStyle != null)
                                                {
                                                    WdPoint.MarkerStyle = (XlMarkerStyle)PointMarkerStyle;
                                                }
                                                if (WdPoint.MarkerStyle != XlMarkerStyle.xlMarkerStyleNone && PointMarkerSize != null)
                                                {
                                                    WdPoint.MarkerSize = (Int32)PointMarkerSize;
                                                }
                                                WdPointBorder = WdPoint.Border;
                                                // The border color is compared through dynamic so
                                                // that the comparison with -2 compiles whatever type
                                                // Color returns. The border is fetched only in this
                                                // branch, so elsewhere WdPointBorder stays null and
                                                // is skipped on release.
                                                if ((dynamic)WdPointBorder.Color != -2 && PointBorderColor != null)
                                                {
                                                    WdPointBorder.Color = (Int32)PointBorderColor;
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }

                                    // change font color
                                    if (WdPoint.HasDataLabel && PointFontColor.HasValue)
                                    {
                                        // The label is fetched only when the point has one and a
                                        // font color exists. HasValue has been checked, so the
                                        // nullable assigned to Font.Color below always carries a
                                        // value.
                                        WdPointDataLabel = WdPoint.DataLabel;
                                        switch (WdSeries.Type)
                                        {
                                            case (Int32)XlChartGallery.xlBar:
                                            case (Int32)XlChartGallery.xlColumn:
                                                // For bar and column, only labels drawn inside the
                                                // shape (center, inside base, inside end) are
                                                // recolored. Labels outside the bar keep their
                                                // current color.
                                                if (WdPointDataLabel.Position == XlDataLabelPosition.xlLabelPositionCenter ||
                                                    WdPointDataLabel.Position == XlDataLabelPosition.xlLabelPositionInsideBase ||
                                                    WdPointDataLabel.Position == XlDataLabelPosition.xlLabelPositionInsideEnd)
                                                {
                                                    WdPointDataLabel.Font.Color = PointFontColor;
                                                }
                                                break;
                                            // For pie, only center and inside-end labels are
                                            // recolored, while doughnut labels are always
                                            // recolored. Points of line and scatter series keep
                                            // their label colors.
                                            case (Int32)XlChartGallery.xlPie:
                                                if (WdPointDataLabel.Position == XlDataLabelPosition.xlLabelPositionCenter ||
                                                    WdPointDataLabel.Position == XlDataLabelPosition.xlLabelPositionInsideEnd)
                                                {
                                                    WdPointDataLabel.Font.Color = PointFontColor;
                                                }
                                                break;
                                            case xlDoughnut:
                                                WdPointDataLabel.Font.Color = PointFontColor;
                                                break;
                                            default:
                                                break;
                                        }
                                    }

                                }
                                finally
                                {
                                    // Objects are released in reverse order of acquisition, each
                                    // with a null guard, since an exception may have stopped the
                                    // try before some were obtained.
                                    if (WdPointBorder != null) Marshal.ReleaseComObject(WdPointBorder);
                                    if (WdPointDataLabel != null) Marshal.ReleaseComObject(WdPointDataLabel);
                                    if (WdPointFillForeColor != null) Marshal.ReleaseComObject(WdPointFillForeColor);
                                    if (WdPointFillFormat != null) Marshal.ReleaseComObject(WdPointFillFormat);
                                    if (WdPointLineForeColor != null) Marshal.ReleaseComObject(WdPointLineForeColor);
                                    if (WdPointLineFormat != null) Marshal.ReleaseComObject(WdPointLineFormat);
                                    if (WdPointFormat != null) Marshal.ReleaseComObject(WdPointFormat);
                                    if (WdPoint != null) Marshal.ReleaseComObject(WdPoint);
                                }
                            }

                            // In autofit mode the series is colored only through its points, so
                            // continue skips the series-level block. The finally still runs and
                            // releases the series' objects.
                            continue;
                        }

                        // Series-level settings use the series index, so the second series takes
                        // the entries GetSchemeSetting returns for index 2. A null entry leaves
                        // that property unchanged.
                        Int32? SeriesFillColor = GetSchemeSetting("fill", colorScheme, SeriesIndex);
                        Int32? SeriesLineColor = GetSchemeSetting("line", colorScheme, SeriesIndex);
                        Int32? SeriesFontColor = GetSchemeSetting("font", colorScheme, SeriesIndex);

                        Int32? SeriesMarkerForegroundColor = GetSchemeSetting("markerForeground", colorScheme, SeriesIndex);
                        Int32? SeriesMarkerBackgroundColor = GetSchemeSetting("markerBackground", colorScheme, SeriesIndex);
                        Int32? SeriesMarkerStyle = GetSchemeSetting("markerStyle", colorScheme, SeriesIndex);
                        Int32? SeriesMarkerSize = GetSchemeSetting("markerSize", colorScheme, SeriesIndex);
                        Int32? SeriesBorderColor = GetSchemeSetting("border", colorScheme, SeriesIndex);

                        // autofit line
                        if (WdLineFormat.Visible == MsoTriState.msoTrue && WdLineFormat.Weight <= 0)
                        {
                            // A visible line with no positive weight is hidden, so the line-color
                            // checks below skip it.
                            WdLineFormat.Visible = MsoTriState.msoFalse;
                        }

                        // This mirrors the per-point dispatch, but writes the series' own format,
                        // marker and border properties.
                        switch (WdSeries.Type)
                        {
                            case (Int32)XlChartGallery.xlArea:
                            case (Int32)XlChartGallery.xlBar:
                            case (Int32)XlChartGallery.xlColumn:
                            case (Int32)XlChartGallery.xlPie:
                            case xlDoughnut:
                                if (WdLineFormat.Visible == MsoTriState.msoTrue && WdLineFormat.Weight > 0 && SeriesLineColor != null)
                                {
                                    WdLineForeColor.RGB = (Int32)SeriesLineColor;
                                }
                                if (WdFillFormat.Visible == MsoTriState.msoTrue && SeriesFillColor != null)
                                {
                                    WdFillForeColor.RGB = (Int32)SeriesFillColor;
                                }
                                break;
                            case (Int32)XlChartGallery.xlLine:
                            case xlXYScatter:
                                if (WdSeries.ChartType == XlChartType.xlBubble)
                                {
                                    if (WdLineFormat.Visible == MsoTriState.msoTrue && WdLineFormat.Weight > 0 && SeriesLineColor != null)
                                    {
                                        WdLineForeColor.RGB = (Int32)SeriesLineColor;
                                    }
                                    if (WdFillFormat.Visible == MsoTriState.msoTrue && SeriesFillColor != null)
                                    {
                                        WdFillForeColor.RGB = (Int32)SeriesFillColor;
                                    }
                                }
                                else
                                {
                                    // As with points, plain line and scatter series take their
                                    // line color from the fill setting.
                                    if (WdLineFormat.Visible == MsoTriState.msoTrue && WdLineFormat.Weight > 0 && SeriesFillColor != null)
                                    {
                                        WdLineForeColor.RGB = (Int32)SeriesFillColor;
                                    }
                                    if (WdSeries.MarkerForegroundColor != -2 && SeriesMarkerForegroundColor != null)
                                    {
                                        WdSeries.MarkerForegroundColor = (Int32)SeriesMarkerForegroundColor;
                                    }
                                    if (WdSeries.MarkerBackgroundColor != -2 && SeriesMarkerBackgroundColor != null)
                                    {
                                        WdSeries.MarkerBackgroundColor = (Int32)SeriesMarkerBackgroundColor;
                                    }
                                    if (WdSeries.MarkerStyle != XlMarkerStyle.xlMarkerStyleNone && SeriesMarkerStyle != null)
                                    {
                                        WdSeries.MarkerStyle = (XlMarkerStyle)SeriesMarkerStyle;
                                    }
                                    // The size check runs after the style may have been changed
                                    // above. It still only applies while the series shows some
                                    // marker.
                                    if (WdSeries.MarkerStyle != XlMarkerStyle.xlMarkerStyleNone && SeriesMarkerSize != null)
                                    {
                                        WdSeries.MarkerSize = (Int32)SeriesMarkerSize;
                                    }
                                    // The border is fetched only for non-bubble line and scatter
                                    // series. In every other branch WdBorder stays null, and the
                                    // finally skips it.
                                    WdBorder = WdSeries.Border;
                                    if ((dynamic)WdBorder.Color != -2 && SeriesBorderColor != null)
                                    {
                                        WdBorder.Color = (Int32)SeriesBorderColor;
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                        // change font color
                        if (WdSeries.Type != xl3DSurface
                            && WdSeries.HasDataLabels && SeriesFontColor.HasValue)
                        {
                            // Surface series are excluded before HasDataLabels is read.
                            // Type.Missing returns the label collection for the whole series.
                            WdDataLabels = WdSeries.DataLabels(System.Type.Missing);
                            switch (WdSeries.Type)
                            {
                                // Area and doughnut labels are always recolored, and pie labels
                                // only at center or inside end. Line series and any unlisted type
                                // keep their label colors.
                                case (Int32)XlChartGallery.xlArea:
                                case xlDoughnut:
                                    WdDataLabels.Font.Color = SeriesFontColor;
                                    break;
                                case (Int32)XlChartGallery.xlPie:
                                    if (WdDataLabels.Position == XlDataLabelPosition.xlLabelPositionCenter ||
                                        WdDataLabels.Position == XlDataLabelPosition.xlLabelPositionInsideEnd)
                                    {
                                        WdDataLabels.Font.Color = SeriesFontColor;
                                    }
                                    break;
                                case (Int32)XlChartGallery.xlBar:
                                case (Int32)XlChartGallery.xlColumn:
                                    // Bar and column labels are recolored only when they sit
                                    // inside the shape, matching the per-point rule.
                                    if (WdDataLabels.Position == XlDataLabelPosition.xlLabelPositionCenter ||
                                        WdDataLabels.Position == XlDataLabelPosition.xlLabelPositionInsideBase ||
                                        WdDataLabels.Position == XlDataLabelPosition.xlLabelPositionInsideEnd)
                                    {
                                        WdDataLabels.Font.Color = SeriesFontColor;
                                    }
                                    break;
                                case xlXYScatter:
                                    // Among scatter series, only bubble charts with centered
                                    // labels get the font color, since those labels sit on the
                                    // bubble.
                                    if (WdSeries.ChartType == XlChartType.xlBubble &&
                                        WdDataLabels.Position == XlDataLabelPosition.xlLabelPositionCenter)
                                    {
                                        WdDataLabels.Font.Color = SeriesFontColor;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        // The series-level objects are released after all per-point objects for
                        // this series have already been released. The order is border, labels,
                        // points, then the format chain, then the series itself.
                        if (WdBorder != null) Marshal.ReleaseComObject(WdBorder);
                        if (WdDataLabels != null) Marshal.ReleaseComObject(WdDataLabels);
                        if (WdPoints != null) Marshal.ReleaseComObject(WdPoints);
                        if (WdFillForeColor != null) Marshal.ReleaseComObject(WdFillForeColor);
                        if (WdFillFormat != null) Marshal.ReleaseComObject(WdFillFormat);
                        if (WdLineForeColor != null) Marshal.ReleaseComObject(WdLineForeColor);
                        if (WdLineFormat != null) Marshal.ReleaseComObject(WdLineFormat);
                        if (WdChartFormat != null) Marshal.ReleaseComObject(WdChartFormat);
                        if (WdSeries != null) Marshal.ReleaseComObject(WdSeries);
                    }
                }
            }
            finally
            {
                // The chart-level references are released last, after the loop, whether it
                // finished or threw. They are released in the reverse of the order they were
                // obtained.
                if (WdLegendSeries != null) Marshal.ReleaseComObject(WdLegendSeries);
                if (WdSeriesCollection != null) Marshal.ReleaseComObject(WdSeriesCollection);
                if (WdChart != null) Marshal.ReleaseComObject(WdChart);
            }
        }

        /// <summary>
        /// Remake the preset
        /// </summary>
        public void UpdatePresetWD()
        {
            // The chart reference starts as null so the finally releases it only if GetActiveChart
            // returned one.
            Microsoft.Office.Interop.Word.Chart WdChart = null;

            try
            {
                // With no active chart nothing happens. Otherwise the preset name stored on the
                // chart under the "preset" key is handed to ApplyPresetWD to be applied again.
                WdChart = (Microsoft.Office.Interop.Word.Chart)GetActiveChart();
                if (WdChart != null)
                {
                    ApplyPresetWD(GetChartTag(WdChart, "preset"));
                }
            }
            finally
            {
                // The chart reference is released even when GetChartTag or ApplyPresetWD throws.
                if (WdChart != null) Marshal.ReleaseComObject(WdChart);
            }

        }



        #endregion


    }

}
