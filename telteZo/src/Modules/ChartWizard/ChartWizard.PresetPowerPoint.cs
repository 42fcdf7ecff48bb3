/*
 * Applies a named chart preset from the XML configuration to the active PowerPoint chart through
 * Office interop. The preset's element can name a base preset in its "uses" attribute, and that
 * base is applied first by recursion, so the outer preset's settings are layered on top. Each
 * child element (shape, legend, charttitle, the three axes, chartarea, plotarea, series) is read
 * from the XML if present and written to the matching chart object. Helper methods outside this
 * file do the actual line, fill, font and axis work. Every COM object fetched here is released
 * right after use, children before their parents, and the chart itself is released in the finally
 * block.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using ListboxItems = DevExpress.XtraEditors.Controls.ImageComboBoxItemCollection;

using telteZo.Helpers;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        /// <summary>
        /// Looks up the preset element whose id attribute equals preset under
        /// /rendavo/presets/group and pushes its settings onto the chart returned by
        /// GetActiveChart. It returns without changes for a blank id, a missing XmlConfig, no
        /// active chart or an unknown id. When the element names a base preset in "uses", the base
        /// preset runs to completion first. For example, with preset "b" where "b" uses "a", the
        /// chart gets all of "a" and then everything "b" states.
        /// </summary>
        public void ApplyPresetPPT(string preset)
        {
            // A whitespace-only id is treated the same as no id. This guard also ends the
            // recursion through "uses", because an empty "uses" attribute is never followed.
            if (string.IsNullOrWhiteSpace(preset)) { return; }
            if (XmlConfig == null) { return; }

            // Declared outside the try so that the finally block can release whatever
            // GetActiveChart returned, including on the early returns inside the try.
            Microsoft.Office.Interop.PowerPoint.Chart chart = null;

            try
            {
                // Each recursive call fetches and releases its own chart reference, so the base
                // preset's call has finished with its reference before this call goes on.
                chart = GetActiveChart();
                if (chart == null) { return; }

                // The id is placed directly into the XPath predicate. Only the first matching
                // preset in document order is used.
                XmlNode xmlNode = XmlConfig.SelectSingleNode("/rendavo/presets/group/preset[@id='" + preset + "']");
                XmlElement xmlItem = xmlNode as XmlElement;
                if (xmlItem == null) { return; }

                // GetAttribute returns an empty string when the attribute is absent. An empty
                // "uses" value therefore marks this preset as the root of its chain. The same
                // empty test decides below whether the chart area, plot area and series formats
                // are cleared before styling.
                string uses = xmlItem.GetAttribute("uses");
                if (!(string.IsNullOrWhiteSpace(uses)))
                {
                    // The base preset is applied before anything here, and it writes its own
                    // preset tag. This call then overwrites that tag just below, so the stored
                    // "preset" value is always the outermost id in the chain.
                    ApplyPresetPPT(uses);
                }
                SetChartTag(chart, "preset", preset);

                // A colorscheme already stored on the chart takes priority over the preset's own
                // attribute. For example, with tag "x" and preset colorscheme "y", the value later
                // applied is "x". The attribute is used only when the tag is blank.
                string colorscheme = GetChartTag(chart, "colorscheme");
                if (string.IsNullOrWhiteSpace(colorscheme))
                {
                    colorscheme = xmlItem.GetAttribute("colorscheme");
                }

                // shape
                XmlNode xmlNodeShape = xmlItem.SelectSingleNode("./shape");
                XmlElement xmlShape = xmlNodeShape as XmlElement;
                // The shape element positions and sizes the object that contains the chart. Each
                // of left, top, width and height is set only if it appears, so a preset may move
                // the chart without resizing it.
                if (xmlShape != null)
                {
                    // chart.Parent is reached through dynamic, so the Left, Top, Width and Height
                    // assignments are resolved at run time on whatever object the chart reports as
                    // its parent.
                    dynamic dynChart = chart.Parent;
                    if (xmlShape.HasAttribute("left"))
                    {
                        dynChart.Left = FileHelpers.ParseFloat(xmlShape.GetAttribute("left"));
                    }
                    if (xmlShape.HasAttribute("top"))
                    {
                        dynChart.Top = FileHelpers.ParseFloat(xmlShape.GetAttribute("top"));
                    }
                    if (xmlShape.HasAttribute("width"))
                    {
                        dynChart.Width = FileHelpers.ParseFloat(xmlShape.GetAttribute("width"));
                    }
                    if (xmlShape.HasAttribute("height"))
                    {
                        dynChart.Height = FileHelpers.ParseFloat(xmlShape.GetAttribute("height"));
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChart);
                }

                // legend
                XmlNode xmlNodeLegend = xmlItem.SelectSingleNode("./legend");
                XmlElement xmlLegend = xmlNodeLegend as XmlElement;
                if (xmlLegend != null)
                {
                    // Delete is tested before create. When both are "1" on a chart that has a
                    // legend, the legend is removed and then added again, and it ends up present
                    // with fresh formatting.
                    if (xmlLegend.GetAttribute("delete") == "1" && chart.HasLegend)
                    {
                        chart.HasLegend = false;
                    }
                    if (xmlLegend.GetAttribute("create") == "1" && chart.HasLegend == false)
                    {
                        chart.HasLegend = true;
                    }
                    // This is read again after the delete and create steps. A preset that only
                    // deletes the legend therefore skips all legend styling.
                    if (chart.HasLegend)
                    {
                        // Format, Line, Fill and Font are each held in a variable so that every
                        // COM wrapper can be released. They are released below in the reverse
                        // order of fetching.
                        Microsoft.Office.Interop.PowerPoint.Legend chartLegend = chart.Legend;
                        Microsoft.Office.Interop.PowerPoint.ChartFormat clFormat = chartLegend.Format;
                        Microsoft.Office.Interop.PowerPoint.LineFormat clLine = clFormat.Line;
                        Microsoft.Office.Interop.PowerPoint.FillFormat clFill = clFormat.Fill;
                        ApplyLineFormatPPT(clLine, xmlLegend);
                        ApplyFillFormatPPT(clFill, xmlLegend);
                        // fonts
                        Microsoft.Office.Interop.PowerPoint.ChartFont clFont = chartLegend.Font;
                        ApplyFontPPT(clFont, xmlLegend);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(clFont);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(clFill);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(clLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(clFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chartLegend);
                    }
                }
                // charttitle
                XmlNode xmlNodeCharttitle = xmlItem.SelectSingleNode("./charttitle");
                XmlElement xmlCharttitle = xmlNodeCharttitle as XmlElement;
                if (xmlCharttitle != null)
                {
                    // The same delete-then-create order as the legend is used here, so both flags
                    // set at "1" recreate the title.
                    if (xmlCharttitle.GetAttribute("delete") == "1" && chart.HasTitle)
                    {
                        chart.HasTitle = false;
                    }
                    if (xmlCharttitle.GetAttribute("create") == "1" && chart.HasTitle == false)
                    {
                        chart.HasTitle = true;
                    }
                    if (chart.HasTitle)
                    {
                        Microsoft.Office.Interop.PowerPoint.ChartTitle chartTitle = chart.ChartTitle;
                        Microsoft.Office.Interop.PowerPoint.ChartFormat ctFormat = chartTitle.Format;
                        Microsoft.Office.Interop.PowerPoint.LineFormat ctLine = ctFormat.Line;
                        Microsoft.Office.Interop.PowerPoint.FillFormat ctFill = ctFormat.Fill;
                        ApplyLineFormatPPT(ctLine, xmlCharttitle);
                        ApplyFillFormatPPT(ctFill, xmlCharttitle);
                        // fonts
                        Microsoft.Office.Interop.PowerPoint.ChartFont ctFont = chartTitle.Font;
                        ApplyFontPPT(ctFont, xmlCharttitle);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ctFont);
                        // text alignment
                        if (xmlCharttitle.HasAttribute("horizontalAlignment"))
                        {
                            // Both alignment attributes are parsed as plain integers and passed
                            // through unchanged. Their meaning is whatever PowerPoint gives those
                            // numbers.
                            chartTitle.HorizontalAlignment = FileHelpers.ParseInt(xmlCharttitle.GetAttribute("horizontalAlignment"));
                        }
                        if (xmlCharttitle.HasAttribute("verticalAlignment"))
                        {
                            chartTitle.VerticalAlignment = FileHelpers.ParseInt(xmlCharttitle.GetAttribute("verticalAlignment"));
                        }
                        if (xmlCharttitle.HasAttribute("left"))
                        {
                            // The XML coordinates are shifted by 4 points before assignment. The
                            // plot area uses the same 4-point offset below, so preset values for
                            // title and plot area share one origin.
                            chartTitle.Left = FileHelpers.ParseFloat(xmlCharttitle.GetAttribute("left")) - 4f;
                        }
                        if (xmlCharttitle.HasAttribute("top"))
                        {
                            chartTitle.Top = FileHelpers.ParseFloat(xmlCharttitle.GetAttribute("top")) - 4f;
                        }
                        // position runs after left and top, so when both are given, the position
                        // value decides the title's final Left.
                        if (xmlCharttitle.HasAttribute("position") == true)
                        {
                            Microsoft.Office.Interop.PowerPoint.ChartArea ctArea = chart.ChartArea;
                            switch (xmlCharttitle.GetAttribute("position"))
                            {
                                case "0":
                                    // Case "0" gives -4, which is the same as an XML left of 0
                                    // after the 4-point shift.
                                    chartTitle.Left = -4;
                                    break;
                                case "1":
                                    // Case "1" first assigns the chart-area width, then reads Left
                                    // back and halves it after subtracting 4. The result rests on
                                    // the value the chart reports after that first assignment. If
                                    // Left reads back as 400, the title's Left becomes (400 - 4) /
                                    // 2 = 198.
                                    chartTitle.Left = ctArea.Width;
                                    chartTitle.Left = (chartTitle.Left - 4) / 2;
                                    break;
                                case "2":
                                    // Case "2" assigns the full chart-area width as Left. Any
                                    // other position value leaves Left as set above.
                                    chartTitle.Left = ctArea.Width;
                                    break;
                            }
                            // The chart area is only fetched inside this branch, so it is released
                            // here rather than with the title's other objects.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(ctArea);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ctFill);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ctLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ctFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chartTitle);
                    }
                }
                // primaryaxis
                XmlNode xmlNodePrimaryaxis = xmlItem.SelectSingleNode("./primaryaxis");
                XmlElement xmlPrimaryaxis = xmlNodePrimaryaxis as XmlElement;
                if (xmlPrimaryaxis != null)
                {
                    // Axis presence is checked and changed through helper methods instead of chart
                    // properties. A delete with no axis, or a create with an axis already there,
                    // does nothing.
                    if (xmlPrimaryaxis.GetAttribute("delete") == "1")
                    {
                        if (HasPrimaryValueAxisPPT(chart))
                        {
                            SetPrimaryValueAxisPPT(chart, false);
                        }
                    }
                    if (xmlPrimaryaxis.GetAttribute("create") == "1")
                    {
                        if (HasPrimaryValueAxisPPT(chart) == false)
                        {
                            SetPrimaryValueAxisPPT(chart, true);
                        }
                    }
                    // Asked again after delete and create, so styling applies only when the axis
                    // exists at this point.
                    if (HasPrimaryValueAxisPPT(chart))
                    {
                        // Selects the value axis of the primary group. The secondary and category
                        // blocks below differ from this one in the axis type and group they pass
                        // here.
                        Microsoft.Office.Interop.PowerPoint.Axis chAxis = chart.Axes(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
                        Microsoft.Office.Interop.PowerPoint.ChartFormat chFormat = chAxis.Format;
                        Microsoft.Office.Interop.PowerPoint.LineFormat chLine = chFormat.Line;
                        ApplyLineFormatPPT(chLine, xmlPrimaryaxis);
                        // The gridline flags are set before the gridline child elements are looked
                        // at. A preset can therefore switch gridlines on and style them in the
                        // same pass.
                        if (xmlPrimaryaxis.HasAttribute("hasMajorGridlines"))
                        {
                            chAxis.HasMajorGridlines = FileHelpers.ParseBool(xmlPrimaryaxis.GetAttribute("hasMajorGridlines"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("hasMinorGridlines"))
                        {
                            chAxis.HasMinorGridlines = FileHelpers.ParseBool(xmlPrimaryaxis.GetAttribute("hasMinorGridlines"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("majorTickmark"))
                        {
                            chAxis.MajorTickMark = (Microsoft.Office.Interop.PowerPoint.XlTickMark)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("majorTickmark"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("minorTickmark"))
                        {
                            chAxis.MinorTickMark = (Microsoft.Office.Interop.PowerPoint.XlTickMark)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("minorTickmark"));
                        }
                        // Only one of the two tick-label attributes is used, chosen by the axis's
                        // current ReversePlotOrder. For example, with reversed order,
                        // tickLabelPositionReverse applies and tickLabelPosition is ignored.
                        if (xmlPrimaryaxis.HasAttribute("tickLabelPosition") && chAxis.ReversePlotOrder == false)
                        {
                            chAxis.TickLabelPosition = (Microsoft.Office.Interop.PowerPoint.XlTickLabelPosition)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("tickLabelPosition"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("tickLabelPositionReverse") && chAxis.ReversePlotOrder == true)
                        {
                            chAxis.TickLabelPosition = (Microsoft.Office.Interop.PowerPoint.XlTickLabelPosition)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("tickLabelPositionReverse"));
                        }
                        // Major gridlines are styled only if the axis has them after the flag
                        // above. A majorgridlines element on an axis without gridlines is skipped.
                        if (chAxis.HasMajorGridlines)
                        {
                            XmlNode xmlNodeMajorGridLines = xmlPrimaryaxis.SelectSingleNode("./majorgridlines");
                            XmlElement xmlMajorGridlines = xmlNodeMajorGridLines as XmlElement;
                            if (xmlMajorGridlines != null)
                            {
                                Microsoft.Office.Interop.PowerPoint.Gridlines majGridlines = chAxis.MajorGridlines;
                                Microsoft.Office.Interop.PowerPoint.ChartFormat mjgFormat = majGridlines.Format;
                                Microsoft.Office.Interop.PowerPoint.LineFormat mjgLine = mjgFormat.Line;
                                ApplyLineFormatPPT(mjgLine, xmlMajorGridlines);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(mjgLine);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(mjgFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(majGridlines);
                            }
                        }
                        // The same rule holds for minor gridlines and the minorgridlines element.
                        if (chAxis.HasMinorGridlines)
                        {
                            XmlNode xmlNodeMinorGridLines = xmlPrimaryaxis.SelectSingleNode("./minorgridlines");
                            XmlElement xmlMinortGridlines = xmlNodeMinorGridLines as XmlElement;
                            if (xmlMinortGridlines != null)
                            {
                                Microsoft.Office.Interop.PowerPoint.Gridlines minorGridlines = chAxis.MinorGridlines;
                                Microsoft.Office.Interop.PowerPoint.ChartFormat mnrFormat = minorGridlines.Format;
                                Microsoft.Office.Interop.PowerPoint.LineFormat mnrLine = mnrFormat.Line;
                                ApplyLineFormatPPT(mnrLine, xmlMinortGridlines);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(mnrLine);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(mnrFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(minorGridlines);
                            }
                        }
                        // The axis line, format and axis are released last, after the gridline
                        // objects fetched from them have already been released.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chAxis);
                    }
                }
                // secondaryaxis
                xmlNodePrimaryaxis = xmlItem.SelectSingleNode("./secondaryaxis");
                xmlPrimaryaxis = xmlNodePrimaryaxis as XmlElement;
                if (xmlPrimaryaxis != null)
                {
                    if (xmlPrimaryaxis.GetAttribute("delete") == "1")
                    {
                        if (HasSecondaryValueAxisPPT(chart))
                        {
                            SetSecondaryValueAxisPPT(chart, false);
                        }
                    }
                    if (xmlPrimaryaxis.GetAttribute("create") == "1")
                    {
                        if (HasSecondaryValueAxisPPT(chart) == false)
                        {
                            SetSecondaryValueAxisPPT(chart, true);
                        }
                    }
                    // Unlike the primary block, no gridline attributes or child elements are read
                    // for the secondary axis.
                    if (HasSecondaryValueAxisPPT(chart))
                    {
                        Microsoft.Office.Interop.PowerPoint.Axis chAxis = chart.Axes(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlSecondary);
                        Microsoft.Office.Interop.PowerPoint.ChartFormat chFormat = chAxis.Format;
                        Microsoft.Office.Interop.PowerPoint.LineFormat chLine = chFormat.Line;
                        ApplyLineFormatPPT(chLine, xmlPrimaryaxis);
                        if (xmlPrimaryaxis.HasAttribute("majorTickmark"))
                        {
                            chAxis.MajorTickMark = (Microsoft.Office.Interop.PowerPoint.XlTickMark)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("majorTickmark"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("minorTickmark"))
                        {
                            chAxis.MinorTickMark = (Microsoft.Office.Interop.PowerPoint.XlTickMark)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("minorTickmark"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("tickLabelPosition") && chAxis.ReversePlotOrder == false)
                        {
                            chAxis.TickLabelPosition = (Microsoft.Office.Interop.PowerPoint.XlTickLabelPosition)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("tickLabelPosition"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("tickLabelPositionReverse") && chAxis.ReversePlotOrder == true)
                        {
                            chAxis.TickLabelPosition = (Microsoft.Office.Interop.PowerPoint.XlTickLabelPosition)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("tickLabelPositionReverse"));
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chAxis);
                    }
                }
                // categoryaxis
                xmlNodePrimaryaxis = xmlItem.SelectSingleNode("./categoryaxis");
                xmlPrimaryaxis = xmlNodePrimaryaxis as XmlElement;
                if (xmlPrimaryaxis != null)
                {
                    if (xmlPrimaryaxis.GetAttribute("delete") == "1")
                    {
                        if (HasCategoryAxisPPT(chart))
                        {
                            SetCategoryAxisPPT(chart, false);
                        }
                    }
                    if (xmlPrimaryaxis.GetAttribute("create") == "1")
                    {
                        if (HasCategoryAxisPPT(chart) == false)
                        {
                            SetCategoryAxisPPT(chart, true);
                        }
                    }
                    if (HasCategoryAxisPPT(chart))
                    {
                        // The category axis is fetched as xlCategory in the primary group. A
                        // category axis in the secondary group is never touched here.
                        Microsoft.Office.Interop.PowerPoint.Axis chAxis = chart.Axes(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlCategory, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
                        Microsoft.Office.Interop.PowerPoint.ChartFormat chFormat = chAxis.Format;
                        Microsoft.Office.Interop.PowerPoint.LineFormat chLine = chFormat.Line;
                        ApplyLineFormatPPT(chLine, xmlPrimaryaxis);
                        if (xmlPrimaryaxis.HasAttribute("majorTickmark"))
                        {
                            chAxis.MajorTickMark = (Microsoft.Office.Interop.PowerPoint.XlTickMark)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("majorTickmark"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("minorTickmark"))
                        {
                            chAxis.MinorTickMark = (Microsoft.Office.Interop.PowerPoint.XlTickMark)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("minorTickmark"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("tickLabelPosition") && chAxis.ReversePlotOrder == false)
                        {
                            chAxis.TickLabelPosition = (Microsoft.Office.Interop.PowerPoint.XlTickLabelPosition)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("tickLabelPosition"));
                        }
                        if (xmlPrimaryaxis.HasAttribute("tickLabelPositionReverse") && chAxis.ReversePlotOrder == true)
                        {
                            chAxis.TickLabelPosition = (Microsoft.Office.Interop.PowerPoint.XlTickLabelPosition)FileHelpers.ParseInt(xmlPrimaryaxis.GetAttribute("tickLabelPositionReverse"));
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chAxis);
                    }
                }
                // chartarea
                XmlNode xmlNodeChartarea = xmlItem.SelectSingleNode("./chartarea");
                XmlElement xmlChartArea = xmlNodeChartarea as XmlElement;
                if (xmlChartArea != null)
                {
                    // The chart area is styled whenever a chartarea element exists. Only the root
                    // preset of a "uses" chain clears its formats first.
                    Microsoft.Office.Interop.PowerPoint.ChartArea chartArea = chart.ChartArea;
                    Microsoft.Office.Interop.PowerPoint.ChartFormat caFormat = chartArea.Format;
                    Microsoft.Office.Interop.PowerPoint.LineFormat caLine = caFormat.Line;
                    Microsoft.Office.Interop.PowerPoint.FillFormat caFill = caFormat.Fill;
                    // Clearing only when "uses" is empty keeps the base preset's chart-area
                    // styling from being wiped by a preset derived from it. In the chain "b" uses
                    // "a", "a" clears and styles, then "b" adds to that.
                    if (string.IsNullOrWhiteSpace(uses))
                    {
                        chartArea.ClearFormats();
                    }
                    ApplyLineFormatPPT(caLine, xmlChartArea);
                    ApplyFillFormatPPT(caFill, xmlChartArea);
                    // fonts
                    Microsoft.Office.Interop.PowerPoint.ChartFont caFont = chartArea.Font;
                    ApplyFontPPT(caFont, xmlChartArea);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(caFont);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(caFill);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(caLine);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(caFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(chartArea);
                }
                // plotarea
                XmlNode xmlNodePltarea = xmlItem.SelectSingleNode("./plotarea");
                XmlElement xmlPltArea = xmlNodePltarea as XmlElement;
                if (xmlPltArea != null)
                {
                    // The chart area is fetched here as well, because the fullWidth and fullHeight
                    // options size the plot area against it.
                    Microsoft.Office.Interop.PowerPoint.PlotArea chPltArea = chart.PlotArea;
                    Microsoft.Office.Interop.PowerPoint.ChartFormat chFormat = chPltArea.Format;
                    Microsoft.Office.Interop.PowerPoint.LineFormat chLine = chFormat.Line;
                    Microsoft.Office.Interop.PowerPoint.FillFormat chFill = chFormat.Fill;
                    Microsoft.Office.Interop.PowerPoint.ChartArea chtArea = chart.ChartArea;
                    // The same rule as the chart area applies: only a root preset clears the plot
                    // area's formats.
                    if (string.IsNullOrWhiteSpace(uses))
                    {
                        chPltArea.ClearFormats();
                    }
                    ApplyLineFormatPPT(chLine, xmlPltArea);
                    ApplyFillFormatPPT(chFill, xmlPltArea);
                    // Width and height are assigned before left and top.
                    if (xmlPltArea.HasAttribute("width"))
                    {
                        chPltArea.Width = FileHelpers.ParseFloat(xmlPltArea.GetAttribute("width"));
                    }
                    if (xmlPltArea.HasAttribute("height"))
                    {
                        chPltArea.Height = FileHelpers.ParseFloat(xmlPltArea.GetAttribute("height"));
                    }
                    // left and top get the same 4-point shift used for the chart title.
                    if (xmlPltArea.HasAttribute("left"))
                    {
                        chPltArea.Left = FileHelpers.ParseFloat(xmlPltArea.GetAttribute("left")) - 4;
                    }
                    if (xmlPltArea.HasAttribute("top"))
                    {
                        chPltArea.Top = FileHelpers.ParseFloat(xmlPltArea.GetAttribute("top")) - 4;
                    }
                    // fullWidth runs after the explicit left and width, so it overrides them. It
                    // sets Left to -4 and Width to the chart-area width.
                    if (xmlPltArea.GetAttribute("fullWidth") == "1")
                    {
                        chPltArea.Left = -4;
                        chPltArea.Width = chtArea.Width;
                        // If the plot area's Width reads back smaller than the chart-area width,
                        // the plot is centred instead. For example, with a chart-area width of 500
                        // and a plot width of 480, Left becomes 250 - 240 = 10.
                        if (chPltArea.Width < chtArea.Width)
                        {
                            chPltArea.Left = ((chtArea.Width / 2) - (chPltArea.Width / 2));
                        }
                    }
                    // The height is worked out from the plot area's current Top, after any top
                    // attribute. For example, with a chart-area height of 300 and a Top of 30, the
                    // Height becomes 270.
                    if (xmlPltArea.GetAttribute("fullHeight") == "1")
                    {
                        chPltArea.Height = chtArea.Height - chPltArea.Top;
                    }
                    // All five objects fetched for the plot area are released, including the chart
                    // area used for sizing.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(chtArea);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(chFill);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(chLine);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(chFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(chPltArea);
                }
                // series
                XmlNode xmlNodeSeries = xmlItem.SelectSingleNode("./series");
                XmlElement xmlSeries = xmlNodeSeries as XmlElement;
                if (xmlSeries != null)
                {
                    // The charttype attribute changes the whole chart before any series is read.
                    // The Type and ChartType values checked in the loop below therefore reflect
                    // the new chart type.
                    if (xmlSeries.HasAttribute("charttype"))
                    {
                        chart.ChartType = (Microsoft.Office.Core.XlChartType)FileHelpers.ParseInt(xmlSeries.GetAttribute("charttype"));
                    }
                    // The series collection is 1-based, so the loop runs from 1 to Count
                    // inclusive. An empty collection runs no iterations.
                    Microsoft.Office.Interop.PowerPoint.SeriesCollection chSeriesCollection = chart.SeriesCollection(Type.Missing);
                    for (int i = 1; i <= chSeriesCollection.Count; i++)
                    {
                        // Each series holds its own Format, Line and Fill, released at the end of
                        // its iteration whether or not a matching preset element was found.
                        Microsoft.Office.Interop.PowerPoint.Series chSeries = chSeriesCollection.Item(i);
                        Microsoft.Office.Interop.PowerPoint.ChartFormat serFormat = chSeries.Format;
                        Microsoft.Office.Interop.PowerPoint.LineFormat serLine = serFormat.Line;
                        Microsoft.Office.Interop.PowerPoint.FillFormat serFill = serFormat.Fill;
                        // This stays null unless data-label work fetches the labels object. The
                        // release after the options block checks for null, so only a live
                        // reference is released.
                        Microsoft.Office.Interop.PowerPoint.DataLabels serLabels = null;
                        // A root preset clears each series' formatting. A derived preset keeps
                        // what its base applied.
                        if (string.IsNullOrWhiteSpace(uses))
                        {
                            chSeries.ClearFormats();
                        }
                        // simple or typed
                        XmlElement sourceSerie = null;
                        // The series' numeric Type picks the group of XML elements. Each 3D
                        // constant shares a case with one plain number and is first reset to that
                        // number. For example, a series of Type xl3DColumn is set to Type 3 and
                        // then handled like any Type 3 series.
                        switch (chSeries.Type)
                        {
                            case 3:
                            case xl3DColumn:
                                if (chSeries.Type == xl3DColumn)
                                {
                                    chSeries.Type = 3;
                                }
                                // Within the group, ChartType chooses the child element. A
                                // ChartType not listed leaves sourceSerie null, so that series
                                // gets no preset styling.
                                switch (chSeries.ChartType)
                                {
                                    case Microsoft.Office.Core.XlChartType.xlColumnClustered:
                                        sourceSerie = xmlSeries.SelectSingleNode("./columnClustered") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlColumnStacked:
                                        sourceSerie = xmlSeries.SelectSingleNode("./columnStacked") as XmlElement;
                                        break;
                                    // A 100% stacked column uses columnStacked100 if present.
                                    // Otherwise it falls back to columnStacked.
                                    case Microsoft.Office.Core.XlChartType.xlColumnStacked100:
                                        sourceSerie = xmlSeries.SelectSingleNode("./columnStacked100") as XmlElement;
                                        if (sourceSerie == null)
                                        {
                                            sourceSerie = xmlSeries.SelectSingleNode("./columnStacked") as XmlElement;
                                        }
                                        break;
                                }
                                break;
                            case 2:
                            case xl3DBar:
                                if (chSeries.Type == xl3DBar)
                                {
                                    chSeries.Type = 2;
                                }
                                // Bar charts follow the same pattern as columns, including the
                                // fallback from barStacked100 to barStacked.
                                switch (chSeries.ChartType)
                                {
                                    case Microsoft.Office.Core.XlChartType.xlBarClustered:
                                        sourceSerie = xmlSeries.SelectSingleNode("./barClustered") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlBarStacked:
                                        sourceSerie = xmlSeries.SelectSingleNode("./barStacked") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlBarStacked100:
                                        sourceSerie = xmlSeries.SelectSingleNode("./barStacked100") as XmlElement;
                                        if (sourceSerie == null)
                                        {
                                            sourceSerie = xmlSeries.SelectSingleNode("./barStacked") as XmlElement;
                                        }
                                        break;
                                }
                                break;
                            case 4:
                            case xl3DLine:
                                if (chSeries.Type == xl3DLine)
                                {
                                    chSeries.Type = 4;
                                }
                                // Line and pie series map to a single element each, whatever their
                                // ChartType.
                                sourceSerie = xmlSeries.SelectSingleNode("./line") as XmlElement;
                                break;
                            case 5:
                            case xl3DPie:
                                if (chSeries.Type == xl3DPie)
                                {
                                    chSeries.Type = 5;
                                }
                                sourceSerie = xmlSeries.SelectSingleNode("./pie") as XmlElement;
                                break;
                            case 1:
                            case xl3DArea:
                                if (chSeries.Type == xl3DArea)
                                {
                                    chSeries.Type = 1;
                                }
                                // The area group has no fallback: an areaStacked100 chart without
                                // an areaStacked100 element is not styled.
                                switch (chSeries.ChartType)
                                {
                                    case Microsoft.Office.Core.XlChartType.xlArea:
                                        sourceSerie = xmlSeries.SelectSingleNode("./area") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlAreaStacked:
                                        sourceSerie = xmlSeries.SelectSingleNode("./areaStacked") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlAreaStacked100:
                                        sourceSerie = xmlSeries.SelectSingleNode("./areaStacked100") as XmlElement;
                                        break;
                                }
                                break;
                            case xlXYScatter:
                                // Bubble charts share the scatter type here. The 3D-effect bubble
                                // is turned into a plain bubble, and both bubble forms use the
                                // bubble element. All other scatter forms use xyscatter.
                                if (chSeries.ChartType == Microsoft.Office.Core.XlChartType.xlBubble || chSeries.ChartType == Microsoft.Office.Core.XlChartType.xlBubble3DEffect)
                                {
                                    if (chSeries.ChartType == Microsoft.Office.Core.XlChartType.xlBubble3DEffect)
                                    {
                                        chSeries.ChartType = Microsoft.Office.Core.XlChartType.xlBubble;
                                    }
                                    sourceSerie = xmlSeries.SelectSingleNode("./bubble") as XmlElement;
                                }
                                else
                                {
                                    sourceSerie = xmlSeries.SelectSingleNode("./xyscatter") as XmlElement;
                                }
                                break;
                            // Doughnut and radar series pick their element directly. A series type
                            // matched by no case leaves sourceSerie null.
                            case xlDoughnut:
                                sourceSerie = xmlSeries.SelectSingleNode("./doughnut") as XmlElement;
                                break;
                            case xlRadar:
                                sourceSerie = xmlSeries.SelectSingleNode("./radar") as XmlElement;
                                break;
                        }

                        // All styling below comes from the one element chosen by type. Any marker,
                        // border, datalabel and options children are looked up under that element.
                        if (sourceSerie != null)
                        {
                            XmlNode xmlMarkerNode = sourceSerie.SelectSingleNode("./marker");
                            XmlElement xmlMarker = xmlMarkerNode as XmlElement;
                            // The marker and border elements are looked up once and reused for
                            // every point and then for the series.
                            XmlElement xmlBorder = sourceSerie.SelectSingleNode("./border") as XmlElement;
                            Microsoft.Office.Interop.PowerPoint.Points chPoints = chSeries.Points(Type.Missing);
                            // Every point is styled first with the same line, marker, border and
                            // fill settings as the series, and the series itself is styled
                            // afterwards. Points are indexed from 1.
                            for (int j = 1; j <= chPoints.Count; j++)
                            {
                                Microsoft.Office.Interop.PowerPoint.Point chPoint = chPoints.Item(j);
                                Microsoft.Office.Interop.PowerPoint.ChartFormat chFormat = chPoint.Format;
                                Microsoft.Office.Interop.PowerPoint.LineFormat chLine = chFormat.Line;
                                Microsoft.Office.Interop.PowerPoint.FillFormat chFill = chFormat.Fill;
                                ApplyLineFormatPPT(chLine, sourceSerie);
                                if (xmlMarker != null)
                                {
                                    if (xmlMarker.HasAttribute("foregroundColor"))
                                    {
                                        // The marker and border colour values are the strings
                                        // returned by Web2rgb for the XML attribute text.
                                        chPoint.MarkerForegroundColor = Web2rgb(xmlMarker.GetAttribute("foregroundColor"));
                                    }
                                    if (xmlMarker.HasAttribute("backgroundColor"))
                                    {
                                        chPoint.MarkerBackgroundColor = Web2rgb(xmlMarker.GetAttribute("backgroundColor"));
                                    }
                                    if (xmlMarker.HasAttribute("style"))
                                    {
                                        chPoint.MarkerStyle = (Microsoft.Office.Interop.PowerPoint.XlMarkerStyle)FileHelpers.ParseInt(xmlMarker.GetAttribute("style"));
                                    }
                                    if (xmlMarker.HasAttribute("size"))
                                    {
                                        chPoint.MarkerSize = FileHelpers.ParseInt(xmlMarker.GetAttribute("size"));
                                    }
                                }
                                // The border is set through the legacy ChartBorder object with
                                // integer line style and weight, in addition to the LineFormat
                                // already applied.
                                if (xmlBorder != null)
                                {
                                    Microsoft.Office.Interop.PowerPoint.ChartBorder chBorder = chPoint.Border;
                                    if (xmlBorder.HasAttribute("lineStyle"))
                                    {
                                        chBorder.LineStyle = FileHelpers.ParseInt(xmlBorder.GetAttribute("lineStyle"));
                                    }
                                    if (xmlBorder.HasAttribute("weight"))
                                    {
                                        chBorder.Weight = FileHelpers.ParseInt(xmlBorder.GetAttribute("weight"));
                                    }
                                    if (xmlBorder.HasAttribute("color"))
                                    {
                                        chBorder.Color = Web2rgb(xmlBorder.GetAttribute("color"));
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(chBorder);
                                }
                                // Fill is applied after the border, and each point's four COM
                                // wrappers are released before the next point is fetched.
                                ApplyFillFormatPPT(chFill, sourceSerie);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(chFill);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(chLine);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(chFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(chPoint);
                            }
                            // With every point done, the same settings are applied at the series
                            // level in the same order: line, marker, border, fill.
                            ApplyLineFormatPPT(serLine, sourceSerie);
                            if (xmlMarker != null)
                            {
                                if (xmlMarker.HasAttribute("foregroundColor"))
                                {
                                    chSeries.MarkerForegroundColor = Web2rgb(xmlMarker.GetAttribute("foregroundColor"));
                                }
                                if (xmlMarker.HasAttribute("backgroundColor"))
                                {
                                    chSeries.MarkerBackgroundColor = Web2rgb(xmlMarker.GetAttribute("backgroundColor"));
                                }
                                if (xmlMarker.HasAttribute("style"))
                                {
                                    chSeries.MarkerStyle = (Microsoft.Office.Interop.PowerPoint.XlMarkerStyle)FileHelpers.ParseInt(xmlMarker.GetAttribute("style"));
                                }
                                if (xmlMarker.HasAttribute("size"))
                                {
                                    chSeries.MarkerSize = FileHelpers.ParseInt(xmlMarker.GetAttribute("size"));
                                }
                            }
                            if (xmlBorder != null)
                            {
                                Microsoft.Office.Interop.PowerPoint.ChartBorder chBorder = chSeries.Border;
                                if (xmlBorder.HasAttribute("lineStyle"))
                                {
                                    chBorder.LineStyle = FileHelpers.ParseInt(xmlBorder.GetAttribute("lineStyle"));
                                }
                                if (xmlBorder.HasAttribute("weight"))
                                {
                                    chBorder.Weight = FileHelpers.ParseInt(xmlBorder.GetAttribute("weight"));
                                }
                                if (xmlBorder.HasAttribute("color"))
                                {
                                    chBorder.Color = Web2rgb(xmlBorder.GetAttribute("color"));
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(chBorder);
                            }
                            ApplyFillFormatPPT(serFill, sourceSerie);
                            // datalabel
                            XmlNode xmlNodeDatalabel = sourceSerie.SelectSingleNode("./datalabel");
                            XmlElement xmlDatalabel = xmlNodeDatalabel as XmlElement;
                            // Existing labels are fetched only to delete them. The reference is
                            // then released and cleared, so the create and style steps below start
                            // from a null reference.
                            if (xmlDatalabel != null && xmlDatalabel.GetAttribute("delete") == "1" && chSeries.HasDataLabels == true)
                            {
                                serLabels = chSeries.DataLabels(Type.Missing);
                                serLabels.Delete();
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(serLabels);
                                serLabels = null;
                            }
                            // The left side reads as HasDataLabels being false. New labels show
                            // values, and every other optional argument is passed as Type.Missing.
                            // The labels object is kept for the styling step.
                            if (xmlDatalabel != null && xmlDatalabel.GetAttribute("create") == "1" && !chSeries.HasDataLabels == true)
                            {
                                chSeries.ApplyDataLabels(Microsoft.Office.Interop.PowerPoint.XlDataLabelsType.xlDataLabelsShowValue, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                                serLabels = chSeries.DataLabels(Type.Missing);
                            }
                            // Styling runs whenever labels exist after delete and create, whether
                            // they were just made or were already there. The labels object is
                            // fetched here only if the create step did not already fetch it.
                            if (xmlDatalabel != null && chSeries.HasDataLabels == true)
                            {
                                if (serLabels == null)
                                {
                                    serLabels = chSeries.DataLabels(Type.Missing);
                                }
                                // position is cast straight from an integer to
                                // XlDataLabelPosition, and Position is set before the format and
                                // font are applied.
                                if (xmlDatalabel.HasAttribute("position"))
                                {
                                    serLabels.Position = (Microsoft.Office.Interop.PowerPoint.XlDataLabelPosition)FileHelpers.ParseInt(xmlDatalabel.GetAttribute("position"));
                                }
                                Microsoft.Office.Interop.PowerPoint.ChartFormat dlFormat = serLabels.Format;
                                Microsoft.Office.Interop.PowerPoint.LineFormat dlLine = dlFormat.Line;
                                Microsoft.Office.Interop.PowerPoint.FillFormat dlFill = dlFormat.Fill;
                                ApplyLineFormatPPT(dlLine, xmlDatalabel);
                                ApplyFillFormatPPT(dlFill, xmlDatalabel);
                                Microsoft.Office.Interop.PowerPoint.ChartFont dlFont = serLabels.Font;
                                ApplyFontPPT(dlFont, xmlDatalabel);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dlFont);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dlFill);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dlLine);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dlFormat);
                            }
                            // options
                            XmlNode xmlNodeOptions = sourceSerie.SelectSingleNode("./options");
                            XmlElement xmlOptions = xmlNodeOptions as XmlElement;
                            if (xmlOptions != null)
                            {
                                // Overlap, gap width, first slice angle and hole size are set on
                                // the series' parent through dynamic, so several series sharing a
                                // parent each write the same properties, and the last series
                                // processed wins.
                                dynamic dynSeries = chSeries.Parent;
                                if (xmlOptions.HasAttribute("overlap"))
                                {
                                    dynSeries.Overlap = FileHelpers.ParseInt(xmlOptions.GetAttribute("overlap"));
                                }
                                if (xmlOptions.HasAttribute("gapWidth"))
                                {
                                    dynSeries.GapWidth = FileHelpers.ParseInt(xmlOptions.GetAttribute("gapWidth"));
                                }
                                // Explosion alone is wrapped so that a series which rejects it
                                // does not stop the remaining options. A failure in any other
                                // option here propagates out of the method, and the finally block
                                // still releases the chart.
                                try
                                {
                                    if (xmlOptions.HasAttribute("explosion"))
                                    {
                                        chSeries.Explosion = FileHelpers.ParseInt(xmlOptions.GetAttribute("explosion"));
                                    }
                                }
                                catch
                                {
                                }
                                if (xmlOptions.HasAttribute("firstSliceAngle"))
                                {
                                    dynSeries.FirstSliceAngle = FileHelpers.ParseInt(xmlOptions.GetAttribute("firstSliceAngle"));
                                }
                                if (xmlOptions.HasAttribute("doughnutHoleSize"))
                                {
                                    dynSeries.DoughnutHoleSize = FileHelpers.ParseInt(xmlOptions.GetAttribute("doughnutHoleSize"));
                                }
                                if (xmlOptions.HasAttribute("doughnutHoleSize"))
                                {
                                    dynSeries.DoughnutHoleSize = FileHelpers.ParseInt(xmlOptions.GetAttribute("doughnutHoleSize"));
                                }
                                // The parent object obtained through dynamic is released once all
                                // options are set.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynSeries);
                            }
                        }
                        // serLabels is non-null only when labels were created or styled in this
                        // iteration. Deleted labels were already released and set to null.
                        if (serLabels != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(serLabels);
                        }
                        // The series wrappers are released in the reverse order of fetching,
                        // before the next series is fetched.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(serFill);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(serLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(serFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(chSeries);
                    }
                }
                // The colour scheme is applied only when this preset's element has the attribute,
                // and the value used may be the one stored on the chart. If the attribute is
                // absent, nothing is applied, even when the chart carries a colorscheme tag.
                if (xmlItem.HasAttribute("colorscheme"))
                {
                    ApplyColorSchemePPT(colorscheme);
                }
            }
            finally
            {
                // This runs on every exit from the try, including the early returns and
                // exceptions, so each call releases the chart reference it fetched.
                if (chart != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(chart); }
            }
        }
    }
}
