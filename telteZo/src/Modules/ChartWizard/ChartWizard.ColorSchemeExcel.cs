/*
 * Applies a named color scheme to the active Excel chart and re-applies a preset stored on the
 * chart. ApplyColorSchemeXL gets the active chart and records the scheme name in a chart tag. It
 * then walks the series and writes fill, line, marker, border and data-label font settings, either
 * for the whole series or point by point. Each setting is looked up with GetSchemeSetting by kind,
 * scheme name and a 1-based index, and a missing (null) setting leaves that property as it is.
 * UpdatePresetXL reads the chart's "preset" tag and passes it to ApplyPresetXL.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using telteZo.Helpers;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard
    {
        /// <summary>
        /// Looks up every setting per index, so scheme entry N goes to series N, or to point N when
        /// coloring by point. The COM objects it keeps in locals are released in finally blocks,
        /// innermost first, so Excel is not left holding references after the call.
        /// </summary>
        private void ApplyColorSchemeXL(string colorScheme)
        {
            // A blank scheme name returns before the chart is touched, so no tag is written.
            if (string.IsNullOrWhiteSpace(colorScheme))
            {
                return;
            }

            // Without XmlConfig the method also returns before doing anything to the chart.
            if (XmlConfig == null)
            {
                return;
            }

            // These three are declared outside the try so the outer finally can release whichever
            // of them were actually assigned.
            Excel.Chart chart = null;
            Excel.SeriesCollection seriesCollection = null;
            Excel.Series firstSeries = null;
            try
            {
                chart = GetActiveChart();
                // No active chart means there is nothing to color, and the finally still runs with
                // only null locals.
                if (chart == null)
                {
                    return;
                }

                // The tag is written before any series is changed, so the scheme name is stored
                // even if a later step throws.
                SetChartTag(chart, "colorscheme", colorScheme);

                // When set, the scheme is applied point by point instead of series by series.
                bool colorByPoint = false;

                // Type.Missing asks for the whole collection rather than a single series.
                seriesCollection = chart.SeriesCollection(Type.Missing);
                firstSeries = seriesCollection.Item(1);

                // The conditions short-circuit from left to right, so the dialog only appears for
                // a chart with exactly one series that is neither pie nor doughnut. Pie and
                // doughnut series are switched to point coloring in the loop below without asking.
                if (seriesCollection.Count == 1 &&
                    firstSeries.Type != (int)Excel.XlChartType.xlPie &&
                    firstSeries.Type != xlDoughnut &&
                    UiHelpers.AskQuestion(ResourceManager.GetString("ApplyColorScheme_SingleSeries"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    colorByPoint = true;
                }

                // COM collections are 1-based, so idx runs from 1 to Count inclusive and also
                // serves as the scheme index for series-level settings.
                for (int idx = 1; idx <= seriesCollection.Count; idx++)
                {
                    // These locals are declared inside the loop so that each iteration's finally
                    // releases only the objects fetched for that series.
                    Excel.Series series = null;
                    Excel.ChartFormat seriesFormat = null;
                    Excel.LineFormat lineFormat = null;
                    Excel.ColorFormat lineColorFormat = null;
                    Excel.FillFormat fillFormat = null;
                    Excel.ColorFormat fillColorFormat = null;
                    Excel.DataLabels dataLabels = null;
                    Excel.Points points = null;
                    Excel.Border seriesBorder = null;
                    try
                    {
                        series = seriesCollection.Item(idx);
                        seriesFormat = series.Format;
                        lineFormat = seriesFormat.Line;
                        lineColorFormat = lineFormat.ForeColor;
                        fillFormat = seriesFormat.Fill;
                        fillColorFormat = fillFormat.ForeColor;

                        // The flag is never reset, so once a pie or doughnut series sets it, every
                        // later series in the loop is also colored point by point.
                        if (series.Type == (int)Excel.XlChartType.xlPie || series.Type == xlDoughnut)
                        {
                            colorByPoint = true;
                        }

                        if (colorByPoint)
                        {
                            // A line that is visible but has weight zero or less is hidden. The
                            // later color steps require a weight above zero, so this line then
                            // gets no color.
                            if (lineFormat.Visible == Office.MsoTriState.msoTrue && lineFormat.Weight <= 0f)
                            {
                                lineFormat.Visible = Office.MsoTriState.msoFalse;
                            }

                            // Points(Type.Missing) returns the whole points collection. It is
                            // stored in the series-level local so the outer finally releases it
                            // once all points are done.
                            points = series.Points(Type.Missing);
                            for (int pIdx = 1; pIdx <= points.Count; pIdx++)
                            {
                                Excel.Point point = null;
                                Excel.ChartFormat pointFormat = null;
                                Excel.LineFormat pointLine = null;
                                Excel.ColorFormat pointLineColor = null;
                                Excel.FillFormat pointFill = null;
                                Excel.ColorFormat pointFillColor = null;
                                Excel.DataLabel dataLabel = null;
                                Excel.Border pointBorder = null;
                                try
                                {
                                    // Settings are keyed by the point index here. For a pie with
                                    // three slices, slice 2 gets GetSchemeSetting("fill",
                                    // colorScheme, 2).
                                    int? pointFillValue = GetSchemeSetting("fill", colorScheme, pIdx);
                                    int? pointLineValue = GetSchemeSetting("line", colorScheme, pIdx);
                                    int? pointFontColor = GetSchemeSetting("font", colorScheme, pIdx);
                                    int? pointMarkerForeground = GetSchemeSetting("markerForeground", colorScheme, pIdx);
                                    int? pointMarkerBackground = GetSchemeSetting("markerBackground", colorScheme, pIdx);
                                    int? pointMarkerStyle = GetSchemeSetting("markerStyle", colorScheme, pIdx);
                                    int? pointMarkerSize = GetSchemeSetting("markerSize", colorScheme, pIdx);
                                    int? pointBorderValue = GetSchemeSetting("border", colorScheme, pIdx);

                                    point = points.Item(pIdx);
                                    pointFormat = point.Format;
                                    pointLine = pointFormat.Line;
                                    pointLineColor = pointLine.ForeColor;
                                    pointFill = pointFormat.Fill;
                                    pointFillColor = pointFill.ForeColor;

                                    // This is the same zero-weight rule as at series level,
                                    // applied to each point's own outline.
                                    if (pointLine.Visible == Office.MsoTriState.msoTrue && pointLine.Weight <= 0f)
                                    {
                                        pointLine.Visible = Office.MsoTriState.msoFalse;
                                    }

                                    // Only the listed chart types are styled, and any other
                                    // series.Type value leaves the point's line, fill and markers
                                    // unchanged.
                                    switch (series.Type)
                                    {
                                        case (int)Excel.XlChartType.xlArea:
                                        case (int)Excel.Constants.xlBar:
                                        case (int)Excel.Constants.xlColumn:
                                        case (int)Excel.XlChartType.xlPie:
                                        case xlDoughnut:
                                            // The outline takes the "line" color only when it is
                                            // visible, has real weight and the scheme defines one.
                                            // The fill is set only when the fill itself is
                                            // visible.
                                            if (pointLine.Visible == Office.MsoTriState.msoTrue && pointLine.Weight > 0f && pointLineValue.HasValue)
                                            {
                                                pointLineColor.RGB = pointLineValue.Value;
                                            }
                                            if (pointFill.Visible == Office.MsoTriState.msoTrue && pointFillValue.HasValue)
                                            {
                                                pointFillColor.RGB = pointFillValue.Value;
                                            }
                                            break;
                                        case (int)Excel.XlChartType.xlLine:
                                        case xlXYScatter:
                                            // Bubble series fall into this branch through their
                                            // Type. ChartType separates them so that bubbles get
                                            // the area-style outline and fill handling instead of
                                            // marker handling.
                                            if (series.ChartType == Excel.XlChartType.xlBubble)
                                            {
                                                if (pointLine.Visible == Office.MsoTriState.msoTrue && pointLine.Weight > 0f && pointLineValue.HasValue)
                                                {
                                                    pointLineColor.RGB = pointLineValue.Value;
                                                }
                                                if (pointFill.Visible == Office.MsoTriState.msoTrue && pointFillValue.HasValue)
                                                {
                                                    pointFillColor.RGB = pointFillValue.Value;
                                                }
                                            }
                                            else
                                            {
                                                // For line and scatter points the line is colored
                                                // with the "fill" setting, not the "line" one. This
                                                // keeps the connecting line the same color as the
                                                // point's main scheme color.
                                                if (pointLine.Visible == Office.MsoTriState.msoTrue && pointLine.Weight > 0f && pointFillValue.HasValue)
                                                {
                                                    pointLineColor.RGB = pointFillValue.Value;
                                                }
                                                // A marker color is only replaced when its current
                                                // value is not -2 and the scheme provides one.
                                                if (point.MarkerForegroundColor != -2 && pointMarkerForeground.HasValue)
                                                {
                                                    point.MarkerForegroundColor = pointMarkerForeground.Value;
                                                }
                                                if (point.MarkerBackgroundColor != -2 && pointMarkerBackground.HasValue)
                                                {
                                                    point.MarkerBackgroundColor = pointMarkerBackground.Value;
                                                }
                                                // The style is written before the size is checked.
                                                // That size check reads the style again, so a style
                                                // just set from the scheme governs whether the size
                                                // is applied.
                                                if (point.MarkerStyle != Excel.XlMarkerStyle.xlMarkerStyleNone && pointMarkerStyle.HasValue)
                                                {
                                                    point.MarkerStyle = (Excel.XlMarkerStyle)pointMarkerStyle.Value;
                                                }
                                                if (point.MarkerStyle != Excel.XlMarkerStyle.xlMarkerStyleNone && pointMarkerSize.HasValue)
                                                {
                                                    point.MarkerSize = pointMarkerSize.Value;
                                                }
                                                // The border is fetched into a local so the finally
                                                // can release it. Its color is changed under the
                                                // same -2 rule as the markers.
                                                pointBorder = point.Border;
                                                if (pointBorder.Color != -2 && pointBorderValue.HasValue)
                                                {
                                                    pointBorder.Color = pointBorderValue.Value;
                                                }
                                            }
                                            break;
                                    }

                                    // Label font color is only applied to points that already show
                                    // a data label. Labels are neither created nor removed.
                                    if (point.HasDataLabel && pointFontColor.HasValue)
                                    {
                                        dataLabel = point.DataLabel;
                                        switch (series.Type)
                                        {
                                            // Doughnut labels always get the scheme font color.
                                            // Bar, column and pie labels get it only in the
                                            // positions tested below, and other chart types are
                                            // left alone.
                                            case xlDoughnut:
                                                dataLabel.Font.Color = pointFontColor;
                                                break;
                                            case (int)Excel.Constants.xlBar:
                                            case (int)Excel.Constants.xlColumn:
                                                // For bar and column charts, only labels placed at
                                                // the center, inside end or inside base are
                                                // recolored.
                                                if (dataLabel.Position == Excel.XlDataLabelPosition.xlLabelPositionCenter ||
                                                    dataLabel.Position == Excel.XlDataLabelPosition.xlLabelPositionInsideEnd ||
                                                    dataLabel.Position == Excel.XlDataLabelPosition.xlLabelPositionInsideBase)
                                                {
                                                    dataLabel.Font.Color = pointFontColor;
                                                }
                                                break;
                                            case (int)Excel.XlChartType.xlPie:
                                                // Pie labels are recolored only at the center or
                                                // inside end. Unlike bars, inside base is not a case
                                                // here.
                                                if (dataLabel.Position == Excel.XlDataLabelPosition.xlLabelPositionCenter ||
                                                    dataLabel.Position == Excel.XlDataLabelPosition.xlLabelPositionInsideEnd)
                                                {
                                                    dataLabel.Font.Color = pointFontColor;
                                                }
                                                break;
                                        }
                                    }
                                }
                                finally
                                {
                                    // Point-level objects are released in reverse order of how
                                    // they were obtained. Those never reached in this pass stay
                                    // null and are skipped.
                                    if (pointBorder != null) { Marshal.ReleaseComObject(pointBorder); }
                                    if (dataLabel != null) { Marshal.ReleaseComObject(dataLabel); }
                                    if (pointFillColor != null) { Marshal.ReleaseComObject(pointFillColor); }
                                    if (pointFill != null) { Marshal.ReleaseComObject(pointFill); }
                                    if (pointLineColor != null) { Marshal.ReleaseComObject(pointLineColor); }
                                    if (pointLine != null) { Marshal.ReleaseComObject(pointLine); }
                                    if (pointFormat != null) { Marshal.ReleaseComObject(pointFormat); }
                                    if (point != null) { Marshal.ReleaseComObject(point); }
                                }
                            }
                            // Point coloring replaces series coloring entirely, so the
                            // series-level steps below are skipped for this series. Its finally
                            // still runs.
                            continue;
                        }

                        // In series mode the index is the series position, so the second series in
                        // the collection uses entry 2 of the scheme for every kind of setting.
                        int? fill = GetSchemeSetting("fill", colorScheme, idx);
                        int? line = GetSchemeSetting("line", colorScheme, idx);
                        int? fontColor = GetSchemeSetting("font", colorScheme, idx);
                        int? markerForeground = GetSchemeSetting("markerForeground", colorScheme, idx);
                        int? markerBackground = GetSchemeSetting("markerBackground", colorScheme, idx);
                        int? markerStyle = GetSchemeSetting("markerStyle", colorScheme, idx);
                        int? markerSize = GetSchemeSetting("markerSize", colorScheme, idx);
                        int? border = GetSchemeSetting("border", colorScheme, idx);

                        // A visible zero-weight series line is hidden so that the weight check
                        // below leaves it uncolored.
                        if (lineFormat.Visible == Office.MsoTriState.msoTrue && lineFormat.Weight <= 0f)
                        {
                            lineFormat.Visible = Office.MsoTriState.msoFalse;
                        }

                        // This switch applies the same type rules as the point switch above, but
                        // writes to the series-wide format, marker and border properties.
                        switch (series.Type)
                        {
                            case (int)Excel.XlChartType.xlArea:
                            case (int)Excel.Constants.xlBar:
                            case (int)Excel.Constants.xlColumn:
                            case (int)Excel.XlChartType.xlPie:
                            case xlDoughnut:
                                if (lineFormat.Visible == Office.MsoTriState.msoTrue && lineFormat.Weight > 0f && line.HasValue)
                                {
                                    lineColorFormat.RGB = line.Value;
                                }
                                if (fillFormat.Visible == Office.MsoTriState.msoTrue && fill.HasValue)
                                {
                                    fillColorFormat.RGB = fill.Value;
                                }
                                break;
                            case (int)Excel.XlChartType.xlLine:
                            case xlXYScatter:
                                if (series.ChartType == Excel.XlChartType.xlBubble)
                                {
                                    if (lineFormat.Visible == Office.MsoTriState.msoTrue && lineFormat.Weight > 0f && line.HasValue)
                                    {
                                        lineColorFormat.RGB = line.Value;
                                    }
                                    if (fillFormat.Visible == Office.MsoTriState.msoTrue && fill.HasValue)
                                    {
                                        fillColorFormat.RGB = fill.Value;
                                    }
                                }
                                else
                                {
                                    // As in the point branch, a non-bubble line or scatter series
                                    // has its line colored from "fill". The "line" entry is not
                                    // used for these series.
                                    if (lineFormat.Visible == Office.MsoTriState.msoTrue && lineFormat.Weight > 0f && fill.HasValue)
                                    {
                                        lineColorFormat.RGB = fill.Value;
                                    }
                                    if (series.MarkerForegroundColor != -2 && markerForeground.HasValue)
                                    {
                                        series.MarkerForegroundColor = markerForeground.Value;
                                    }
                                    if (series.MarkerBackgroundColor != -2 && markerBackground.HasValue)
                                    {
                                        series.MarkerBackgroundColor = markerBackground.Value;
                                    }
                                    // The style is checked and set before the size. A series whose
                                    // marker style is none keeps both its style and its size
                                    // unchanged.
                                    if (series.MarkerStyle != Excel.XlMarkerStyle.xlMarkerStyleNone && markerStyle.HasValue)
                                    {
                                        series.MarkerStyle = (Excel.XlMarkerStyle)markerStyle.Value;
                                    }
                                    if (series.MarkerStyle != Excel.XlMarkerStyle.xlMarkerStyleNone && markerSize.HasValue)
                                    {
                                        series.MarkerSize = markerSize.Value;
                                    }
                                    // The series border is held in seriesBorder so the finally
                                    // releases it, and it is recolored only when the current color
                                    // is not -2.
                                    seriesBorder = series.Border;
                                    if (seriesBorder.Color != -2 && border.HasValue)
                                    {
                                        seriesBorder.Color = border.Value;
                                    }
                                }
                                break;
                        }

                        // 3D surface series are excluded before their labels are read. Only series
                        // that already show data labels and have a "font" entry are considered.
                        if (series.Type != xl3DSurface &&
                            series.HasDataLabels && fontColor.HasValue)
                        {
                            // Type.Missing returns all of the series' labels, so one font color is
                            // applied to all of them at once.
                            dataLabels = series.DataLabels(Type.Missing);
                            switch (series.Type)
                            {
                                // For xlXYScatter, only bubble series with center-positioned
                                // labels are recolored, and plain scatter labels keep their font
                                // color.
                                case xlXYScatter:
                                    if (series.ChartType == Excel.XlChartType.xlBubble &&
                                        dataLabels.Position == Excel.XlDataLabelPosition.xlLabelPositionCenter)
                                    {
                                        dataLabels.Font.Color = fontColor;
                                    }
                                    break;
                                case xlDoughnut:
                                // Doughnut and area labels are recolored wherever they sit.
                                case (int)Excel.XlChartType.xlArea:
                                    dataLabels.Font.Color = fontColor;
                                    break;
                                case (int)Excel.Constants.xlBar:
                                case (int)Excel.Constants.xlColumn:
                                    // Bar and column labels are recolored only in center, inside
                                    // end or inside base positions.
                                    if (dataLabels.Position == Excel.XlDataLabelPosition.xlLabelPositionCenter ||
                                        dataLabels.Position == Excel.XlDataLabelPosition.xlLabelPositionInsideEnd ||
                                        dataLabels.Position == Excel.XlDataLabelPosition.xlLabelPositionInsideBase)
                                    {
                                        dataLabels.Font.Color = fontColor;
                                    }
                                    break;
                                case (int)Excel.XlChartType.xlPie:
                                    // Pie labels are recolored only in center or inside end
                                    // positions.
                                    if (dataLabels.Position == Excel.XlDataLabelPosition.xlLabelPositionCenter ||
                                        dataLabels.Position == Excel.XlDataLabelPosition.xlLabelPositionInsideEnd)
                                    {
                                        dataLabels.Font.Color = fontColor;
                                    }
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        // Series-level objects are released in the reverse order they were
                        // obtained. Points is included here because it is fetched per series.
                        if (seriesBorder != null) { Marshal.ReleaseComObject(seriesBorder); }
                        if (dataLabels != null) { Marshal.ReleaseComObject(dataLabels); }
                        if (points != null) { Marshal.ReleaseComObject(points); }
                        if (fillColorFormat != null) { Marshal.ReleaseComObject(fillColorFormat); }
                        if (fillFormat != null) { Marshal.ReleaseComObject(fillFormat); }
                        if (lineColorFormat != null) { Marshal.ReleaseComObject(lineColorFormat); }
                        if (lineFormat != null) { Marshal.ReleaseComObject(lineFormat); }
                        if (seriesFormat != null) { Marshal.ReleaseComObject(seriesFormat); }
                        if (series != null) { Marshal.ReleaseComObject(series); }
                    }
                }
            }
            finally
            {
                // The chart and its collection are released last, after every per-series object
                // from the loop has been released.
                if (firstSeries != null) { Marshal.ReleaseComObject(firstSeries); }
                if (seriesCollection != null) { Marshal.ReleaseComObject(seriesCollection); }
                if (chart != null) { Marshal.ReleaseComObject(chart); }
            }
        }

        /// <summary>
        /// Re-applies the preset whose name was stored in the active chart's "preset" tag. The
        /// chart is only used to read that tag and is then released. The lookup and styling are
        /// left to GetChartTag and ApplyPresetXL.
        /// </summary>
        public void UpdatePresetXL()
        {
            Excel.Chart chart = null;
            try
            {
                chart = GetActiveChart();
                // With no active chart nothing is applied. The finally then has nothing to
                // release.
                if (chart != null)
                {
                    ApplyPresetXL(GetChartTag(chart, "preset"));
                }
            }
            finally
            {
                // The reference from GetActiveChart is released whether or not ApplyPresetXL
                // throws.
                if (chart != null) { Marshal.ReleaseComObject(chart); }
            }
        }
    }
}
