/*
 * Routes command ids from Execute to a Word, Excel or PowerPoint variant, chosen by the runtime
 * type of AddIn.OfficeApp, and implements the PowerPoint variants here. The PowerPoint variants
 * format the value axis as dates, add a legend to pie charts, top-align column data labels and
 * place doughnut labels on a circle. Each PowerPoint method gets the active chart, keeps every
 * nested COM object it obtains in a local, and releases them in a finally block, innermost first.
 * Settings come from ChartWizard.xml, which XmlConfig loads lazily and caches. Web2rgb turns
 * colour strings from that file into the integers Office colour properties take.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using telteZo.Core;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        /// <summary>
        /// Applies the "mmm yy" number format to the tick labels of the chart's primary value axis,
        /// or tells the user there is no such axis. It returns silently when no PowerPoint chart is
        /// active.
        /// </summary>
        public void DateFormatPrimaryAxisPPT()
        {
            Chart chart = null;
            Axis axis = null;
            TickLabels tickLabels = null;
            try
            {
                // The cast yields null when GetActiveChart returns nothing or an object that is
                // not a PowerPoint Chart, so both cases return before any COM object needs
                // releasing.
                chart = GetActiveChart() as Chart;
                if (chart == null)
                    return;

                if (HasPrimaryValueAxisPPT(chart))
                {
                    axis = chart.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary) as Axis;
                    tickLabels = axis.TickLabels;
                    tickLabels.NumberFormat = "mmm yy";
                }
                else
                    UiHelpers.ShowInformation(ResourceManager.GetString("DateFormatPrimaryAxis_NoPrimaryValueAxis"), FormLocation.NearCursor, false);
            }
            finally
            {
                // Released in reverse order of acquisition; each check covers an early return or
                // an exception before that object was obtained.
                if (tickLabels != null)
                    Marshal.ReleaseComObject(tickLabels);
                if (axis != null)
                    Marshal.ReleaseComObject(axis);
                if (chart != null)
                    Marshal.ReleaseComObject(chart);
            }
        }

        /// <summary>
        /// Reads the chart's indexed axis flag for the primary value axis. Any exception from the
        /// query is reported as "no axis", so callers only ever see true or false.
        /// </summary>
        private bool HasPrimaryValueAxisPPT(Chart cht)
        {
            try
            {
                return cht[XlAxisType.xlValue, XlAxisGroup.xlPrimary];
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the primary value axis flag. Failures are swallowed, so a caller cannot tell
        /// whether the axis was actually added or removed.
        /// </summary>
        private void SetPrimaryValueAxisPPT(Chart cht, bool v)
        {
            try
            {
                cht[XlAxisType.xlValue, XlAxisGroup.xlPrimary] = v;
            }
            catch
            {
                // Silently ignore error
            }
        }

        /// <summary>
        /// Same pattern as the primary check, but for the secondary value axis group; an exception
        /// again reads as false.
        /// </summary>
        private bool HasSecondaryValueAxisPPT(Chart cht)
        {
            try
            {
                return cht[XlAxisType.xlValue, XlAxisGroup.xlSecondary];
            }
            catch
            {
                return false;
            }
        }

        private void SetSecondaryValueAxisPPT(Chart cht, bool v)
        {
            try
            {
                cht[XlAxisType.xlValue, XlAxisGroup.xlSecondary] = v;
            }
            catch
            {
                // Silently ignore error
            }
        }

        /// <summary>
        /// The category axis check only looks at the primary axis group.
        /// </summary>
        private bool HasCategoryAxisPPT(Chart cht)
        {
            try
            {
                return cht[XlAxisType.xlCategory, XlAxisGroup.xlPrimary];
            }
            catch
            {
                return false;
            }
        }

        private void SetCategoryAxisPPT(Chart cht, bool v)
        {
            try
            {
                cht[XlAxisType.xlCategory, XlAxisGroup.xlPrimary] = v;
            }
            catch
            {
                // Silently ignore error
            }
        }

        /// <summary>
        /// Copies the attributes of the first direct "line" child of xParent onto lf. Attributes
        /// that are absent leave the matching property unchanged, and a missing element changes
        /// nothing.
        /// </summary>
        private void ApplyLineFormatPPT(PowerPoint.LineFormat lf, System.Xml.XmlElement xParent)
        {
            System.Xml.XmlElement e = xParent.SelectSingleNode("./line") as System.Xml.XmlElement;
            if (e != null)
            {
                if (e.HasAttribute("style"))
                    lf.Style = (MsoLineStyle)FileHelpers.ParseInt(e.GetAttribute("style"));
                if (e.HasAttribute("dashstyle"))
                    lf.DashStyle = (MsoLineDashStyle)FileHelpers.ParseInt(e.GetAttribute("dashstyle"));
                if (e.HasAttribute("weight"))
                    lf.Weight = FileHelpers.ParseFloat(e.GetAttribute("weight"));
                if (e.HasAttribute("visible"))
                    lf.Visible = FileHelpers.ParseMsoTriState(e.GetAttribute("visible"));
                if (e.HasAttribute("color"))
                {
                    // The colour goes through a separate ColorFormat COM object, which is released
                    // as soon as its RGB is set.
                    PowerPoint.ColorFormat cf = lf.ForeColor;
                    cf.RGB = Web2rgb(e.GetAttribute("color"));
                    Marshal.ReleaseComObject(cf);
                }
                if (e.HasAttribute("transparency"))
                    lf.Transparency = FileHelpers.ParseFloat(e.GetAttribute("transparency"));
            }
        }

        /// <summary>
        /// Works like ApplyLineFormatPPT but reads the "fill" child and only supports colour,
        /// transparency and visibility.
        /// </summary>
        private void ApplyFillFormatPPT(PowerPoint.FillFormat ff, System.Xml.XmlElement xParent)
        {
            System.Xml.XmlElement e = xParent.SelectSingleNode("./fill") as System.Xml.XmlElement;
            if (e != null)
            {
                if (e.HasAttribute("color"))
                {
                    PowerPoint.ColorFormat cf = ff.ForeColor;
                    cf.RGB = Web2rgb(e.GetAttribute("color"));
                    Marshal.ReleaseComObject(cf);
                }
                if (e.HasAttribute("transparency"))
                    ff.Transparency = FileHelpers.ParseFloat(e.GetAttribute("transparency"));
                if (e.HasAttribute("visible"))
                    ff.Visible = FileHelpers.ParseMsoTriState(e.GetAttribute("visible"));
            }
        }

        /// <summary>
        /// Reads the "font" child. Unlike line and fill, ChartFont takes the converted colour
        /// integer directly, so no extra COM object needs releasing.
        /// </summary>
        private void ApplyFontPPT(PowerPoint.ChartFont fnt, System.Xml.XmlElement xParent)
        {
            System.Xml.XmlElement e = xParent.SelectSingleNode("./font") as System.Xml.XmlElement;
            if (e != null)
            {
                if (e.HasAttribute("color"))
                    fnt.Color = Web2rgb(e.GetAttribute("color"));
                if (e.HasAttribute("name"))
                    fnt.Name = e.GetAttribute("name");
                if (e.HasAttribute("size"))
                    fnt.Size = FileHelpers.ParseFloat(e.GetAttribute("size"));
                if (e.HasAttribute("bold"))
                    fnt.Bold = FileHelpers.ParseBool(e.GetAttribute("bold"));
                if (e.HasAttribute("italic"))
                    fnt.Italic = FileHelpers.ParseBool(e.GetAttribute("italic"));
                if (e.HasAttribute("underline"))
                    fnt.Underline = FileHelpers.ParseBool(e.GetAttribute("underline"));
            }
        }

        /// <summary>
        /// Turns on the legend of a pie-type chart, sets the legend's interior colour index and
        /// border line style to xlNone, and then applies data labels to the whole chart.
        /// </summary>
        private void AddLegendToPieChartPPT()
        {
            Chart chart = null;
            Legend legend = null;
            Interior interior = null;
            ChartBorder border = null;
            try
            {
                chart = GetActiveChart() as Chart;

                if (chart == null)
                    return;

                if (IsPieChartPPT(chart))
                {
                    chart.HasLegend = true;
                    legend = chart.Legend;
                    interior = legend.Interior;
                    interior.ColorIndex = xlNone;
                    border = legend.Border;
                    border.LineStyle = xlNone;
                    // The boolean arguments are positional, so their order must match the
                    // ApplyDataLabels parameter list exactly.
                    chart.ApplyDataLabels(XlDataLabelsType.xlDataLabelsShowValue, false, true, true, false, false, false, true, false);
                }
                else
                    UiHelpers.ShowInformation(ResourceManager.GetString("AddLegendToPieChart_InvalidSelection"), FormLocation.NearCursor, false);
            }
            finally
            {
                if (border != null)
                    Marshal.ReleaseComObject(border);
                if (interior != null)
                    Marshal.ReleaseComObject(interior);
                if (legend != null)
                    Marshal.ReleaseComObject(legend);
                if (chart != null)
                    Marshal.ReleaseComObject(chart);
            }
        }

        /// <summary>
        /// Treats eight chart types as pie charts: flat, exploded and 3-D pies, pie-of-pie,
        /// bar-of-pie, and plain and exploded doughnuts. Every other type returns false.
        /// </summary>
        private bool IsPieChartPPT(Chart cht)
        {
            XlChartType cht_type = cht.ChartType;
            switch (cht_type)
            {
                case XlChartType.xlPie:
                case XlChartType.xlPieOfPie:
                case XlChartType.xlPieExploded:
                case XlChartType.xlBarOfPie:
                case XlChartType.xlDoughnut:
                case XlChartType.xl3DPieExploded:
                case XlChartType.xl3DPie:
                case XlChartType.xlDoughnutExploded:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the data labels of qualifying column series to the top edge of the plot area and
        /// turns off their leader lines.
        /// </summary>
        private void TopAlignColumnLabelsPPT()
        {
            Chart chart = null;
            SeriesCollection series = null;
            PlotArea plotArea = null;
            try
            {
                chart = GetActiveChart() as Chart;
                if (chart == null)
                    return;

                // Stays true only if no series qualifies. A qualifying series with no labels still
                // counts, so in that case no message is shown and nothing changes.
                bool noSeriesQualified = true;
                series = chart.SeriesCollection() as SeriesCollection;
                plotArea = chart.PlotArea;
                for (int i = 1; i <= series.Count; i++)
                {
                    Series s = series.Item(i) as Series;
                    // Clustered column series qualify whatever the series count, but a stacked
                    // column series qualifies only when it is the chart's single series.
                    if (s.ChartType == XlChartType.xlColumnClustered || (s.ChartType == XlChartType.xlColumnStacked && series.Count == 1))
                    {
                        noSeriesQualified = false;
                        if (s.HasDataLabels)
                        {
                            DataLabels dataLabels = s.DataLabels() as DataLabels;
                            Points points = s.Points() as Points;
                            // Points and labels are both indexed from 1 with the same j, and only
                            // points that report a label are moved.
                            for (int j = 1; j <= dataLabels.Count; j++)
                            {
                                Point p = points.Item(j);
                                if (p.HasDataLabel)
                                {
                                    DataLabel dataLabel = dataLabels.Item(j) as DataLabel;
                                    // Centring first and then overriding Top leaves the label
                                    // centred horizontally on its column while lifting it to the
                                    // plot area's top.
                                    dataLabel.Position = XlDataLabelPosition.xlLabelPositionCenter;
                                    dataLabel.Top = plotArea.Top;
                                    Marshal.ReleaseComObject(dataLabel);
                                }
                                Marshal.ReleaseComObject(p);
                            }
                            s.HasLeaderLines = false;
                            Marshal.ReleaseComObject(points);
                            Marshal.ReleaseComObject(dataLabels);
                        }
                    }
                }

                if (noSeriesQualified)
                    UiHelpers.ShowInformation("This feature is only available for clustered column charts and stacked column charts with only one series.", FormLocation.NearCursor, false);
            }
            finally
            {
                if (plotArea != null)
                    Marshal.ReleaseComObject(plotArea);
                if (series != null)
                    Marshal.ReleaseComObject(series);
                if (chart != null)
                    Marshal.ReleaseComObject(chart);
            }
        }

        /// <summary>
        /// Places each point's data label on a circle around a doughnut chart, at the angular
        /// midpoint of its slice. It needs the configuration to be loaded and works only on the
        /// first series.
        /// </summary>
        private void AlignDoughnutLabelsPPT()
        {
            if (XmlConfig == null)
                return;

            Chart chart = null;
            PlotArea plotArea = null;
            SeriesCollection series = null;
            PowerPoint.Series s = null;
            Points points = null;
            try
            {
                chart = GetActiveChart() as Chart;
                if (chart == null)
                    return;

                // Only the plain doughnut type passes; the exploded doughnut that IsPieChartPPT
                // accepts is rejected here.
                if (chart.ChartType != XlChartType.xlDoughnut)
                {
                    UiHelpers.ShowInformation("This feature is only available for doughnut charts.", FormLocation.NearCursor, false);
                    return;
                }

                // Default gap in points between the ring's outer edge and the label centres,
                // overridden by the doughnutSpacing attribute of /rendavo/labels when present.
                float spacing = 20;
                System.Xml.XmlElement label = XmlConfig.SelectSingleNode("/rendavo/labels") as System.Xml.XmlElement;
                if (label != null && label.HasAttribute("doughnutSpacing"))
                    spacing = FileHelpers.ParseFloat(label.GetAttribute("doughnutSpacing"));

                series = chart.SeriesCollection() as SeriesCollection;
                s = series.Item(1) as PowerPoint.Series;
                plotArea = chart.PlotArea;
                // The circle is centred on the plot area, and its radius is half the plot width
                // plus the spacing. For example, a plot area 300 wide at Left 50 gives x = 200
                // and, with spacing 20, r = 170.
                double x = plotArea.Left + plotArea.Width / 2;
                double y = plotArea.Top + plotArea.Height / 2;
                double r = plotArea.Width / 2 + spacing;
                double t = 0;

                Array v = (Array)s.Values;
                foreach (double val in v)
                    t += val;

                // r0 accumulates half of the current value before placement and the other half
                // after, so at placement it marks the middle of the slice. For values 1, 1, 2 (t =
                // 4) the midpoints are 0.5, 1.5 and 3, which give angles of 45°, 135° and 270°.
                double r0 = 0;
                points = s.Points() as Points;
                // i runs over the array's own bounds and also serves as the point index, which
                // matches the points when the Values array starts at 1.
                for (int i = v.GetLowerBound(0); i <= v.GetUpperBound(0); i++)
                {
                    Point p = points.Item(i) as Point;
                    double val = Convert.ToDouble(v.GetValue(i));
                    r0 += val / 2;

                    if (p.HasDataLabel)
                    {
                        DataLabel dataLabel = p.DataLabel as DataLabel;
                        dataLabel.Left = 0;
                        dataLabel.Top = 0;
                        // The angle is measured clockwise from twelve o'clock: sin gives the
                        // horizontal offset, and subtracting cos moves up because Top grows
                        // downward. Half the label's size is then subtracted so that its centre,
                        // not its corner, sits on the circle.
                        dataLabel.Left = x + r * Math.Sin(2 * Math.PI * r0 / t) - dataLabel.Width / 2;
                        dataLabel.Top = y - r * Math.Cos(2 * Math.PI * r0 / t) - dataLabel.Height / 2;
                        Marshal.ReleaseComObject(dataLabel);
                    }

                    r0 += val / 2;
                    Marshal.ReleaseComObject(p);
                }
            }
            finally
            {
                if (points != null)
                    Marshal.ReleaseComObject(points);
                if (s != null)
                    Marshal.ReleaseComObject(s);
                if (series != null)
                    Marshal.ReleaseComObject(series);
                if (plotArea != null)
                    Marshal.ReleaseComObject(plotArea);
                if (chart != null)
                    Marshal.ReleaseComObject(chart);
            }
        }

        /// <summary>
        /// Loads the configuration on first access and caches it in xmlConfig. If the load leaves
        /// the field null, every later access tries the load again.
        /// </summary>
        public telteZo.Helpers.SafeXmlDocument XmlConfig
        {
            get
            {
                // Load configuration if required
                if (xmlConfig == null)
                    xmlConfig = telteZo.Helpers.FileHelpers.LoadXmlDocument(telteZo.Core.Paths.Customization + "ChartWizard.xml");
                return xmlConfig;
            }
        }

        public bool IsPPT
        {
            get { return AddIn.OfficeApp is PowerPoint.Application; }
        }
        public bool IsXL
        {
            get { return AddIn.OfficeApp is Excel.Application; }
        }
        public bool IsWD
        {
            get { return AddIn.OfficeApp is Word.Application; }
        }

        /// <summary>
        /// Maps a command id to its action. Unknown ids do nothing. A wait cursor is shown only
        /// when the host is Word, and the finally block restores the default cursor even if the
        /// action throws.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            try
            {
                if (IsWD)
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                switch (id)
                {
                    case "Preset":
                        ApplyPreset(tag);
                        break;
                    case "Color":
                        ApplyColorScheme(tag);
                        break;
                    case "RedoPreset":
                        UpdatePreset();
                        break;
                    case "RedoColor":
                        UpdateColorScheme();
                        break;
                    case "AddLegendToPieChart":
                        AddLegendToPieChart();
                        break;
                    case "FormatDateOnCategoryAxis":
                        DateFormatPrimaryAxis();
                        break;
                    case "TopAlignColumnLabels":
                        TopAlignColumnLabels();
                        break;
                    case "AlignDoughnutLabels":
                        AlignDoughnutLabels();
                        break;
                }
            }
            finally
            {
                if (IsWD)
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Each dispatcher below checks Word first, then Excel, then PowerPoint. If the host is
        /// none of them, the call does nothing.
        /// </summary>
        private void ApplyPreset(string tag)
        {
            if (IsWD)
                ApplyPresetWD(tag);
            else if (IsXL)
                ApplyPresetXL(tag);
            else if (IsPPT)
                ApplyPresetPPT(tag);
        }

        /// <summary>
        /// Dispatches the "Color" command, passing the tag through as the scheme to apply.
        /// </summary>
        private void ApplyColorScheme(string tag)
        {
            if (IsWD)
                ApplyColorSchemeWD(tag);
            else if (IsXL)
                ApplyColorSchemeXL(tag);
            else if (IsPPT)
                ApplyColorSchemePPT(tag);
        }

        /// <summary>
        /// Dispatches "RedoPreset" and takes no tag, unlike ApplyPreset.
        /// </summary>
        private void UpdatePreset()
        {
            if (IsWD)
                UpdatePresetWD();
            else if (IsXL)
                UpdatePresetXL();
            else if (IsPPT)
                UpdatePresetPPT();
        }

        /// <summary>
        /// Dispatches "RedoColor", also without a tag.
        /// </summary>
        private void UpdateColorScheme()
        {
            if (IsWD)
                UpdateColorSchemeWD();
            else if (IsXL)
                UpdateColorSchemeXL();
            else if (IsPPT)
                UpdateColorSchemePPT();
        }

        private void AddLegendToPieChart()
        {
            if (IsWD)
                AddLegendToPieChartWD();
            else if (IsXL)
                AddLegendToPieChartXL();
            else if (IsPPT)
                AddLegendToPieChartPPT();
        }

        /// <summary>
        /// Reached through the "FormatDateOnCategoryAxis" id.
        /// </summary>
        private void DateFormatPrimaryAxis()
        {
            if (IsWD)
                DateFormatPrimaryAxisWD();
            else if (IsXL)
                DateFormatPrimaryAxisXL();
            else if (IsPPT)
                DateFormatPrimaryAxisPPT();
        }

        private void TopAlignColumnLabels()
        {
            if (IsWD)
                TopAlignColumnLabelsWD();
            else if (IsXL)
                TopAlignColumnLabelsXL();
            else if (IsPPT)
                TopAlignColumnLabelsPPT();
        }

        /// <summary>
        /// Reached through "AlignDoughnutLabels". The PowerPoint branch also needs the
        /// configuration to be loaded.
        /// </summary>
        private void AlignDoughnutLabels()
        {
            if (IsWD)
                AlignDoughnutLabelsWD();
            else if (IsXL)
                AlignDoughnutLabelsXL();
            else if (IsPPT)
                AlignDoughnutLabelsPPT();
        }

        /// <summary>
        /// Returns the colourType attribute of the index-th colour (1-based) in the named scheme,
        /// converted by Web2rgb. It returns null when the configuration is missing, the scheme has
        /// no colours, or the chosen colour lacks that attribute.
        /// </summary>
        private int? GetSchemeSetting(string colorType, string colorScheme, int index)
        {
            if (XmlConfig == null)
                return null;

            // Get the color palette to retrieve the correct color
            System.Xml.XmlElement c = XmlConfig.SelectSingleNode(String.Format("(/rendavo/colorschemes/colorscheme[@name='{0}']/color)[{1}]", colorScheme, index)) as System.Xml.XmlElement;

            // Loop back to the first color if there are more series than colors in the palette
            if (c == null)
            {
                // Wraps an out-of-range index around the palette with (index - 1) % l + 1. With 5
                // colours, index 7 gives 6 % 5 + 1 = 2. Index 0 gives position 0, which matches no
                // node, so the method returns null.
                int l = XmlConfig.SelectNodes("/rendavo/colorschemes/colorscheme[@name='" + colorScheme + "']/color").Count;
                if (l > 0)
                    c = XmlConfig.SelectSingleNode(String.Format("(/rendavo/colorschemes/colorscheme[@name='{0}']/color)[{1}]", colorScheme, (index - 1) % l + 1)) as System.Xml.XmlElement;
            }

            if (c != null && c.HasAttribute(colorType))
                return Web2rgb(c.GetAttribute(colorType));
            return null;
        }

        /// <summary>
        /// Converts "#RRGGBB" into red + green*256 + blue*65536, the byte order Office colour
        /// integers use. For example, "#FF8000" gives 255 + 128*256 + 0 = 33023. Any other string
        /// is parsed as a decimal integer.
        /// </summary>
        private int Web2rgb(string web)
        {
            try
            {
                if (web.Length == 7 && web.StartsWith("#", StringComparison.Ordinal))
                    return int.Parse(web.Substring(1, 2), NumberStyles.HexNumber) + int.Parse(web.Substring(3, 2), NumberStyles.HexNumber) * 256 + int.Parse(web.Substring(5, 2), NumberStyles.HexNumber) * 256 * 256;
                return int.Parse(web);
            }
            catch
            {
                UiHelpers.LogError("Error parsing ChartWizard color: " + web);
                return 0;
            }
        }
    }
}
