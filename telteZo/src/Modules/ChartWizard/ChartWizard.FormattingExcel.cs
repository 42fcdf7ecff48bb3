/*
 * Formatting commands for the active Excel chart. Each command gets the chart from GetActiveChart,
 * returns quietly when there is none, checks that the chart type or axis fits, changes it, and
 * releases every COM object it obtained in a finally block, in reverse order of acquisition. The
 * axis helpers read or set axis presence through the chart indexed by axis type and group, and
 * swallow any exception. The Apply*XL helpers copy attributes from an optional child element of a
 * given XML node onto Office format objects. AlignDoughnutLabelsXL reads an optional spacing from
 * XmlConfig and places each data label on a circle around the plot area.
 */
using telteZo.Helpers;
using System;
using System.Xml;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;

namespace telteZo.Modules.ChartWizard {
    public partial class ChartWizard : Module {

        #region Excel

        #region Primary axis

        /// <summary>
        /// Sets the primary value axis tick labels to the Excel format "mmm yy" (abbreviated month,
        /// two-digit year). If the chart has no such axis, it shows a localized message and changes
        /// nothing.
        /// </summary>
        public void DateFormatPrimaryAxisXL() {
            Excel.Chart cht = null;
            Excel.Axis ax = null;
            Excel.TickLabels tkl = null;
            try {
                cht = GetActiveChart();
                if (cht == null) return;

                if (HasPrimaryValueAxisXL(cht)) {
                    ax = cht.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary);
                    tkl = ax.TickLabels;
                    tkl.NumberFormat = "mmm yy";
                } else {
                    UiHelpers.ShowInformation(ResourceManager.GetString("DateFormatPrimaryAxis_NoPrimaryValueAxis"), FormLocation.NearCursor, false);
                }
            } finally {
                // Released in reverse order of acquisition. Objects that were never assigned stay
                // null and are skipped, so an early return is also covered.
                if (tkl != null) Marshal.ReleaseComObject(tkl);
                if (ax != null) Marshal.ReleaseComObject(ax);
                if (cht != null) Marshal.ReleaseComObject(cht);
            }
        }

        /// <summary>
        /// Any exception while reading the flag counts as "no axis", so callers can branch without
        /// their own try block.
        /// </summary>
        private bool HasPrimaryValueAxisXL(Excel.Chart cht) {
            try {
                return cht[Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary];
            } catch {
                return false;
            }

        }
        /// <summary>
        /// Failures are ignored silently, so callers cannot tell whether the axis state actually
        /// changed.
        /// </summary>
        private void SetPrimaryValueAxisXL(Excel.Chart cht, bool v) {
            try {
                cht[Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary] = v;

            } catch {
            }

        }
        #endregion

        #region Secondary axis

        private bool HasSecondaryValueAxisXL(Excel.Chart cht) {
            try {
                return cht[Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlSecondary];
            } catch {
                return false;
            }

        }
        private void SetSecondaryValueAxisXL(Excel.Chart cht, bool v) {
            try {
                cht[Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlSecondary] = v;

            } catch {
            }

        }
        #endregion

        #region Category axis

        private bool HasCategoryAxisXL(Excel.Chart cht) {
            try {
                return cht[Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary];
            } catch {
                return false;
            }

        }
        private void SetCategoryAxisXL(Excel.Chart cht, bool v) {
            try {
                cht[Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary] = v;

            } catch {
            }

        }
        #endregion

        #region Format manipulations for Excel


        // Apply the <line> configuration in the parent node if exists
        private void ApplyLineFormatXL(Excel.LineFormat lf, XmlElement xParent) {
            // Only a direct child named line is used. If it is absent, lf is left untouched, and
            // each attribute below is applied only when present.
            XmlElement xLine = xParent.SelectSingleNode("./line") as XmlElement;

            if (xLine != null) {
                // style and dashstyle are parsed as integers and cast to the Office enums, so the
                // XML holds the numeric enum values.
                if (xLine.HasAttribute("style")) lf.Style = (Microsoft.Office.Core.MsoLineStyle)FileHelpers.ParseInt(xLine.GetAttribute("style"));
                if (xLine.HasAttribute("dashstyle")) lf.DashStyle = (Microsoft.Office.Core.MsoLineDashStyle)FileHelpers.ParseInt(xLine.GetAttribute("dashstyle"));
                if (xLine.HasAttribute("weight")) lf.Weight = FileHelpers.ParseFloat(xLine.GetAttribute("weight"));
                if (xLine.HasAttribute("visible")) lf.Visible = FileHelpers.ParseMsoTriState(xLine.GetAttribute("visible"));
                if (xLine.HasAttribute("color")) {
                    // The ForeColor wrapper is released right after the RGB is written, because it
                    // is a separate COM object from lf.
                    Excel.ColorFormat cf = lf.ForeColor;
                    cf.RGB = Web2rgb(xLine.GetAttribute("color"));
                    Marshal.ReleaseComObject(cf);
                }
                if (xLine.HasAttribute("transparency")) lf.Transparency = FileHelpers.ParseFloat(xLine.GetAttribute("transparency"));
            }
        }

        // Apply the <fill> configuration in the parent node if exists
        private void ApplyFillFormatXL(Excel.FillFormat ff, XmlElement xParent) {
            // Same pattern as ApplyLineFormatXL for a direct child named fill: color, transparency
            // and visibility, each only if its attribute exists.
            XmlElement xFill = xParent.SelectSingleNode("./fill") as XmlElement;

            if (xFill != null) {
                if (xFill.HasAttribute("color")) {
                    Excel.ColorFormat cf = ff.ForeColor;
                    cf.RGB = Web2rgb(xFill.GetAttribute("color"));
                    Marshal.ReleaseComObject(cf);
                }
                if (xFill.HasAttribute("transparency")) ff.Transparency = FileHelpers.ParseFloat(xFill.GetAttribute("transparency"));
                if (xFill.HasAttribute("visible")) ff.Visible = FileHelpers.ParseMsoTriState(xFill.GetAttribute("visible"));

            }
        }
        // Apply the <font> configuration in the parent node if exists
        // Excel version
        private void ApplyFontXL(Office.Font2 fnt, XmlElement xParent) {
            // Font color is reached through Fill.ForeColor on Font2, which creates two
            // intermediate COM objects. Both are released, the inner one first.
            XmlElement xFont = xParent.SelectSingleNode("./font") as XmlElement;

            if (xFont != null) {
                if (xFont.HasAttribute("color")) {
                    Microsoft.Office.Core.FillFormat ff = fnt.Fill;
                    Microsoft.Office.Core.ColorFormat cf = ff.ForeColor;
                    cf.RGB = Web2rgb(xFont.GetAttribute("color"));
                    Marshal.ReleaseComObject(cf);
                    Marshal.ReleaseComObject(ff);
                }

                if (xFont.HasAttribute("name")) fnt.Name = xFont.GetAttribute("name");
                if (xFont.HasAttribute("size")) fnt.Size = FileHelpers.ParseFloat(xFont.GetAttribute("size"));
                if (xFont.HasAttribute("bold")) fnt.Bold = FileHelpers.ParseMsoTriState(xFont.GetAttribute("bold"));
                if (xFont.HasAttribute("italic")) fnt.Italic = FileHelpers.ParseMsoTriState(xFont.GetAttribute("italic"));
                // Underline is boolean in the XML. True maps to a single underline and false
                // removes underlining, so other underline styles cannot be expressed.
                if (xFont.HasAttribute("underline")) fnt.UnderlineStyle = FileHelpers.ParseBool(xFont.GetAttribute("underline")) ? Microsoft.Office.Core.MsoTextUnderlineType.msoUnderlineSingleLine : Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline;
            }
        }
        #endregion

        #region Doughnut related

        /// <summary>
        /// For pie-type charts this turns the legend on and removes its background and outline. It
        /// then applies data labels with leader lines that show the percentage but not the value,
        /// series name or category name. Any other chart type shows a localized message.
        /// </summary>
        private void AddLegendToPieChartXL() {
            Excel.Chart cht = null;
            Excel.Legend lgnd = null;
            Excel.Interior lgndInterior = null;
            Excel.Border lgndBorder = null;
            try {
                cht = GetActiveChart();
                if (cht == null) return;

                if (IsPieChartXL(cht)) {

                    cht.HasLegend = true;
                    lgnd = cht.Legend;
                    lgndInterior = lgnd.Interior;
                    // xlNone on the interior color and the border style leaves the legend without
                    // a fill or frame.
                    lgndInterior.ColorIndex = xlNone;
                    lgndBorder = lgnd.Border;
                    lgndBorder.LineStyle = xlNone;
                    cht.ApplyDataLabels(Excel.XlDataLabelsType.xlDataLabelsShowValue, false, true, true, false, false, false, true, false);
                } else {
                    UiHelpers.ShowInformation(ResourceManager.GetString("AddLegendToPieChart_InvalidSelection"), FormLocation.NearCursor, false);
                }
            } finally {
                if (lgndBorder != null) Marshal.ReleaseComObject(lgndBorder);
                if (lgndInterior != null) Marshal.ReleaseComObject(lgndInterior);
                if (lgnd != null) Marshal.ReleaseComObject(lgnd);
                if (cht != null) Marshal.ReleaseComObject(cht);
            }
        }

        /// <summary>
        /// Counts the pie and doughnut families as pie charts, including the exploded, 3-D,
        /// pie-of-pie and bar-of-pie variants. Every other type returns false.
        /// </summary>
        private bool IsPieChartXL(Excel.Chart cht) {
            Excel.XlChartType cType = cht.ChartType;
            switch (cType) {
                case Excel.XlChartType.xlPie:
                case Excel.XlChartType.xlPieExploded:
                case Excel.XlChartType.xlPieOfPie:
                case Excel.XlChartType.xlBarOfPie:
                case Excel.XlChartType.xlDoughnut:
                case Excel.XlChartType.xlDoughnutExploded:
                case Excel.XlChartType.xl3DPie:
                case Excel.XlChartType.xl3DPieExploded:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Moves existing data labels of eligible series to the top edge of the plot area. A series
        /// qualifies if it is a clustered column, or a stacked column when the chart has exactly
        /// one series.
        /// </summary>
        private void TopAlignColumnLabelsXL() {
            Excel.Chart cht = null;
            Excel.SeriesCollection srie = null;
            Excel.PlotArea par = null;
            try {
                cht = GetActiveChart();
                if (cht == null) return;

                // Stays true only if no series qualified, and then the message below is shown.
                bool allSeriesNotClustered = true;
                srie = cht.SeriesCollection();
                par = cht.PlotArea;
                // Series and points are 1-based COM collections, hence the loops from 1 to Count.
                for (int i = 1; i <= srie.Count; i++) {
                    Excel.Series ser = srie.Item(i);
                    if (ser.ChartType == Excel.XlChartType.xlColumnClustered || (ser.ChartType == Excel.XlChartType.xlColumnStacked && srie.Count == 1)) {
                        allSeriesNotClustered = false;
                        if (ser.HasDataLabels) {
                            Excel.DataLabels lbls = ser.DataLabels();
                            Excel.Points pts = ser.Points();
                            // The loop runs over the label count and uses the same j for Points,
                            // so label j is paired with point j.
                            for (int j = 1; j <= lbls.Count; j++) {
                                Excel.Point pt = pts.Item(j);
                                if (pt.HasDataLabel) {
                                    Excel.DataLabel lbl = lbls.Item(j);
                                    // The position is set first, then Top overrides the vertical
                                    // placement, so all labels share the plot area's top
                                    // coordinate.
                                    lbl.Position = Excel.XlDataLabelPosition.xlLabelPositionCenter;
                                    lbl.Top = par.Top;
                                    Marshal.ReleaseComObject(lbl);
                                }
                                Marshal.ReleaseComObject(pt);
                            }
                            // Leader lines are turned off because the labels are moved away from
                            // their columns.
                            ser.HasLeaderLines = false;
                            Marshal.ReleaseComObject(pts);
                            Marshal.ReleaseComObject(lbls);
                        }
                    }
                }
                if (allSeriesNotClustered) {
                    UiHelpers.ShowInformation("This feature is only available for clustered column charts and stacked column charts with only one series.", FormLocation.NearCursor, false);
                }
            } finally {
                if (par != null) Marshal.ReleaseComObject(par);
                if (srie != null) Marshal.ReleaseComObject(srie);
                if (cht != null) Marshal.ReleaseComObject(cht);
            }
        }

        /// <summary>
        /// Places each label of the first series around a plain doughnut (exploded doughnuts are
        /// rejected). Without an XmlConfig it does nothing, not even the type check.
        /// </summary>
        private void AlignDoughnutLabelsXL() {
            if (XmlConfig == null) return;

            Excel.Chart cht = null;
            Excel.PlotArea pltArea = null;
            Excel.SeriesCollection srie = null;
            Excel.Series ser = null;
            Excel.Points pnts = null;
            try {
                cht = GetActiveChart();
                if (cht == null) return;

                if (cht.ChartType != Excel.XlChartType.xlDoughnut) {
                    UiHelpers.ShowInformation("This feature is only available for doughnut charts.", FormLocation.NearCursor, false);
                    return;
                }

                // This is the default gap in points between the plot area edge and the label
                // circle. A "doughnutSpacing" attribute on /rendavo/labels overrides it.
                float doughnutSpacing = 20F;

                XmlElement xLabels = XmlConfig.SelectSingleNode("/rendavo/labels") as XmlElement;
                if (xLabels != null) {
                    if (xLabels.HasAttribute("doughnutSpacing")) doughnutSpacing = FileHelpers.ParseFloat(xLabels.GetAttribute("doughnutSpacing"));
                }

                // Only series 1 is positioned. Further rings keep their labels where they are.
                srie = cht.SeriesCollection();
                ser = srie.Item(1);
                pltArea = cht.PlotArea;

                // center of the area where we will position the labels
                double dChtCenterX = pltArea.Left + pltArea.Width / 2.0;
                // Both coordinates are in chart points, measured from the chart's top-left corner.
                double dChtCenterY = pltArea.Top + pltArea.Height / 2.0;
                // radius where we will position the labels
                // we will put them slightly outside the chart area
                double dRadius = pltArea.Width / 2.0 + doughnutSpacing;

                // The sum of all values sets the scale: a slice's share of the circle is its value
                // divided by this total.
                double dTotalValue = 0;
                Array ary = (Array)ser.Values;
                foreach (double d in ary) {
                    dTotalValue += d;
                }

                // Accumulates values up to the current slice's midpoint, so each label sits at the
                // angular center of its slice.
                double dRunningTotal = 0.0;
                pnts = ser.Points();
                // p serves both as the index into the value array and as the Points index.
                for (int p = ary.GetLowerBound(0); p <= ary.GetUpperBound(0); p++) {
                    Excel.Point pt = pnts.Item(p);
                    double dValue = (double)ary.GetValue(p);

                    // position of center of first half segment of p_th doughnut peace
                    dRunningTotal += dValue / 2.0;
                    // Half the value is added before placing and half after, so the total is
                    // advanced by the full slice even when the label is skipped.
                    if (pt.HasDataLabel) {
                        Excel.DataLabel lbl = pt.DataLabel;
                        // must reset data label position before measuring dimensions
                        // otherwise autosize could be on 
                        lbl.Left = 0.0;
                        // Zeroing both coordinates before reading Width and Height keeps the
                        // measured size from an earlier placement out of the calculation.
                        lbl.Top = 0.0;

                        // position of data label for this doughnut peace
                        lbl.Left = dChtCenterX + dRadius * System.Math.Sin(6.283185307179586 * dRunningTotal / dTotalValue) - lbl.Width / 2.0;
                        // The angle is measured clockwise from 12 o'clock: x uses sin, and y
                        // subtracts cos because Top grows downward. For values 1 and 3 (total 4),
                        // label 1 sits at 2π·0.5/4, or 45° (upper right), and label 2 at 2π·2.5/4,
                        // or 225° (lower left). Subtracting half the label size centers the box on
                        // that point.
                        lbl.Top = dChtCenterY - dRadius * System.Math.Cos(6.283185307179586 * dRunningTotal / dTotalValue) - lbl.Height / 2.0;
                        Marshal.ReleaseComObject(lbl);
                    }
                    // position of center of second half segment of p_th doughnut peace
                    dRunningTotal += dValue / 2.0;
                    Marshal.ReleaseComObject(pt);
                }
            } finally {
                // Released in reverse order of acquisition. The per-point objects were already
                // released inside the loop.
                if (pnts != null) Marshal.ReleaseComObject(pnts);
                if (ser != null) Marshal.ReleaseComObject(ser);
                if (srie != null) Marshal.ReleaseComObject(srie);
                if (pltArea != null) Marshal.ReleaseComObject(pltArea);
                if (cht != null) Marshal.ReleaseComObject(cht);
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Parameterless constructor. It has no body, so any setup of this partial class happens
        /// elsewhere.
        /// </summary>
        public ChartWizard() {
        }
    }

}
