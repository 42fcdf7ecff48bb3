/*
 * Applies a named chart preset from the XML configuration to the active Excel chart, one chart
 * element at a time. A preset may name a base preset in its uses attribute. The base is applied
 * first by a recursive call, and the current preset then layers on top of it. A preset with a base
 * skips the ClearFormats calls that a root preset makes. Each section (shape, legend, title, three
 * axes, chart area, plot area, series, colour scheme) runs only when the preset has the matching
 * child element, and absent attributes leave Excel's current value untouched. COM objects are
 * released after use, and the chart itself is released in a finally block.
 */
namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        /// <summary>
        /// Takes the id of a preset element. A blank id or a missing configuration makes the call a
        /// no-op, and so does an id with no matching preset element or the lack of an active chart.
        /// </summary>
        public void ApplyPresetXL(string preset)
        {
            // Anwendung eines Presets (Vorgabe) einer Excel-Chart
            if (string.IsNullOrWhiteSpace(preset)) return;
            if (this.XmlConfig == null) return;

            // Declared outside the try so the finally block can release the chart on every exit
            // path, including the early returns inside the try.
            Microsoft.Office.Interop.Excel.Chart objChart = null;
            try
            {
                // Fetched fresh on each call, so a recursive call for a base preset works on its
                // own chart reference and releases that reference itself.
                objChart = this.GetActiveChart();
                if (objChart == null) return;

                // Looks up the preset element by id under any presets group. SelectSingleNode
                // returns the first match, so if two presets share an id only the first in
                // document order is used.
                System.Xml.XmlElement xmlPreset = this.XmlConfig.SelectSingleNode("/rendavo/presets/group/preset[@id='" + preset + "']") as System.Xml.XmlElement;
                if (xmlPreset == null) return;

                // The base preset's id is kept in a local because the chart area, plot area and
                // series sections test it later to decide whether to clear existing formatting.
                string uses = xmlPreset.GetAttribute("uses");
                if (!string.IsNullOrWhiteSpace(uses))
                {
                    // Applying the base first means every attribute the current preset sets
                    // afterwards overrides the base's value, while attributes it omits keep what
                    // the base set. For example, preset B with uses="A" gets A's legend settings
                    // first, then B's legend attributes on top.
                    this.ApplyPresetXL(uses);
                }

                // Written after the recursive call so the tag ends up holding this preset's id
                // rather than the base id stored by the inner call.
                this.SetChartTag(objChart, "preset", preset);

                // A colour scheme already stored on the chart takes precedence. The preset's own
                // colorscheme attribute is only the fallback when the tag is empty or whitespace.
                string colorScheme = this.GetChartTag(objChart, "colorscheme");
                if (string.IsNullOrWhiteSpace(colorScheme))
                {
                    colorScheme = xmlPreset.GetAttribute("colorscheme");
                }

                // The shape element sizes the container that holds the chart, not the chart
                // itself.
                System.Xml.XmlElement xmlShape = xmlPreset.SelectSingleNode("./shape") as System.Xml.XmlElement;
                if (xmlShape != null)
                {
                    // Read late-bound because Parent is typed as object; the type test below
                    // decides whether sizing applies.
                    dynamic objChartParent = objChart.Parent;

                    // Only an embedded chart, whose parent is a ChartObject, is resized. For any
                    // other parent the width and height attributes are ignored.
                    if (objChartParent is Microsoft.Office.Interop.Excel.ChartObject)
                    {
                        if (xmlShape.HasAttribute("width")) objChartParent.Width = telteZo.Helpers.FileHelpers.ParseFloat(xmlShape.GetAttribute("width"));
                        if (xmlShape.HasAttribute("height")) objChartParent.Height = telteZo.Helpers.FileHelpers.ParseFloat(xmlShape.GetAttribute("height"));
                    }

                    // Released whether or not the parent was a ChartObject, since the reference
                    // was obtained either way.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objChartParent);
                }

                // The legend, title and axis sections share one pattern: optional delete and
                // create flags, then formatting only if the element exists afterwards.
                System.Xml.XmlElement xmlLegend = xmlPreset.SelectSingleNode("./legend") as System.Xml.XmlElement;
                if (xmlLegend != null)
                {
                    // Delete is evaluated before create, so a section with both set to 1 removes
                    // the legend and then adds it again. For example, HasLegend goes from true to
                    // false and back to true.
                    if (xmlLegend.GetAttribute("delete") == "1" && objChart.HasLegend == true) objChart.HasLegend = false;
                    if (xmlLegend.GetAttribute("create") == "1" && objChart.HasLegend == false) objChart.HasLegend = true;

                    // Re-tested after delete and create, so a delete without create leaves nothing
                    // to format.
                    if (objChart.HasLegend == true)
                    {
                        Microsoft.Office.Interop.Excel.Legend objLegend = null;
                        Microsoft.Office.Interop.Excel.ChartFormat objFormat = null;
                        Microsoft.Office.Interop.Excel.LineFormat objLine = null;
                        Microsoft.Office.Interop.Excel.FillFormat objFill = null;

                        // The chain from legend to format to line and fill is fetched step by step
                        // so each intermediate COM object has a variable and can be released
                        // below.
                        objLegend = objChart.Legend;
                        objFormat = objLegend.Format;
                        objLine = objFormat.Line;
                        objFill = objFormat.Fill;

                        // Line, fill and font settings all come from attributes of the same legend
                        // element. How each attribute is read is up to ApplyLineFormatXL,
                        // ApplyFillFormatXL and ApplyFontXL.
                        this.ApplyLineFormatXL(objLine, xmlLegend);
                        this.ApplyFillFormatXL(objFill, xmlLegend);

                        Microsoft.Office.Interop.Excel.TextFrame2 objTextFrame = objFormat.TextFrame2;
                        Microsoft.Office.Core.TextRange2 objRange = objTextFrame.TextRange;
                        Microsoft.Office.Core.Font2 objFont = objRange.Font;

                        this.ApplyFontXL(objFont, xmlLegend);

                        // Released in reverse order of acquisition, from the font back to the
                        // legend, so each child reference is dropped before its parent.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFont);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objRange);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objTextFrame);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFill);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objLegend);
                    }
                }

                System.Xml.XmlElement xmlTitle = xmlPreset.SelectSingleNode("./charttitle") as System.Xml.XmlElement;
                if (xmlTitle != null)
                {
                    // Same delete-then-create order as for the legend.
                    if (xmlTitle.GetAttribute("delete") == "1" && objChart.HasTitle == true) objChart.HasTitle = false;
                    if (xmlTitle.GetAttribute("create") == "1" && objChart.HasTitle == false) objChart.HasTitle = true;
                    if (objChart.HasTitle == true)
                    {
                        Microsoft.Office.Interop.Excel.ChartTitle objTitle = null;
                        Microsoft.Office.Interop.Excel.ChartFormat objFormat = null;
                        Microsoft.Office.Interop.Excel.LineFormat objLine = null;
                        Microsoft.Office.Interop.Excel.FillFormat objFill = null;

                        objTitle = objChart.ChartTitle;
                        objFormat = objTitle.Format;
                        objLine = objFormat.Line;
                        objFill = objFormat.Fill;

                        this.ApplyLineFormatXL(objLine, xmlTitle);
                        this.ApplyFillFormatXL(objFill, xmlTitle);

                        // The title's font is reached through TextFrame2, the same route the
                        // legend uses.
                        Microsoft.Office.Interop.Excel.TextFrame2 objTextFrame = objFormat.TextFrame2;
                        Microsoft.Office.Core.TextRange2 objRange = objTextFrame.TextRange;
                        Microsoft.Office.Core.Font2 objFont = objRange.Font;

                        this.ApplyFontXL(objFont, xmlTitle);

                        // Only the text objects are released here. The title, its format, line and
                        // fill are still held, and the title is needed for alignment and position
                        // below.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFont);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objRange);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objTextFrame);

                        // Alignment values are parsed as integers and passed through unchanged, so
                        // the configuration must hold Excel's numeric alignment constants.
                        if (xmlTitle.HasAttribute("horizontalAlignment")) objTitle.HorizontalAlignment = telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("horizontalAlignment"));
                        if (xmlTitle.HasAttribute("verticalAlignment")) objTitle.VerticalAlignment = telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("verticalAlignment"));

                        // The configured position is shifted by 4 points before assignment. For
                        // example, left="20" places the title at 16, and left="0" places it at -4,
                        // the same value that position 0 uses below.
                        if (xmlTitle.HasAttribute("left")) objTitle.Left = telteZo.Helpers.FileHelpers.ParseFloat(xmlTitle.GetAttribute("left")) - 4;
                        if (xmlTitle.HasAttribute("top")) objTitle.Top = telteZo.Helpers.FileHelpers.ParseFloat(xmlTitle.GetAttribute("top")) - 4;

                        // Applied after left and top, so the values 0, 1 and 2 override any
                        // configured left. Any other value leaves left as set above.
                        if (xmlTitle.HasAttribute("position"))
                        {
                            Microsoft.Office.Interop.Excel.ChartArea objChartArea = objChart.ChartArea;

                            switch (xmlTitle.GetAttribute("position"))
                            {
                                case "0":
                                    // Position 0 puts the title at the left edge, using the same
                                    // -4 shift as a configured left of 0.
                                    objTitle.Left = -4; break;

                                case "1":
                                    // Position 1 first assigns the chart area's width as Left and
                                    // then reads Left back, so the halving below works from the
                                    // value Excel actually stored rather than from the width.
                                    objTitle.Left = objChartArea.Width;
                                    // Halves the stored left after the 4-point shift. For example,
                                    // a stored left of 300 gives (300 - 4) / 2 = 148.
                                    objTitle.Left = (objTitle.Left - 4) / 2;
                                    break;

                                case "2":
                                    // Position 2 assigns the chart area's width as Left and keeps
                                    // whatever value Excel stores for it.
                                    objTitle.Left = objChartArea.Width;
                                    break;
                            }

                            // The chart area is only fetched when a position attribute exists, so
                            // it is released inside the same branch.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objChartArea);
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFill);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objTitle);
                    }
                }

                // From here on, xmlTitle is reused for each axis element and no longer refers to
                // the chart title.
                xmlTitle = xmlPreset.SelectSingleNode("./primaryaxis") as System.Xml.XmlElement;
                if (xmlTitle != null)
                {
                    // Existence of the primary value axis is queried and changed through helper
                    // methods. It is re-queried after each change, so the create test sees the
                    // result of the delete.
                    if (xmlTitle.GetAttribute("delete") == "1" && this.HasPrimaryValueAxisXL(objChart) == true) this.SetPrimaryValueAxisXL(objChart, false);
                    if (xmlTitle.GetAttribute("create") == "1" && this.HasPrimaryValueAxisXL(objChart) == false) this.SetPrimaryValueAxisXL(objChart, true);

                    if (this.HasPrimaryValueAxisXL(objChart) == true)
                    {
                        // The Axes call is made only after the existence check confirms the
                        // primary value axis is present.
                        Microsoft.Office.Interop.Excel.Axis objAxis = objChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary);
                        Microsoft.Office.Interop.Excel.ChartFormat objFormat = objAxis.Format;
                        Microsoft.Office.Interop.Excel.LineFormat objLine = objFormat.Line;

                        this.ApplyLineFormatXL(objLine, xmlTitle);

                        // Gridline switches are parsed with ParseBool. The tick settings that
                        // follow are integers cast to Excel enumerations.
                        if (xmlTitle.HasAttribute("hasMajorGridlines")) objAxis.HasMajorGridlines = telteZo.Helpers.FileHelpers.ParseBool(xmlTitle.GetAttribute("hasMajorGridlines"));
                        if (xmlTitle.HasAttribute("hasMinorGridlines")) objAxis.HasMinorGridlines = telteZo.Helpers.FileHelpers.ParseBool(xmlTitle.GetAttribute("hasMinorGridlines"));
                        if (xmlTitle.HasAttribute("majorTickmark")) objAxis.MajorTickMark = (Microsoft.Office.Interop.Excel.XlTickMark)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("majorTickmark"));
                        if (xmlTitle.HasAttribute("minorTickmark")) objAxis.MinorTickMark = (Microsoft.Office.Interop.Excel.XlTickMark)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("minorTickmark"));
                        // Exactly one of tickLabelPosition and tickLabelPositionReverse can take
                        // effect, chosen by the axis's ReversePlotOrder. A normal axis reads the
                        // first, a reversed axis the second, so a reversed axis with only
                        // tickLabelPosition set keeps its label position.
                        if (xmlTitle.HasAttribute("tickLabelPosition") && objAxis.ReversePlotOrder == false) objAxis.TickLabelPosition = (Microsoft.Office.Interop.Excel.XlTickLabelPosition)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("tickLabelPosition"));
                        if (xmlTitle.HasAttribute("tickLabelPositionReverse") && objAxis.ReversePlotOrder == true) objAxis.TickLabelPosition = (Microsoft.Office.Interop.Excel.XlTickLabelPosition)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("tickLabelPositionReverse"));

                        // Tested after the attributes above, so gridlines switched on by this
                        // preset are formatted in the same call and gridlines switched off are
                        // skipped.
                        if (objAxis.HasMajorGridlines == true)
                        {
                            // The majorgridlines child sits inside the axis element and carries
                            // only line settings.
                            System.Xml.XmlElement xmlGridLines = xmlTitle.SelectSingleNode("./majorgridlines") as System.Xml.XmlElement;
                            if (xmlGridLines != null)
                            {
                                Microsoft.Office.Interop.Excel.Gridlines objGridLine = objAxis.MajorGridlines;
                                Microsoft.Office.Interop.Excel.ChartFormat objGridFormat = objGridLine.Format;
                                Microsoft.Office.Interop.Excel.LineFormat objGridLineFormat = objGridFormat.Line;

                                this.ApplyLineFormatXL(objGridLineFormat, xmlGridLines);

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objGridLineFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objGridFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objGridLine);
                            }
                        }

                        // Minor gridlines follow the same pattern as major ones, using the
                        // minorgridlines child.
                        if (objAxis.HasMinorGridlines == true)
                        {
                            System.Xml.XmlElement xmlGridLines = xmlTitle.SelectSingleNode("./minorgridlines") as System.Xml.XmlElement;
                            if (xmlGridLines != null)
                            {
                                Microsoft.Office.Interop.Excel.Gridlines objGridLine = objAxis.MinorGridlines;
                                Microsoft.Office.Interop.Excel.ChartFormat objGridFormat = objGridLine.Format;
                                Microsoft.Office.Interop.Excel.LineFormat objGridLineFormat = objGridFormat.Line;

                                this.ApplyLineFormatXL(objGridLineFormat, xmlGridLines);

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objGridLineFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objGridFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objGridLine);
                            }
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objAxis);
                    }
                }

                // The secondary value axis takes line and tick settings but, unlike the primary
                // axis, no gridline attributes.
                xmlTitle = xmlPreset.SelectSingleNode("./secondaryaxis") as System.Xml.XmlElement;
                if (xmlTitle != null)
                {
                    if (xmlTitle.GetAttribute("delete") == "1" && this.HasSecondaryValueAxisXL(objChart) == true) this.SetSecondaryValueAxisXL(objChart, false);
                    if (xmlTitle.GetAttribute("create") == "1" && this.HasSecondaryValueAxisXL(objChart) == false) this.SetSecondaryValueAxisXL(objChart, true);

                    if (this.HasSecondaryValueAxisXL(objChart) == true)
                    {
                        // Read from the secondary axis group, only once the helper reports that
                        // the axis exists.
                        Microsoft.Office.Interop.Excel.Axis objAxis = objChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlSecondary);
                        Microsoft.Office.Interop.Excel.ChartFormat objFormat = objAxis.Format;
                        Microsoft.Office.Interop.Excel.LineFormat objLine = objFormat.Line;

                        this.ApplyLineFormatXL(objLine, xmlTitle);

                        if (xmlTitle.HasAttribute("majorTickmark")) objAxis.MajorTickMark = (Microsoft.Office.Interop.Excel.XlTickMark)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("majorTickmark"));
                        if (xmlTitle.HasAttribute("minorTickmark")) objAxis.MinorTickMark = (Microsoft.Office.Interop.Excel.XlTickMark)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("minorTickmark"));
                        if (xmlTitle.HasAttribute("tickLabelPosition") && objAxis.ReversePlotOrder == false) objAxis.TickLabelPosition = (Microsoft.Office.Interop.Excel.XlTickLabelPosition)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("tickLabelPosition"));
                        if (xmlTitle.HasAttribute("tickLabelPositionReverse") && objAxis.ReversePlotOrder == true) objAxis.TickLabelPosition = (Microsoft.Office.Interop.Excel.XlTickLabelPosition)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("tickLabelPositionReverse"));

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objAxis);
                    }
                }

                // The category axis is read from the primary axis group and takes the same line
                // and tick settings as the secondary value axis.
                xmlTitle = xmlPreset.SelectSingleNode("./categoryaxis") as System.Xml.XmlElement;
                if (xmlTitle != null)
                {
                    if (xmlTitle.GetAttribute("delete") == "1" && this.HasCategoryAxisXL(objChart) == true) this.SetCategoryAxisXL(objChart, false);
                    if (xmlTitle.GetAttribute("create") == "1" && this.HasCategoryAxisXL(objChart) == false) this.SetCategoryAxisXL(objChart, true);

                    if (this.HasCategoryAxisXL(objChart) == true)
                    {
                        Microsoft.Office.Interop.Excel.Axis objAxis = objChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlCategory, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary);
                        Microsoft.Office.Interop.Excel.ChartFormat objFormat = objAxis.Format;
                        Microsoft.Office.Interop.Excel.LineFormat objLine = objFormat.Line;

                        this.ApplyLineFormatXL(objLine, xmlTitle);

                        if (xmlTitle.HasAttribute("majorTickmark")) objAxis.MajorTickMark = (Microsoft.Office.Interop.Excel.XlTickMark)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("majorTickmark"));
                        if (xmlTitle.HasAttribute("minorTickmark")) objAxis.MinorTickMark = (Microsoft.Office.Interop.Excel.XlTickMark)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("minorTickmark"));
                        if (xmlTitle.HasAttribute("tickLabelPosition") && objAxis.ReversePlotOrder == false) objAxis.TickLabelPosition = (Microsoft.Office.Interop.Excel.XlTickLabelPosition)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("tickLabelPosition"));
                        if (xmlTitle.HasAttribute("tickLabelPositionReverse") && objAxis.ReversePlotOrder == true) objAxis.TickLabelPosition = (Microsoft.Office.Interop.Excel.XlTickLabelPosition)telteZo.Helpers.FileHelpers.ParseInt(xmlTitle.GetAttribute("tickLabelPositionReverse"));

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objAxis);
                    }
                }

                System.Xml.XmlElement xmlChartArea = xmlPreset.SelectSingleNode("./chartarea") as System.Xml.XmlElement;
                if (xmlChartArea != null)
                {
                    // The chart area is formatted through the same format, line and fill chain as
                    // the legend and title.
                    Microsoft.Office.Interop.Excel.ChartArea objChartArea = objChart.ChartArea;
                    Microsoft.Office.Interop.Excel.ChartFormat objFormat = objChartArea.Format;
                    Microsoft.Office.Interop.Excel.LineFormat objLine = objFormat.Line;
                    Microsoft.Office.Interop.Excel.FillFormat objFill = objFormat.Fill;

                    if (string.IsNullOrWhiteSpace(uses)) // Es wird kein Vorgänger verwendet
                    {
                        // Clearing happens before the line, fill and font attributes are applied,
                        // so a root preset starts from cleared formatting. A derived preset skips
                        // the clear so the base preset's formatting survives.
                        objChartArea.ClearFormats();
                    }

                    this.ApplyLineFormatXL(objLine, xmlChartArea);
                    this.ApplyFillFormatXL(objFill, xmlChartArea);

                    // Font attributes of the chart area element are applied through the same text
                    // frame chain as the legend and title.
                    Microsoft.Office.Interop.Excel.TextFrame2 objTextFrame = objFormat.TextFrame2;
                    Microsoft.Office.Core.TextRange2 objRange = objTextFrame.TextRange;
                    Microsoft.Office.Core.Font2 objFont = objRange.Font;

                    this.ApplyFontXL(objFont, xmlChartArea);

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objFont);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objRange);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objTextFrame);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objFill);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objLine);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objChartArea);
                }

                System.Xml.XmlElement xmlPlotArea = xmlPreset.SelectSingleNode("./plotarea") as System.Xml.XmlElement;
                if (xmlPlotArea != null)
                {
                    // Line and fill are applied first, then size and position. The fullWidth and
                    // fullHeight options run last, so they override the width, left and height
                    // attributes.
                    Microsoft.Office.Interop.Excel.PlotArea objPlotArea = objChart.PlotArea;
                    Microsoft.Office.Interop.Excel.ChartFormat objFormat = objPlotArea.Format;
                    Microsoft.Office.Interop.Excel.LineFormat objLine = objFormat.Line;
                    Microsoft.Office.Interop.Excel.FillFormat objFill = objFormat.Fill;

                    // Fetched even without a clear, because fullWidth and fullHeight measure
                    // against the chart area.
                    Microsoft.Office.Interop.Excel.ChartArea objChartArea = objChart.ChartArea;
                    if (string.IsNullOrWhiteSpace(uses)) // Es wird kein Vorgänger verwendet
                    {
                        // As with the chart area, only a root preset clears the plot area.
                        objPlotArea.ClearFormats();
                    }

                    this.ApplyLineFormatXL(objLine, xmlPlotArea);
                    this.ApplyFillFormatXL(objFill, xmlPlotArea);

                    if (xmlPlotArea.HasAttribute("width")) objPlotArea.Width = telteZo.Helpers.FileHelpers.ParseFloat(xmlPlotArea.GetAttribute("width"));
                    if (xmlPlotArea.HasAttribute("height")) objPlotArea.Height = telteZo.Helpers.FileHelpers.ParseFloat(xmlPlotArea.GetAttribute("height"));
                    // Left and top get the same 4-point shift as the title. For example, top="30"
                    // becomes 26.
                    if (xmlPlotArea.HasAttribute("left")) objPlotArea.Left = telteZo.Helpers.FileHelpers.ParseFloat(xmlPlotArea.GetAttribute("left")) - 4;
                    if (xmlPlotArea.HasAttribute("top")) objPlotArea.Top = telteZo.Helpers.FileHelpers.ParseFloat(xmlPlotArea.GetAttribute("top")) - 4;

                    if (xmlPlotArea.GetAttribute("fullWidth") == "1")
                    {
                        // Full width places the plot area at -4 and requests the whole chart area
                        // width.
                        objPlotArea.Left = -4;
                        objPlotArea.Width = objChartArea.Width;

                        // Width is read back after assignment. If Excel stored less than
                        // requested, the plot area is centred instead. For example, a chart area
                        // of 400 and a stored width of 360 gives a left of 200 - 180 = 20.
                        if (objPlotArea.Width < objChartArea.Width)
                        {
                            objPlotArea.Left = (objChartArea.Width / 2) - (objPlotArea.Width / 2); // Horizontale Zentrierung (o. Legende)
                        }
                    }

                    if (xmlPlotArea.GetAttribute("fullHeight") == "1")
                    {
                        // Uses the top left by any top attribute, so the plot area reaches the
                        // bottom edge. For example, 300 - 26 gives a height of 274.
                        objPlotArea.Height = objChartArea.Height - objPlotArea.Top;
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objChartArea);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objFill);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objLine);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objPlotArea);
                }

                // Formats every series on the chart, using the child element that matches the
                // series' type and subtype.
                System.Xml.XmlElement xmlSeries = xmlPreset.SelectSingleNode("./series") as System.Xml.XmlElement;
                if (xmlSeries != null)
                {
                    if (xmlSeries.HasAttribute("charttype"))
                    {
                        // Changes the type of the whole chart before the loop, so the per-series
                        // type checks below see the new type.
                        objChart.ChartType = (Microsoft.Office.Interop.Excel.XlChartType)telteZo.Helpers.FileHelpers.ParseInt(xmlSeries.GetAttribute("charttype"));
                    }

                    // Count is re-read on each pass, and items are addressed from 1 because Excel
                    // collections are 1-based.
                    Microsoft.Office.Interop.Excel.SeriesCollection objSeriesCollection = objChart.SeriesCollection();

                    for (int seriesCount = 1; seriesCount <= objSeriesCollection.Count; seriesCount++)
                    {
                        Microsoft.Office.Interop.Excel.Series objSeries = objSeriesCollection.Item(seriesCount);
                        Microsoft.Office.Interop.Excel.ChartFormat objFormat = objSeries.Format; ;
                        Microsoft.Office.Interop.Excel.LineFormat objLine = objFormat.Line;
                        Microsoft.Office.Interop.Excel.FillFormat objFill = objFormat.Fill;
                        Microsoft.Office.Interop.Excel.DataLabels objDataLabels = null;

                        // Only a root preset clears series formatting, and it does so before any
                        // series attributes are applied.
                        if (string.IsNullOrWhiteSpace(uses)) // Es wird kein Vorgänger verwendet
                        {
                            objSeries.ClearFormats();
                        }

                        System.Xml.XmlElement xmlChartType = null;

                        // Series.Type returns an int, so each case compares against a chart type
                        // or constant cast to int. If the type matches no case, or the subtype has
                        // no case in an inner switch, xmlChartType stays null and the series gets
                        // no formatting beyond the clear above.
                        switch (objSeries.Type)
                        {
                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xlXYScatter: // XL_CHART_SCATTER:
                                switch (objSeries.ChartType)
                                {
                                    case Microsoft.Office.Interop.Excel.XlChartType.xlBubble: // XL_CHART_SCATTER_BUBBLE:
                                    case Microsoft.Office.Interop.Excel.XlChartType.xlBubble3DEffect: // XL_CHART_SCATTER_BUBBLE3D:
                                        // A 3D bubble series is turned into a flat bubble series
                                        // before the bubble element is chosen.
                                        if (objSeries.ChartType == Microsoft.Office.Interop.Excel.XlChartType.xlBubble3DEffect) objSeries.ChartType = Microsoft.Office.Interop.Excel.XlChartType.xlBubble;
                                        xmlChartType = xmlSeries.SelectSingleNode("./bubble") as System.Xml.XmlElement;
                                        break;

                                    default:
                                        // Every scatter subtype other than the two bubble types
                                        // shares the xyscatter element.
                                        xmlChartType = xmlSeries.SelectSingleNode("./xyscatter") as System.Xml.XmlElement;
                                        break;
                                }
                                break;

                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xlDoughnut: // XL_CHART_DOUGHNUT
                                xmlChartType = xmlSeries.SelectSingleNode("./doughnut") as System.Xml.XmlElement;
                                break;

                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xlRadar: // XL_CHART_RADAR:
                                xmlChartType = xmlSeries.SelectSingleNode("./radar") as System.Xml.XmlElement;
                                break;

                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DColumn: // 3D-Säule
                            case (int)Microsoft.Office.Interop.Excel.Constants.xlColumn: // Säule
                                // 3D columns are first converted to flat columns, so they use the
                                // same column elements, and the subtype is then read from
                                // ChartType.
                                if (objSeries.Type == (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DColumn) objSeries.Type = (int)Microsoft.Office.Interop.Excel.Constants.xlColumn;
                                switch (objSeries.ChartType)
                                {
                                    case Microsoft.Office.Interop.Excel.XlChartType.xlColumnClustered:
                                        xmlChartType = xmlSeries.SelectSingleNode("./columnClustered") as System.Xml.XmlElement;
                                        break;

                                    case Microsoft.Office.Interop.Excel.XlChartType.xlColumnStacked:
                                        xmlChartType = xmlSeries.SelectSingleNode("./columnStacked") as System.Xml.XmlElement;
                                        break;

                                    case Microsoft.Office.Interop.Excel.XlChartType.xlColumnStacked100:
                                        xmlChartType = xmlSeries.SelectSingleNode("./columnStacked100") as System.Xml.XmlElement;
                                        // A 100 percent stacked column falls back to the
                                        // columnStacked element when the preset has no
                                        // columnStacked100 element.
                                        if (xmlChartType == null) xmlChartType = xmlSeries.SelectSingleNode("./columnStacked") as System.Xml.XmlElement;
                                        break;
                                }
                                break;

                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DBar: // 3D-Balken
                            case (int)Microsoft.Office.Interop.Excel.Constants.xlBar: // Balken
                                // 3D bars are flattened the same way as columns before their
                                // subtype is read.
                                if (objSeries.Type == (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DBar) objSeries.Type = (int)Microsoft.Office.Interop.Excel.Constants.xlBar;
                                switch (objSeries.ChartType)
                                {
                                    case Microsoft.Office.Interop.Excel.XlChartType.xlBarClustered:
                                        xmlChartType = xmlSeries.SelectSingleNode("./barClustered") as System.Xml.XmlElement;
                                        break;

                                    case Microsoft.Office.Interop.Excel.XlChartType.xlBarStacked:
                                        xmlChartType = xmlSeries.SelectSingleNode("./barStacked") as System.Xml.XmlElement;
                                        break;

                                    case Microsoft.Office.Interop.Excel.XlChartType.xlBarStacked100:
                                        xmlChartType = xmlSeries.SelectSingleNode("./barStacked100") as System.Xml.XmlElement;
                                        // Bars fall back the same way, from barStacked100 to
                                        // barStacked.
                                        if (xmlChartType == null) xmlChartType = xmlSeries.SelectSingleNode("./barStacked") as System.Xml.XmlElement;
                                        break;
                                }
                                break;

                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DLine:
                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xlLine: // XL_CHART_LINE:
                                // 3D lines, pies and areas are flattened the same way before their
                                // element is chosen.
                                if (objSeries.Type == (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DLine) objSeries.Type = (int)Microsoft.Office.Interop.Excel.XlChartType.xlLine;
                                xmlChartType = xmlSeries.SelectSingleNode("./line") as System.Xml.XmlElement;
                                break;

                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DPie:
                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xlPie: // XL_CHART_PIE:
                                if (objSeries.Type == (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DPie) objSeries.Type = (int)Microsoft.Office.Interop.Excel.XlChartType.xlPie;
                                xmlChartType = xmlSeries.SelectSingleNode("./pie") as System.Xml.XmlElement;
                                break;

                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DArea:
                            case (int)Microsoft.Office.Interop.Excel.XlChartType.xlArea: // XL_CHART_AREA:
                                if (objSeries.Type == (int)Microsoft.Office.Interop.Excel.XlChartType.xl3DArea) objSeries.Type = (int)Microsoft.Office.Interop.Excel.XlChartType.xlArea;
                                switch (objSeries.ChartType)
                                {
                                    // Only these three area subtypes get an element. Unlike
                                    // columns and bars, a 100 percent stacked area has no fallback
                                    // to areaStacked.
                                    case Microsoft.Office.Interop.Excel.XlChartType.xlArea:
                                        xmlChartType = xmlSeries.SelectSingleNode("./area") as System.Xml.XmlElement;
                                        break;

                                    case Microsoft.Office.Interop.Excel.XlChartType.xlAreaStacked:
                                        xmlChartType = xmlSeries.SelectSingleNode("./areaStacked") as System.Xml.XmlElement;
                                        break;

                                    case Microsoft.Office.Interop.Excel.XlChartType.xlAreaStacked100:
                                        xmlChartType = xmlSeries.SelectSingleNode("./areaStacked100") as System.Xml.XmlElement;
                                        break;
                                }
                                break;
                        }

                        if (xmlChartType != null)
                        {
                            // Marker and border children are looked up once per series and reused
                            // for every point.
                            System.Xml.XmlElement xmlMarker = xmlChartType.SelectSingleNode("./marker") as System.Xml.XmlElement;
                            System.Xml.XmlElement xmlBorder = xmlChartType.SelectSingleNode("./border") as System.Xml.XmlElement;

                            // Each point is formatted individually first, and then the series as a
                            // whole, with the same attributes.
                            Microsoft.Office.Interop.Excel.Points objPoints = objSeries.Points();

                            for (int currpoint = 1; currpoint <= objPoints.Count; currpoint++)
                            {
                                Microsoft.Office.Interop.Excel.Point objPoint = objPoints.Item(currpoint);
                                Microsoft.Office.Interop.Excel.ChartFormat objPointFormat = objPoint.Format;
                                Microsoft.Office.Interop.Excel.LineFormat objPointFormatLine = objPointFormat.Line;
                                Microsoft.Office.Interop.Excel.FillFormat objPointFormatFill = objPointFormat.Fill;

                                // Points take line and fill from the type element's own
                                // attributes, the same ones applied to the series below.
                                this.ApplyLineFormatXL(objPointFormatLine, xmlChartType);

                                if (xmlMarker != null)
                                {
                                    // Colours are given as strings and converted by Web2rgb before
                                    // assignment. The style is cast to an Excel marker style
                                    // enumeration.
                                    if (xmlMarker.HasAttribute("foregroundColor")) objPoint.MarkerForegroundColor = this.Web2rgb(xmlMarker.GetAttribute("foregroundColor"));
                                    if (xmlMarker.HasAttribute("backgroundColor")) objPoint.MarkerBackgroundColor = this.Web2rgb(xmlMarker.GetAttribute("backgroundColor"));
                                    if (xmlMarker.HasAttribute("style")) objPoint.MarkerStyle = (Microsoft.Office.Interop.Excel.XlMarkerStyle)telteZo.Helpers.FileHelpers.ParseInt(xmlMarker.GetAttribute("style"));
                                    if (xmlMarker.HasAttribute("size")) objPoint.MarkerSize = telteZo.Helpers.FileHelpers.ParseInt(xmlMarker.GetAttribute("size"));
                                }

                                if (xmlBorder != null)
                                {
                                    // Borders use the Border object, with line style, weight and
                                    // colour set directly rather than through ApplyLineFormatXL.
                                    Microsoft.Office.Interop.Excel.Border objPointFormatBorder = objPoint.Border;

                                    if (xmlBorder.HasAttribute("lineStyle")) objPointFormatBorder.LineStyle = telteZo.Helpers.FileHelpers.ParseInt(xmlBorder.GetAttribute("lineStyle"));
                                    if (xmlBorder.HasAttribute("weight")) objPointFormatBorder.Weight = telteZo.Helpers.FileHelpers.ParseInt(xmlBorder.GetAttribute("weight"));
                                    if (xmlBorder.HasAttribute("color")) objPointFormatBorder.Color = this.Web2rgb(xmlBorder.GetAttribute("color"));

                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objPointFormatBorder);
                                }

                                this.ApplyFillFormatXL(objPointFormatFill, xmlChartType);

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objPointFormatFill);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objPointFormatLine);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objPointFormat);
                                // Each point's objects are released inside the loop, so only one
                                // point's references are held at a time.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objPoint);
                            }

                            // Series-level line, marker, border and fill are applied after the
                            // points, with the same attribute values.
                            this.ApplyLineFormatXL(objLine, xmlChartType);

                            if (xmlMarker != null)
                            {
                                if (xmlMarker.HasAttribute("foregroundColor")) objSeries.MarkerForegroundColor = this.Web2rgb(xmlMarker.GetAttribute("foregroundColor"));
                                if (xmlMarker.HasAttribute("backgroundColor")) objSeries.MarkerBackgroundColor = this.Web2rgb(xmlMarker.GetAttribute("backgroundColor"));
                                if (xmlMarker.HasAttribute("style")) objSeries.MarkerStyle = (Microsoft.Office.Interop.Excel.XlMarkerStyle)telteZo.Helpers.FileHelpers.ParseInt(xmlMarker.GetAttribute("style"));
                                if (xmlMarker.HasAttribute("size")) objSeries.MarkerSize = telteZo.Helpers.FileHelpers.ParseInt(xmlMarker.GetAttribute("size"));
                            }

                            if (xmlBorder != null)
                            {
                                Microsoft.Office.Interop.Excel.Border objBorder = objSeries.Border;

                                if (xmlBorder.HasAttribute("lineStyle")) objBorder.LineStyle = telteZo.Helpers.FileHelpers.ParseInt(xmlBorder.GetAttribute("lineStyle"));
                                if (xmlBorder.HasAttribute("weight")) objBorder.Weight = telteZo.Helpers.FileHelpers.ParseInt(xmlBorder.GetAttribute("weight"));
                                if (xmlBorder.HasAttribute("color")) objBorder.Color = this.Web2rgb(xmlBorder.GetAttribute("color"));

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objBorder);
                            }

                            this.ApplyFillFormatXL(objFill, xmlChartType);

                            // Data labels are handled in three steps that share the objDataLabels
                            // reference: delete, create, then format.
                            System.Xml.XmlElement xmlDataLabel = xmlChartType.SelectSingleNode("./datalabel") as System.Xml.XmlElement;

                            // Deleting requires existing labels. The reference is released and set
                            // to null so the format step fetches a fresh one if labels are
                            // re-created.
                            if (xmlDataLabel != null && xmlDataLabel.GetAttribute("delete") == "1" && objSeries.HasDataLabels == true)
                            {
                                objDataLabels = objSeries.DataLabels();
                                objDataLabels.Delete();

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objDataLabels);

                                objDataLabels = null;
                            }

                            if (xmlDataLabel != null && xmlDataLabel.GetAttribute("create") == "1" && objSeries.HasDataLabels == false)
                            {
                                // New labels show the value, and the reference is kept for the
                                // format step.
                                objSeries.ApplyDataLabels(Microsoft.Office.Interop.Excel.XlDataLabelsType.xlDataLabelsShowValue);
                                objDataLabels = objSeries.DataLabels();
                            }

                            // Formatting runs for labels that exist after delete and create. For
                            // example, delete=1 and create=1 on a series with labels deletes them,
                            // re-creates value labels and then formats them.
                            if (xmlDataLabel != null && objSeries.HasDataLabels == true)
                            {
                                // Fetched here only when neither earlier step supplied a
                                // reference, that is, for labels that already existed and were not
                                // deleted.
                                if (objDataLabels == null) objDataLabels = objSeries.DataLabels();

                                // The position is cast to an Excel data label position
                                // enumeration.
                                if (xmlDataLabel.HasAttribute("position")) objDataLabels.Position = (Microsoft.Office.Interop.Excel.XlDataLabelPosition)telteZo.Helpers.FileHelpers.ParseInt(xmlDataLabel.GetAttribute("position"));

                                Microsoft.Office.Interop.Excel.ChartFormat objDataLabelsFormat = objDataLabels.Format;
                                Microsoft.Office.Interop.Excel.LineFormat objDataLabelsLine = objDataLabelsFormat.Line;
                                Microsoft.Office.Interop.Excel.FillFormat objDataLabelsFill = objDataLabelsFormat.Fill;

                                this.ApplyLineFormatXL(objDataLabelsLine, xmlDataLabel);
                                this.ApplyFillFormatXL(objDataLabelsFill, xmlDataLabel);

                                Microsoft.Office.Interop.Excel.TextFrame2 objTextFrame = objDataLabelsFormat.TextFrame2;
                                Microsoft.Office.Core.TextRange2 objRange = objTextFrame.TextRange;
                                Microsoft.Office.Core.Font2 objFont = objRange.Font;

                                this.ApplyFontXL(objFont, xmlDataLabel);

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objFont);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objRange);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objTextFrame);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objDataLabelsFill);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objDataLabelsLine);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objDataLabelsFormat);
                            }

                            System.Xml.XmlElement xmlOptions = xmlChartType.SelectSingleNode("./options") as System.Xml.XmlElement;

                            if (xmlOptions != null)
                            {
                                // The series' parent is accessed late-bound, so overlap, gap
                                // width, first slice angle and doughnut hole size are resolved at
                                // runtime. Each is set only when its attribute is present.
                                dynamic objSeriesParent = objSeries.Parent;

                                if (xmlOptions.HasAttribute("overlap")) objSeriesParent.Overlap = telteZo.Helpers.FileHelpers.ParseInt(xmlOptions.GetAttribute("overlap"));
                                if (xmlOptions.HasAttribute("gapWidth")) objSeriesParent.GapWidth = telteZo.Helpers.FileHelpers.ParseInt(xmlOptions.GetAttribute("gapWidth"));
                                // Explosion is set on the series, not the parent. Any exception it
                                // raises is swallowed so the remaining options still run.
                                try
                                {
                                    if (xmlOptions.HasAttribute("explosion")) objSeries.Explosion = telteZo.Helpers.FileHelpers.ParseInt(xmlOptions.GetAttribute("explosion"));
                                }
                                catch { }
                                if (xmlOptions.HasAttribute("firstSliceAngle")) objSeriesParent.FirstSliceAngle = telteZo.Helpers.FileHelpers.ParseInt(xmlOptions.GetAttribute("firstSliceAngle"));
                                if (xmlOptions.HasAttribute("doughnutHoleSize")) objSeriesParent.DoughnutHoleSize = telteZo.Helpers.FileHelpers.ParseInt(xmlOptions.GetAttribute("doughnutHoleSize"));

                                if (xmlOptions.HasAttribute("doughnutHoleSize")) objSeriesParent.DoughnutHoleSize = telteZo.Helpers.FileHelpers.ParseInt(xmlOptions.GetAttribute("doughnutHoleSize"));

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objSeriesParent);
                            }
                        }

                        // The data labels reference may still be held from the create or format
                        // step, and is released here once per series.
                        if (objDataLabels != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objDataLabels);
                        }

                        // Series-level objects are released at the end of each pass, child before
                        // parent.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFill);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objLine);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objSeries);
                    }
                }

                // Applied only when the preset itself has a colorscheme attribute, but the value
                // passed is the one chosen earlier, which prefers the chart tag.
                if (xmlPreset.HasAttribute("colorscheme"))
                {
                    this.ApplyColorSchemeXL(colorScheme);
                }
            }
            finally
            {
                // Runs on every exit from the try, including early returns and exceptions, so the
                // chart reference from GetActiveChart is released.
                if (objChart != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(objChart);
            }
        }
    }
}
