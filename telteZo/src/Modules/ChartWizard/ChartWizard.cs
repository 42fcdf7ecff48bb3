/*
 * Restyles the active PowerPoint chart from a named color scheme, and re-applies a scheme or
 * preset whose name is stored on the chart. UpdateColorSchemePPT and UpdatePresetPPT read a tag
 * from the active chart and pass it to ApplyColorSchemePPT or ApplyPresetPPT. ApplyColorSchemePPT
 * first writes the scheme name back as the "colorscheme" tag, so a later update call re-applies
 * the same scheme. Colors, markers, borders and label font colors come from GetSchemeSetting,
 * indexed by series number or, under pie treatment, by point number; a null setting leaves that
 * property unchanged. Each COM object held in a local variable is released in a finally block,
 * whether or not the formatting succeeds.
 */
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using telteZo.Helpers;
using Office = Microsoft.Office;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        #region Charting Constants

        /// <summary>
        /// Chart-type codes compared with the integer Type of each series in ApplyColorSchemePPT. A
        /// series whose Type matches none of the cases handled there falls to a default branch and
        /// keeps its line, fill and marker formatting.
        /// </summary>
        private const int xlNone = -4142;
        private const int xlArea = 1;
        private const int xlAreaStacked = 76;
        private const int xlAreaStacked100 = 77;
        private const int xlBar = 2;
        private const int xlBarClustered = 57;
        private const int xlBarStacked = 58;
        private const int xlBarStacked100 = 59;
        private const int xlColumn = 3;
        private const int xlColumnClustered = 51;
        private const int xlColumnStacked = 52;
        private const int xlColumnStacked100 = 53;
        private const int xlLine = 4;
        private const int xlPie = 5;
        private const int xlBubble = 15;
        private const int xlBubble3DEffect = 87;
        private const int xlRadar = -4151;
        private const int xlXYScatter = -4169;
        private const int xlPieOfPie = 68;
        private const int xlPieExploded = 69;
        private const int xlBarOfPie = 71;
        private const int xlDoughnut = -4120;
        private const int xlDoughnutExploded = 80;
        private const int xl3DArea = -4098;
        private const int xl3DBar = -4099;
        private const int xl3DColumn = -4100;
        private const int xl3DLine = -4101;
        private const int xl3DPie = -4102;
        private const int xl3DPieExploded = 70;
        private const int xl3DSurface = -4103;

        #endregion

        /// <summary>
        /// Holds a SafeXmlDocument from the module's helpers; the methods here read configuration
        /// only through the XmlConfig member and never touch this field directly.
        /// </summary>
        private Helpers.SafeXmlDocument xmlConfig;

        /// <summary>
        /// Re-applies the scheme whose name is stored in the active chart's "colorscheme" tag. When
        /// no chart is active nothing happens, and an empty or whitespace tag makes
        /// ApplyColorSchemePPT return before it changes anything. The chart reference fetched here
        /// is held until ApplyColorSchemePPT, which fetches its own reference, has finished.
        /// </summary>
        private void UpdateColorSchemePPT()
        {
            PowerPoint.Chart oChart = null;
            try
            {
                oChart = GetActiveChart();
                if (oChart != null)
                {
                    ApplyColorSchemePPT(GetChartTag(oChart, "colorscheme"));
                }
            }
            finally
            {
                // oChart stays null when no chart was found or GetActiveChart threw, and
                // Marshal.ReleaseComObject throws on a null argument, so the check keeps the
                // finally block from masking the original outcome.
                if (oChart != null)
                {
                    Marshal.ReleaseComObject(oChart);
                }
            }
        }

        /// <summary>
        /// Recolors every series of the active chart with the scheme named colorScheme. It returns
        /// without touching the chart when the name is null, empty or whitespace, or when XmlConfig
        /// is null. Each series is then styled in one of two ways: as a whole, with settings looked
        /// up by its series index, or point by point, with settings looked up by point index, so
        /// that colors mark categories.
        /// </summary>
        private void ApplyColorSchemePPT(string colorScheme)
        {
            if (String.IsNullOrWhiteSpace(colorScheme))
            {
                return;
            }
            if (XmlConfig == null)
            {
                return;
            }

            // Chooses point-by-point styling. It is set by a Yes answer to the single-series
            // question or by the first pie or doughnut series met in the loop, and it is never
            // reset inside the loop. Example: for series 1 column, series 2 pie, series 3 column,
            // series 1 is styled as a whole, while series 2 and 3 are both styled per point.
            bool bAssumePieTreatment = false;

            PowerPoint.Chart oChart = null;
            PowerPoint.SeriesCollection oSeriesCollection = null;
            PowerPoint.Series oFirstSeries = null;
            try
            {
                // The chart is fetched again here, so callers pass only the scheme name; with no
                // active chart the method returns before any tag is written.
                oChart = GetActiveChart();
                if (oChart == null)
                {
                    return;
                }
                // Save the name of the color scheme
                SetChartTag(oChart, "colorscheme", colorScheme);

                // SeriesCollection and Item use 1-based indexes. oFirstSeries serves only the
                // single-series test below and is kept until the outer finally releases it.
                oSeriesCollection = oChart.SeriesCollection();
                oFirstSeries = oSeriesCollection.Item(1);
                // The question appears only when there is exactly one series and it is neither a
                // pie nor a doughnut; a lone pie or doughnut series switches to pie treatment
                // inside the loop without asking. The text comes from the
                // "ApplyColorScheme_SingleSeries" resource, Yes is the default button, and any
                // answer other than Yes keeps series-level styling.
                if (oSeriesCollection.Count == 1 && oFirstSeries.Type != xlPie && oFirstSeries.Type != xlDoughnut)
                {
                    // Style first series as if pie chart (colors mean categories not series)
                    if (UiHelpers.AskQuestion(ResourceManager.GetString("ApplyColorScheme_SingleSeries"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        bAssumePieTreatment = true;
                    }
                }

                // Every COM local is declared inside the iteration, so the finally block releases
                // only what this series acquired, even if a property access partway through
                // throws.
                for (int i = 1; i <= oSeriesCollection.Count; i++)
                {
                    PowerPoint.Series oCurrentSeries = null;
                    PowerPoint.ChartFormat oChartFormat = null;
                    PowerPoint.LineFormat oLineFormat = null;
                    PowerPoint.ColorFormat oLineForeColor = null;
                    PowerPoint.FillFormat oFillFormat = null;
                    PowerPoint.ColorFormat oFillForeColor = null;
                    PowerPoint.DataLabels oLabels = null;
                    PowerPoint.Points oPoints = null;
                    PowerPoint.ChartBorder oMarkerBorder = null;
                    try
                    {
                        // The series' format, line, fill and their fore colors are fetched before
                        // the branch is chosen. The series branch colors through them, and the pie
                        // branch also uses the series line to hide a zero-weight outline.
                        oCurrentSeries = oSeriesCollection.Item(i);
                        oChartFormat = oCurrentSeries.Format;
                        oLineFormat = oChartFormat.Line;
                        oLineForeColor = oLineFormat.ForeColor;
                        oFillFormat = oChartFormat.Fill;
                        oFillForeColor = oFillFormat.ForeColor;

                        // A pie or doughnut series turns on pie treatment for itself and, because
                        // the flag is not cleared, for all series after it.
                        if (oCurrentSeries.Type == xlPie || oCurrentSeries.Type == xlDoughnut)
                        {
                            bAssumePieTreatment = true;
                        }

                        if (bAssumePieTreatment)
                        {
                            // Turn off series line if it is almost invisible
                            if (oLineFormat.Visible == MsoTriState.msoTrue && oLineFormat.Weight <= 0)
                            {
                                oLineFormat.Visible = MsoTriState.msoFalse;
                            }

                            // Points are 1-based. The point index j, not the series index, selects
                            // the scheme entry. Example: a single-series column chart with four
                            // bars, answered Yes, gives its bars scheme entries 1, 2, 3 and 4.
                            oPoints = oCurrentSeries.Points();
                            for (int j = 1; j <= oPoints.Count; j++)
                            {
                                PowerPoint.Point oCurrentPoint = null;
                                PowerPoint.ChartFormat oPointFormat = null;
                                PowerPoint.LineFormat oPointLineFormat = null;
                                PowerPoint.ColorFormat oPointLineForeColor = null;
                                PowerPoint.FillFormat oPointFillFormat = null;
                                PowerPoint.ColorFormat oPointFillForeColor = null;
                                PowerPoint.DataLabel oDataLabel = null;
                                PowerPoint.ChartBorder oPointMarkerBorder = null;
                                try
                                {
                                    // Retrieve scheme settings for each point
                                    int? fillColor = GetSchemeSetting("fill", colorScheme, j);
                                    int? lineColor = GetSchemeSetting("line", colorScheme, j);
                                    int? fontColor = GetSchemeSetting("font", colorScheme, j);
                                    int? markerForegroundColor = GetSchemeSetting("markerForeground", colorScheme, j);
                                    int? markerBackgroundColor = GetSchemeSetting("markerBackground", colorScheme, j);
                                    int? markerStyle = GetSchemeSetting("markerStyle", colorScheme, j);
                                    int? markerSize = GetSchemeSetting("markerSize", colorScheme, j);
                                    int? borderColor = GetSchemeSetting("border", colorScheme, j);

                                    // Scheme settings are read before any point COM object is
                                    // fetched, so a setting lookup that throws leaves nothing for
                                    // the point's finally block to release.
                                    oCurrentPoint = oPoints.Item(j);
                                    oPointFormat = oCurrentPoint.Format;
                                    oPointLineFormat = oPointFormat.Line;
                                    oPointLineForeColor = oPointLineFormat.ForeColor;
                                    oPointFillFormat = oPointFormat.Fill;
                                    oPointFillForeColor = oPointFillFormat.ForeColor;

                                    // Turn off point line if it is almost invisible
                                    if (oPointLineFormat.Visible == MsoTriState.msoTrue && oPointLineFormat.Weight <= 0)
                                    {
                                        oPointLineFormat.Visible = MsoTriState.msoFalse;
                                    }

                                    // The switch tests the series Type, so every point of a series
                                    // follows the same case.
                                    switch (oCurrentSeries.Type)
                                    {
                                        case xlArea:
                                        case xlBar:
                                        case xlColumn:
                                        case xlPie:
                                        case xlDoughnut:
                                            // A line is recolored only while it is visible with a
                                            // positive weight. The check just above has already
                                            // hidden a visible line of weight zero or less, so
                                            // such a line gets no color. The fill is recolored
                                            // only while it is visible.
                                            if (oPointLineFormat.Visible == MsoTriState.msoTrue && oPointLineFormat.Weight > 0)
                                            {
                                                if (lineColor != null)
                                                {
                                                    oPointLineForeColor.RGB = lineColor.Value;
                                                }
                                            }
                                            if (oPointFillFormat.Visible == MsoTriState.msoTrue)
                                            {
                                                if (fillColor != null)
                                                {
                                                    oPointFillForeColor.RGB = fillColor.Value;
                                                }
                                            }
                                            break;
                                        case xlLine:
                                        case xlXYScatter:
                                            // Within line and scatter types, a bubble series
                                            // (ChartType compared with the Office
                                            // XlChartType.xlBubble) is styled like the bar group,
                                            // with both line and fill. Any other line or scatter
                                            // series gets its line colored plus the marker
                                            // settings.
                                            if (oCurrentSeries.ChartType == Office.Core.XlChartType.xlBubble)
                                            {
                                                if (oPointLineFormat.Visible == MsoTriState.msoTrue && oPointLineFormat.Weight > 0)
                                                {
                                                    if (lineColor != null)
                                                    {
                                                        oPointLineForeColor.RGB = lineColor.Value;
                                                    }
                                                }

                                                if (oPointFillFormat.Visible == MsoTriState.msoTrue)
                                                {
                                                    if (fillColor != null)
                                                    {
                                                        oPointFillForeColor.RGB = fillColor.Value;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Here the line color comes from the scheme's fill
                                                // entry; the line entry is not read in this branch.
                                                if (oPointLineFormat.Visible == MsoTriState.msoTrue && oPointLineFormat.Weight > 0)
                                                {
                                                    if (fillColor != null)
                                                    {
                                                        oPointLineForeColor.RGB = fillColor.Value;
                                                    }
                                                }
                                                // Each marker color is written only when the point's
                                                // current value is not -2 and the scheme has an
                                                // entry for this index.
                                                if (oCurrentPoint.MarkerForegroundColor != -2)
                                                {
                                                    if (markerForegroundColor != null)
                                                    {
                                                        oCurrentPoint.MarkerForegroundColor = markerForegroundColor.Value;
                                                    }
                                                }
                                                if (oCurrentPoint.MarkerBackgroundColor != -2)
                                                {
                                                    if (markerBackgroundColor != null)
                                                    {
                                                        oCurrentPoint.MarkerBackgroundColor = markerBackgroundColor.Value;
                                                    }
                                                }
                                                // The style is changed only on a point that already
                                                // shows a marker, so a scheme never adds markers to
                                                // a point without them.
                                                if (oCurrentPoint.MarkerStyle != PowerPoint.XlMarkerStyle.xlMarkerStyleNone)
                                                {
                                                    if (markerStyle != null)
                                                    {
                                                        oCurrentPoint.MarkerStyle = (PowerPoint.XlMarkerStyle)markerStyle.Value;
                                                    }
                                                }
                                                // MarkerStyle is read again after it may have been
                                                // changed above. If the scheme style just set is
                                                // xlMarkerStyleNone, the size is not applied, and a
                                                // point that had no marker keeps both style and
                                                // size.
                                                if (oCurrentPoint.MarkerStyle != PowerPoint.XlMarkerStyle.xlMarkerStyleNone)
                                                {
                                                    if (markerSize != null)
                                                    {
                                                        oCurrentPoint.MarkerSize = markerSize.Value;
                                                    }
                                                }
                                                // The border is fetched only in this non-bubble line
                                                // and scatter path; oPointMarkerBorder stays null
                                                // elsewhere and is skipped in the finally block. Its
                                                // color changes only when it does not read -2.
                                                oPointMarkerBorder = oCurrentPoint.Border;
                                                if (oPointMarkerBorder.Color != -2)
                                                {
                                                    if (borderColor != null)
                                                    {
                                                        oPointMarkerBorder.Color = borderColor.Value;
                                                    }
                                                }

                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    // A label's font is recolored only when the point has a label
                                    // and the scheme has a font entry. Doughnut labels always
                                    // change; pie labels only at center or inside end; bar and
                                    // column labels only at center, inside base or inside end.
                                    // Labels on area, line and scatter points keep their font
                                    // color here.
                                    if (oCurrentPoint.HasDataLabel && fontColor.HasValue)
                                    {
                                        oDataLabel = oCurrentPoint.DataLabel;
                                        switch (oCurrentSeries.Type)
                                        {
                                            case xlDoughnut:
                                                oDataLabel.Font.Color = fontColor;
                                                break;
                                            case xlPie:
                                                PowerPoint.XlDataLabelPosition iPiePosition = oDataLabel.Position;
                                                if ((iPiePosition == PowerPoint.XlDataLabelPosition.xlLabelPositionCenter) ||
                                                    (iPiePosition == PowerPoint.XlDataLabelPosition.xlLabelPositionInsideEnd))
                                                {
                                                    oDataLabel.Font.Color = fontColor;
                                                }
                                                break;
                                            case xlBar:
                                            case xlColumn:
                                                PowerPoint.XlDataLabelPosition iPosition = oDataLabel.Position;
                                                if ((iPosition == PowerPoint.XlDataLabelPosition.xlLabelPositionCenter) ||
                                                    (iPosition == PowerPoint.XlDataLabelPosition.xlLabelPositionInsideBase) ||
                                                    (iPosition == PowerPoint.XlDataLabelPosition.xlLabelPositionInsideEnd))
                                                {
                                                    oDataLabel.Font.Color = fontColor;
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                finally
                                {
                                    // Release runs in reverse order of acquisition. Each null
                                    // check skips objects that were not reached before an
                                    // exception, or that this path never fetched, such as the
                                    // border and the data label.
                                    if (oPointMarkerBorder != null)
                                    {
                                        Marshal.ReleaseComObject(oPointMarkerBorder);
                                    }
                                    if (oDataLabel != null)
                                    {
                                        Marshal.ReleaseComObject(oDataLabel);
                                    }
                                    if (oPointFillForeColor != null)
                                    {
                                        Marshal.ReleaseComObject(oPointFillForeColor);
                                    }
                                    if (oPointFillFormat != null)
                                    {
                                        Marshal.ReleaseComObject(oPointFillFormat);
                                    }
                                    if (oPointLineForeColor != null)
                                    {
                                        Marshal.ReleaseComObject(oPointLineForeColor);
                                    }
                                    if (oPointLineFormat != null)
                                    {
                                        Marshal.ReleaseComObject(oPointLineFormat);
                                    }
                                    if (oPointFormat != null)
                                    {
                                        Marshal.ReleaseComObject(oPointFormat);
                                    }
                                    if (oCurrentPoint != null)
                                    {
                                        Marshal.ReleaseComObject(oCurrentPoint);
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Retrieve scheme settings for each series
                            int? fillColor = GetSchemeSetting("fill", colorScheme, i);
                            int? lineColor = GetSchemeSetting("line", colorScheme, i);
                            int? fontColor = GetSchemeSetting("font", colorScheme, i);
                            int? markerForegroundColor = GetSchemeSetting("markerForeground", colorScheme, i);
                            int? markerBackgroundColor = GetSchemeSetting("markerBackground", colorScheme, i);
                            int? markerStyle = GetSchemeSetting("markerStyle", colorScheme, i);
                            int? markerSize = GetSchemeSetting("markerSize", colorScheme, i);
                            int? borderColor = GetSchemeSetting("border", colorScheme, i);

                            // Turn off series line if it is almost invisible
                            if (oLineFormat.Visible == MsoTriState.msoTrue && oLineFormat.Weight <= 0)
                            {
                                oLineFormat.Visible = MsoTriState.msoFalse;
                            }

                            // The same type rules as in the per-point path, applied to the series
                            // as a whole through its own format, markers and border.
                            switch (oCurrentSeries.Type)
                            {
                                case xlArea:
                                case xlBar:
                                case xlColumn:
                                case xlPie:
                                case xlDoughnut:
                                    if (oLineFormat.Visible == MsoTriState.msoTrue && oLineFormat.Weight > 0)
                                    {
                                        if (lineColor.HasValue)
                                        {
                                            oLineForeColor.RGB = lineColor.Value;
                                        }
                                    }
                                    if (oFillFormat.Visible == MsoTriState.msoTrue)
                                    {
                                        if (fillColor.HasValue)
                                        {
                                            oFillForeColor.RGB = fillColor.Value;
                                        }
                                    }
                                    break;
                                case xlLine:
                                case xlXYScatter:
                                    if (oCurrentSeries.ChartType == Office.Core.XlChartType.xlBubble)
                                    {
                                        if (oLineFormat.Visible == MsoTriState.msoTrue && oLineFormat.Weight > 0)
                                        {
                                            if (lineColor.HasValue)
                                            {
                                                oLineForeColor.RGB = lineColor.Value;
                                            }
                                        }
                                        if (oFillFormat.Visible == MsoTriState.msoTrue)
                                        {
                                            if (fillColor.HasValue)
                                            {
                                                oFillForeColor.RGB = fillColor.Value;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // As in the per-point path, the line of a non-bubble line
                                        // or scatter series takes the scheme's fill entry.
                                        if (oLineFormat.Visible == MsoTriState.msoTrue && oLineFormat.Weight > 0)
                                        {
                                            if (fillColor.HasValue)
                                            {
                                                oLineForeColor.RGB = fillColor.Value;
                                            }
                                        }
                                        // A marker property reading -2 is left unchanged, matching
                                        // the per-point rule.
                                        if (oCurrentSeries.MarkerForegroundColor != -2)
                                        {
                                            if (markerForegroundColor != null)
                                            {
                                                oCurrentSeries.MarkerForegroundColor = markerForegroundColor.Value;
                                            }
                                        }
                                        if (oCurrentSeries.MarkerBackgroundColor != -2)
                                        {
                                            if (markerBackgroundColor != null)
                                            {
                                                oCurrentSeries.MarkerBackgroundColor = markerBackgroundColor.Value;
                                            }
                                        }
                                        if (oCurrentSeries.MarkerStyle != PowerPoint.XlMarkerStyle.xlMarkerStyleNone)
                                        {
                                            if (markerStyle != null)
                                            {
                                                oCurrentSeries.MarkerStyle = (PowerPoint.XlMarkerStyle)markerStyle.Value;
                                            }
                                        }
                                        // MarkerStyle is read again after the possible change, so
                                        // the size is not applied when the style is now
                                        // xlMarkerStyleNone.
                                        if (oCurrentSeries.MarkerStyle != PowerPoint.XlMarkerStyle.xlMarkerStyleNone)
                                        {
                                            if (markerSize != null)
                                            {
                                                oCurrentSeries.MarkerSize = markerSize.Value;
                                            }
                                        }
                                        // oMarkerBorder is assigned only here, so the per-series
                                        // finally block releases it only for non-bubble line and
                                        // scatter series.
                                        oMarkerBorder = oCurrentSeries.Border;
                                        if (oMarkerBorder.Color != -2)
                                        {
                                            if (borderColor != null)
                                            {
                                                oMarkerBorder.Color = borderColor.Value;
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // A 3D surface series is excluded before HasDataLabels or DataLabels
                            // is accessed. Area and doughnut labels always change; scatter labels
                            // change only for bubbles centered on the point; bar, column and pie
                            // keep the same position rules as the per-point path; line labels keep
                            // their font color.
                            if (oCurrentSeries.Type != xl3DSurface && oCurrentSeries.HasDataLabels && fontColor.HasValue)
                            {
                                oLabels = oCurrentSeries.DataLabels();
                                switch (oCurrentSeries.Type)
                                {
                                    case xlArea:
                                    case xlDoughnut:
                                        oLabels.Font.Color = fontColor;
                                        break;
                                    case xlXYScatter:
                                        if (oCurrentSeries.ChartType == Office.Core.XlChartType.xlBubble &&
                                            oLabels.Position == Microsoft.Office.Interop.PowerPoint.XlDataLabelPosition.xlLabelPositionCenter)
                                        {
                                            oLabels.Font.Color = fontColor;
                                        }
                                        break;
                                    case xlBar:
                                    case xlColumn:
                                        PowerPoint.XlDataLabelPosition iBarPosition = oLabels.Position;
                                        if ((iBarPosition == PowerPoint.XlDataLabelPosition.xlLabelPositionCenter) ||
                                            (iBarPosition == PowerPoint.XlDataLabelPosition.xlLabelPositionInsideBase) ||
                                            (iBarPosition == PowerPoint.XlDataLabelPosition.xlLabelPositionInsideEnd))
                                        {
                                            oLabels.Font.Color = fontColor;
                                        }
                                        break;
                                    case xlPie:
                                        PowerPoint.XlDataLabelPosition iPiePosition = oLabels.Position;
                                        if ((iPiePosition == PowerPoint.XlDataLabelPosition.xlLabelPositionCenter) ||
                                            (iPiePosition == PowerPoint.XlDataLabelPosition.xlLabelPositionInsideEnd))
                                        {
                                            oLabels.Font.Color = fontColor;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Releases this series' objects in reverse order of acquisition. oPoints
                        // is set only under pie treatment, while oLabels and oMarkerBorder are set
                        // only on some series-level paths, so each is checked for null.
                        if (oMarkerBorder != null)
                        {
                            Marshal.ReleaseComObject(oMarkerBorder);
                        }
                        if (oLabels != null)
                        {
                            Marshal.ReleaseComObject(oLabels);
                        }
                        if (oPoints != null)
                        {
                            Marshal.ReleaseComObject(oPoints);
                        }
                        if (oFillForeColor != null)
                        {
                            Marshal.ReleaseComObject(oFillForeColor);
                        }
                        if (oFillFormat != null)
                        {
                            Marshal.ReleaseComObject(oFillFormat);
                        }
                        if (oLineForeColor != null)
                        {
                            Marshal.ReleaseComObject(oLineForeColor);
                        }
                        if (oLineFormat != null)
                        {
                            Marshal.ReleaseComObject(oLineFormat);
                        }
                        if (oChartFormat != null)
                        {
                            Marshal.ReleaseComObject(oChartFormat);
                        }
                        if (oCurrentSeries != null)
                        {
                            Marshal.ReleaseComObject(oCurrentSeries);
                        }
                    }
                }
            }
            finally
            {
                // oFirstSeries is held through the whole loop and released here with the
                // collection and the chart, after every per-series reference has been released.
                if (oFirstSeries != null)
                {
                    Marshal.ReleaseComObject(oFirstSeries);
                }
                if (oSeriesCollection != null)
                {
                    Marshal.ReleaseComObject(oSeriesCollection);
                }
                if (oChart != null)
                {
                    Marshal.ReleaseComObject(oChart);
                }
            }
        }

        /// <summary>
        /// Re-applies the preset whose name is stored in the active chart's "preset" tag by passing
        /// it to ApplyPresetPPT. Nothing happens when no chart is active. The chart reference is
        /// released once ApplyPresetPPT returns or throws.
        /// </summary>
        public void UpdatePresetPPT()
        {
            PowerPoint.Chart oChart = null;
            try
            {
                oChart = GetActiveChart();
                if (oChart != null)
                {
                    ApplyPresetPPT(GetChartTag(oChart, "preset"));
                }
            }
            finally
            {
                if (oChart != null)
                {
                    Marshal.ReleaseComObject(oChart);
                }
            }
        }
    }
}
