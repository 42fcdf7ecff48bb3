/*
 * Formats charts embedded in Word through Office COM interop. Each chart-level action fetches the
 * active chart with GetActiveChart and returns quietly when there is none. It then checks that the
 * chart type or axes fit, edits the chart or shows an information message, and in a finally block
 * releases every COM object it obtained. The axis helpers read and toggle HasAxis and swallow
 * interop exceptions. The Apply*WD helpers copy attributes from child elements of an XML element
 * onto line, fill and font formats, writing a property only when the XML gives a different value.
 * GetChartGroup finds the chart group that contains a given series by comparing series formulas.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        /// <summary>
        /// Returns the chart group that holds the series, or null when no group's series has the
        /// same Formula string. The returned group is not released here, so the caller owns it. The
        /// caller also keeps ownership of the series argument, which is never released.
        /// </summary>
        private Microsoft.Office.Interop.Word.ChartGroup GetChartGroup(Microsoft.Office.Interop.Word.Chart cht, Microsoft.Office.Interop.Word.Series series)
        {
            Microsoft.Office.Interop.Word.ChartGroups oChartGroups = null;
            try
            {
                oChartGroups = cht.ChartGroups();

                // With a single group there is nothing to search, so it is returned without
                // enumerating any series; interop collections are 1-based, hence index 1.
                if (oChartGroups.Count == 1)
                {
                    return oChartGroups[1];
                }

                foreach (Microsoft.Office.Interop.Word.ChartGroup cg in oChartGroups)
                {
                    Microsoft.Office.Interop.Word.SeriesCollection oSC = null;
                    try
                    {
                        oSC = cg.SeriesCollection();
                        foreach (Microsoft.Office.Interop.Word.Series s in oSC)
                        {
                            try
                            {
                                // Series are matched by Formula text rather than by reference,
                                // because each enumeration yields a new COM wrapper. Two series
                                // with identical formulas would match the first group found.
                                if (s.Formula == series.Formula)
                                {
                                    return cg;
                                }
                            }
                            finally
                            {
                                // Every enumerated series is released, including the matching one,
                                // because only the group is handed back.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(s);
                            }
                        }
                    }
                    finally
                    {
                        if (oSC != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(oSC);
                        }
                    }

                    // Reached only for groups that did not match; a matching group returns before
                    // this line and stays alive for the caller.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(cg);
                }
            }
            finally
            {
                if (oChartGroups != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oChartGroups);
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the primary value axis tick labels to the "mmm yy" number format, or tells the user
        /// that the active chart has no primary value axis.
        /// </summary>
        public void DateFormatPrimaryAxisWD()
        {
            Microsoft.Office.Interop.Word.Chart oChart = null;
            Microsoft.Office.Interop.Word.Axis wAxis = null;
            Microsoft.Office.Interop.Word.TickLabels tLbl = null;

            try
            {
                oChart = GetActiveChart();

                if (oChart == null)
                {
                    return;
                }

                if (HasPrimaryValueAxisWD(oChart))
                {
                    wAxis = oChart.Axes(Microsoft.Office.Interop.Word.XlAxisType.xlValue,
                                        Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary);
                    tLbl = wAxis.TickLabels;
                    // Compares the format before writing it, so an axis that already has the
                    // format is left untouched.
                    if (tLbl.NumberFormat != "mmm yy")
                    {
                        tLbl.NumberFormat = "mmm yy";
                    }
                }
                else
                {
                    Helpers.UiHelpers.ShowInformation(ResourceManager.GetString("DateFormatPrimaryAxis_NoPrimaryValueAxis"), Helpers.FormLocation.NearCursor, false);
                }
            }
            finally
            {
                // Releases run in reverse order of acquisition: tick labels, then axis, then
                // chart. Any that were never obtained are still null and are skipped.
                if (tLbl != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tLbl);
                }
                if (wAxis != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wAxis);
                }
                if (oChart != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oChart);
                }
            }
        }

        /// <summary>
        /// Any exception from HasAxis is treated as "no axis", so callers get false instead of a
        /// COM error.
        /// </summary>
        private bool HasPrimaryValueAxisWD(Microsoft.Office.Interop.Word.Chart cht)
        {
            try
            {
                return cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlValue,
                                    Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary];
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes HasAxis only when it differs from v. Exceptions are swallowed, so a failed change
        /// leaves the chart as it was without telling the caller.
        /// </summary>
        private void SetPrimaryValueAxisWD(Microsoft.Office.Interop.Word.Chart cht, bool v)
        {
            try
            {
                if (cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlValue,
                                        Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary] != v)
                {
                    cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlValue,
                                    Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary] = v;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern as the primary check, but for the value axis in the secondary axis group.
        /// </summary>
        private bool HasSecondaryValueAxisWD(Microsoft.Office.Interop.Word.Chart cht)
        {
            try
            {
                return cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlValue,
                                    Microsoft.Office.Interop.Word.XlAxisGroup.xlSecondary];
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Toggles the secondary value axis only on a change; failures are silently ignored.
        /// </summary>
        private void SetSecondaryValueAxisWD(Microsoft.Office.Interop.Word.Chart cht, bool v)
        {
            try
            {
                if (cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlValue,
                                        Microsoft.Office.Interop.Word.XlAxisGroup.xlSecondary] != v)
                {
                    cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlValue,
                                    Microsoft.Office.Interop.Word.XlAxisGroup.xlSecondary] = v;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks the primary category axis, the only category axis this code queries. It returns
        /// false when the query throws.
        /// </summary>
        private bool HasCategoryAxisWD(Microsoft.Office.Interop.Word.Chart cht)
        {
            try
            {
                return cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlCategory,
                                    Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary];
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Toggles the primary category axis only on a change; failures are silently ignored.
        /// </summary>
        private void SetCategoryAxisWD(Microsoft.Office.Interop.Word.Chart cht, bool v)
        {
            try
            {
                if (cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlCategory,
                                        Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary] != v)
                {
                    cht.HasAxis[Microsoft.Office.Interop.Word.XlAxisType.xlCategory,
                                    Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary] = v;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the attributes of the direct "line" child of xParent to lf. If there is no such
        /// child, or an attribute is absent, the matching property is left unchanged.
        /// </summary>
        private void ApplyLineFormatWD(Microsoft.Office.Interop.Word.LineFormat lf, XmlElement xParent)
        {
            XmlElement lineEl = xParent.SelectSingleNode("./line") as XmlElement;

            // Attribute settings
            if (lineEl != null)
            {
                if (lineEl.HasAttribute("style"))
                {
                    // The style and dashstyle attributes hold numeric enum values. They are parsed
                    // to int, compared with the current value, and cast back to the Office enum
                    // only when they differ.
                    if ((int)lf.Style != FileHelpers.ParseInt(lineEl.GetAttribute("style")))
                    {
                        lf.Style = (Microsoft.Office.Core.MsoLineStyle)FileHelpers.ParseInt(lineEl.GetAttribute("style"));
                    }
                }

                if (lineEl.HasAttribute("dashstyle"))
                {
                    if ((int)lf.DashStyle != FileHelpers.ParseInt(lineEl.GetAttribute("dashstyle")))
                    {
                        lf.DashStyle = (Microsoft.Office.Core.MsoLineDashStyle)FileHelpers.ParseInt(lineEl.GetAttribute("dashstyle"));
                    }
                }

                if (lineEl.HasAttribute("weight"))
                {
                    // Weight is compared as a float; for example, weight="1.5" against a current
                    // 0.75 triggers a write of 1.5.
                    if (lf.Weight != FileHelpers.ParseFloat(lineEl.GetAttribute("weight")))
                    {
                        lf.Weight = FileHelpers.ParseFloat(lineEl.GetAttribute("weight"));
                    }
                }

                if (lineEl.HasAttribute("visible"))
                {
                    if (lf.Visible != FileHelpers.ParseMsoTriState(lineEl.GetAttribute("visible")))
                    {
                        lf.Visible = FileHelpers.ParseMsoTriState(lineEl.GetAttribute("visible"));
                    }
                }

                if (lineEl.HasAttribute("color"))
                {
                    Microsoft.Office.Interop.Word.ColorFormat color = lf.ForeColor;
                    // Web2rgb converts the attribute to the interop RGB integer, so the comparison
                    // happens in that integer form rather than as text.
                    int tColor = Web2rgb(lineEl.GetAttribute("color"));
                    if (color.RGB != tColor)
                    {
                        color.RGB = tColor;
                    }

                    // The ColorFormat taken from ForeColor is released here because it is a
                    // separate COM object from lf.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
                }

                if (lineEl.HasAttribute("transparency"))
                {
                    if (lf.Transparency != FileHelpers.ParseFloat(lineEl.GetAttribute("transparency")))
                    {
                        lf.Transparency = FileHelpers.ParseFloat(lineEl.GetAttribute("transparency"));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the direct "fill" child of xParent and applies its color, transparency and visible
        /// attributes in that order. Each property is written only when the attribute is present
        /// and its value differs.
        /// </summary>
        private void ApplyFillFormatWD(Microsoft.Office.Interop.Word.FillFormat ff, XmlElement xParent)
        {
            XmlElement fillEl = xParent.SelectSingleNode("./fill") as XmlElement;

            if (fillEl != null)
            {
                if (fillEl.HasAttribute("color"))
                {
                    Microsoft.Office.Interop.Word.ColorFormat color = ff.ForeColor;
                    int tColor = Web2rgb(fillEl.GetAttribute("color"));
                    if (color.RGB != tColor)
                    {
                        color.RGB = tColor;
                    }

                    // Releases only the ColorFormat obtained from ForeColor; ff itself belongs to
                    // the caller.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
                }

                if (fillEl.HasAttribute("transparency"))
                {
                    if (ff.Transparency != FileHelpers.ParseFloat(fillEl.GetAttribute("transparency")))
                    {
                        ff.Transparency = FileHelpers.ParseFloat(fillEl.GetAttribute("transparency"));
                    }
                }

                if (fillEl.HasAttribute("visible"))
                {
                    if (ff.Visible != FileHelpers.ParseMsoTriState(fillEl.GetAttribute("visible")))
                    {
                        ff.Visible = FileHelpers.ParseMsoTriState(fillEl.GetAttribute("visible"));
                    }
                }
            }
        }

        /// <summary>
        /// Applies the attributes of the direct "font" child of xParent to a Font2. Name, size,
        /// bold, italic and underline are written only on a change, but color is always written
        /// when the attribute is present.
        /// </summary>
        private void ApplyFontWD(Microsoft.Office.Core.Font2 fnt, XmlElement xParent)
        {
            XmlElement fontEl = xParent.SelectSingleNode("./font") as XmlElement;

            if (fontEl != null)
            {
                if (fontEl.HasAttribute("color"))
                {
                    // Font2 color sits two COM levels deep (Fill, then ForeColor), and both
                    // intermediate objects are released right after the write.
                    var fill = fnt.Fill;
                    var color = fill.ForeColor;
                    color.RGB = Web2rgb(fontEl.GetAttribute("color"));
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fill);
                }
                if (fontEl.HasAttribute("name"))
                {
                    if (fnt.Name != fontEl.GetAttribute("name"))
                    {
                        fnt.Name = fontEl.GetAttribute("name");
                    }
                }
                if (fontEl.HasAttribute("size"))
                {
                    if (fnt.Size != FileHelpers.ParseFloat(fontEl.GetAttribute("size")))
                    {
                        fnt.Size = FileHelpers.ParseFloat(fontEl.GetAttribute("size"));
                    }
                }
                if (fontEl.HasAttribute("bold"))
                {
                    if (fnt.Bold != FileHelpers.ParseMsoTriState(fontEl.GetAttribute("bold")))
                    {
                        fnt.Bold = FileHelpers.ParseMsoTriState(fontEl.GetAttribute("bold"));
                    }
                }
                if (fontEl.HasAttribute("italic"))
                {
                    if (fnt.Italic != FileHelpers.ParseMsoTriState(fontEl.GetAttribute("italic")))
                    {
                        fnt.Italic = FileHelpers.ParseMsoTriState(fontEl.GetAttribute("italic"));
                    }
                }
                // Underline maps to just two states: a value that ParseBool reads as true gives
                // single underline, anything else gives no underline. ulType is worked out before
                // the presence check, but it is applied only when the underline attribute exists.
                Microsoft.Office.Core.MsoTextUnderlineType ulType = FileHelpers.ParseBool(fontEl.GetAttribute("underline")) ? Microsoft.Office.Core.MsoTextUnderlineType.msoUnderlineSingleLine : Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline;
                if (fontEl.HasAttribute("underline"))
                {
                    if (fnt.UnderlineStyle != ulType)
                    {
                        fnt.UnderlineStyle = ulType;
                    }
                }
            }
        }

        /// <summary>
        /// For pie-family charts, turns the legend on, removes its shading and border, and applies
        /// value data labels. For any other chart type it shows an invalid-selection message.
        /// </summary>
        private void AddLegendToPieChartWD()
        {
            Microsoft.Office.Interop.Word.Chart oChart = null;
            Microsoft.Office.Interop.Word.Legend oLegend = null;
            Microsoft.Office.Interop.Word.Interior oInterior = null;
            Microsoft.Office.Interop.Word.ChartBorder oChartBorder = null;

            try
            {
                oChart = GetActiveChart();

                if (oChart == null)
                {
                    return;
                }

                if (IsPieChartWD(oChart))
                {
                    // Turn the legend on.
                    oChart.HasLegend = true;

                    oLegend = oChart.Legend;

                    // Don't show the legend shading.
                    oInterior = oLegend.Interior;
                    // The xlNone constant is used both as the interior color index and as the
                    // border line style, which clears both.
                    oInterior.ColorIndex = xlNone;

                    // Don't show the legend border.
                    oChartBorder = oLegend.Border;
                    oChartBorder.LineStyle = xlNone;

                    // Adds data labels to the chart.
                    oChart.ApplyDataLabels(
                        Microsoft.Office.Interop.Word.XlDataLabelsType.xlDataLabelsShowValue,
                        false,
                        true,
                        true,
                        false,
                        false,
                        false,
                        true,
                        false);
                }
                else
                {
                    Helpers.UiHelpers.ShowInformation(ResourceManager.GetString("AddLegendToPieChart_InvalidSelection"), Helpers.FormLocation.NearCursor, false);
                }
            }
            finally
            {
                // Releases run in reverse order of acquisition; objects that were never reached
                // are still null and are skipped.
                if (oChartBorder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oChartBorder);
                }

                if (oInterior != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oInterior);
                }

                if (oLegend != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oLegend);
                }

                if (oChart != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oChart);
                }
            }
        }

        /// <summary>
        /// Returns true for exactly eight chart types: 2-D and 3-D pies, their exploded forms,
        /// pie-of-pie, bar-of-pie, and both doughnut variants. Every other type returns false.
        /// </summary>
        private bool IsPieChartWD(Microsoft.Office.Interop.Word.Chart cht)
        {
            switch (cht.ChartType)
            {
                case Microsoft.Office.Core.XlChartType.xl3DPie:
                case Microsoft.Office.Core.XlChartType.xlDoughnut:
                case Microsoft.Office.Core.XlChartType.xlDoughnutExploded:
                case Microsoft.Office.Core.XlChartType.xlPie:
                case Microsoft.Office.Core.XlChartType.xlPieOfPie:
                case Microsoft.Office.Core.XlChartType.xlPieExploded:
                case Microsoft.Office.Core.XlChartType.xl3DPieExploded:
                case Microsoft.Office.Core.XlChartType.xlBarOfPie:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Moves the data labels of qualifying column series up to the top edge of the plot area
        /// and turns off their leader lines. If no series qualifies, the user is told which chart
        /// types are supported.
        /// </summary>
        private void TopAlignColumnLabelsWD()
        {
            Microsoft.Office.Interop.Word.Chart oChart = null;
            Microsoft.Office.Interop.Word.SeriesCollection oSeriesCollection = null;
            Microsoft.Office.Interop.Word.PlotArea oPlotArea = null;

            try
            {
                oChart = GetActiveChart();

                if (oChart == null)
                {
                    return;
                }

                // bFlag stays true until at least one qualifying series is found, and it alone
                // decides whether the message appears.
                bool bFlag = true;
                // The series collection and plot area are fetched once before the loop. The plot
                // area's Top is then reused for every label.
                oSeriesCollection = oChart.SeriesCollection();
                oPlotArea = oChart.PlotArea;
                for (int i = 1; i <= oSeriesCollection.Count; i++)
                {
                    Microsoft.Office.Interop.Word.Series oSeries = oSeriesCollection[i];

                    // A clustered column series always qualifies, but a stacked column series
                    // qualifies only when it is the chart's only series. For example, in a chart
                    // with one clustered and two stacked series, only the clustered one is
                    // changed, and no message is shown.
                    if (oSeries.ChartType == Microsoft.Office.Core.XlChartType.xlColumnClustered ||
                        (oSeries.ChartType == Microsoft.Office.Core.XlChartType.xlColumnStacked && oSeriesCollection.Count == 1))
                    {
                        // A qualifying series clears the flag even when it has no data labels, so
                        // the message is suppressed in that case as well.
                        bFlag = false;

                        if (oSeries.HasDataLabels)
                        {
                            Microsoft.Office.Interop.Word.DataLabels dl = oSeries.DataLabels();
                            Microsoft.Office.Interop.Word.Points pts = oSeries.Points();
                            // Labels and points share the same 1-based index p, so label p is only
                            // touched when point p reports that it has a data label.
                            for (int p = 1; p <= dl.Count; p++)
                            {
                                Microsoft.Office.Interop.Word.Point pt = pts[p];
                                if (pt.HasDataLabel)
                                {
                                    Microsoft.Office.Interop.Word.DataLabel l = dl[p];
                                    // Position is set before Top, so the label's final vertical
                                    // placement is the plot area's Top. For example, a plot area
                                    // with Top 20 moves each affected label to Top 20.
                                    l.Position = Microsoft.Office.Interop.Word.XlDataLabelPosition.xlLabelPositionCenter;
                                    l.Top = oPlotArea.Top;
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(l);
                                }
                                // Each point is released on every pass, whether or not it had a
                                // label.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pt);
                            }
                            oSeries.HasLeaderLines = false;
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pts);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(dl);
                        }
                    }
                }

                // Shown only when no series met the clustered or single-stacked test.
                if (bFlag)
                {
                    Helpers.UiHelpers.ShowInformation("This feature is only available for clustered column charts and stacked column charts with only one series.", Helpers.FormLocation.NearCursor, false);
                }
            }
            finally
            {
                // Releases the plot area, series collection and chart in reverse order of
                // acquisition, skipping any that are still null.
                if (oPlotArea != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oPlotArea);
                }
                if (oSeriesCollection != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oSeriesCollection);
                }
                if (oChart != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oChart);
                }
            }
        }
    }
}
