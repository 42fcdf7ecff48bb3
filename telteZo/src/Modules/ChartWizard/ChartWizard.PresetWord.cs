/*
 * Applies a named formatting preset from the XML configuration to the chart that is currently
 * active in Word. ApplyPresetWD looks the preset up by id and first recurses into any base preset
 * named by its uses attribute. It then works through the preset's child elements in a fixed order:
 * shape, legend, chart title, primary, secondary and category axes, chart area, plot area, series,
 * and finally the color scheme. Line, fill and font settings go to shared helper methods, and most
 * other properties are written only when the configured value differs from the current one. Each
 * COM object fetched on the way is released after use, and the chart itself is released in a
 * finally block.
 */
using System;
using System.Xml;
using telteZo.Helpers;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        /// <summary>
        /// Nothing is returned; the result is the changed chart. The method returns quietly in four
        /// cases: the id is blank, no configuration is loaded, no chart is active, or no preset
        /// matches the id. Example: if preset "b" has uses="a", preset "a" is applied completely
        /// first, and then "b" overrides every setting that both presets define.
        /// </summary>
        public void ApplyPresetWD(string preset)
        {
            // The log entry is written before any validation, so blank or unknown ids are logged
            // too.
            DebugHelpers.Log("Applying preset " + preset, true);
            if(string.IsNullOrWhiteSpace(preset))
            {
                return;
            }
            // This check sits outside the try block, so no chart has been fetched yet and nothing
            // needs to be released.
            if(XmlConfig == null)
            {
                return;
            }
            // Declared outside the try block so the finally block can release it. It stays null if
            // GetActiveChart throws or returns nothing.
            Microsoft.Office.Interop.Word.Chart ch = null;

            try
            {
                DebugHelpers.Log("Getting active chart", true);
                ch = GetActiveChart();
                // Returning inside the try block still runs the finally block, and its null check
                // covers this case.
                if (ch == null) return;
                // SelectSingleNode returns the first preset with a matching id across all groups,
                // so a second preset with the same id later in the file is never reached.
                XmlElement xePreset = XmlConfig.SelectSingleNode("/rendavo/presets/group/preset[@id='"+preset+"']") as XmlElement;
                if (xePreset == null) return;
                // GetAttribute returns an empty string when uses is absent, so the whitespace
                // check treats a missing attribute and an empty one the same way.
                string uses = xePreset.GetAttribute("uses");
                if(!string.IsNullOrWhiteSpace(uses))
                {
                    // The base preset is applied in its own call, with its own chart reference,
                    // before any setting of this preset. That is why values here win wherever both
                    // presets define them. The same uses value later decides whether ClearFormats
                    // runs in the chart area, plot area and series steps. Only a preset without a
                    // base clears, so a derived preset keeps what its base applied.
                    ApplyPresetWD(uses);
                }

                DebugHelpers.Log("Setting chart tag", true);
                // The base preset's call also writes this tag, but this call writes it last. With
                // "b" using "a", the tag ends as "b".
                SetChartTag(ch, "preset", preset);
                // A color scheme already stored on the chart takes precedence; the preset's own
                // attribute is only a fallback when the tag is blank. The resolved value is used
                // only at the very end, and only when the preset declares a colorscheme attribute.
                string colorscheme = GetChartTag(ch, "colorscheme");
                if(string.IsNullOrWhiteSpace(colorscheme))
                {
                    colorscheme = xePreset.GetAttribute("colorscheme");
                }

                DebugHelpers.Log("Applying shape position and size", true);
                // The shape element sizes the object that hosts the chart in the document, not the
                // chart area inside it.
                XmlElement xeShape = xePreset.SelectSingleNode("./shape") as XmlElement;
                if(xeShape != null)
                {
                    // The parent is held as dynamic because it can be a floating Shape or an
                    // InlineShape. Both expose Width and Height under the same names, so one block
                    // handles both.
                    dynamic chParent = ch.Parent;
                    if (chParent is Microsoft.Office.Interop.Word.Shape || chParent is Microsoft.Office.Interop.Word.InlineShape)
                    {
                        // The attribute is parsed once for the comparison and again for the write,
                        // and only a differing value is written. A parent of any other type is not
                        // resized.
                        if (xeShape.HasAttribute("width") && chParent.Width != FileHelpers.ParseFloat(xeShape.GetAttribute("width")))
                        {
                            chParent.Width = FileHelpers.ParseFloat(xeShape.GetAttribute("width"));
                        }
                        if (xeShape.HasAttribute("height") && chParent.Height != FileHelpers.ParseFloat(xeShape.GetAttribute("height")))
                        {
                            chParent.Height = FileHelpers.ParseFloat(xeShape.GetAttribute("height"));
                        }
                    }
                    // Released whatever type the parent turned out to be, since it was fetched in
                    // every case.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(chParent);
                }

                DebugHelpers.Log("Applying legend formatting", true);
                XmlElement xeLegend = xePreset.SelectSingleNode("./legend") as XmlElement;
                if (xeLegend != null)
                {
                    // Delete is checked before create. When both are "1", an existing legend is
                    // removed and then created again. When neither is set, the current legend
                    // state is kept and only the formatting below applies.
                    if (xeLegend.GetAttribute("delete") == "1" && ch.HasLegend)
                    {
                        ch.HasLegend = false;
                    }
                    if (xeLegend.GetAttribute("create") == "1" && !ch.HasLegend)
                    {
                        ch.HasLegend = true;
                    }
                    // Formatting runs only if a legend exists after the delete and create steps,
                    // so a preset that deletes the legend skips the rest.
                    if (ch.HasLegend)
                    {
                        // Each COM object in the chain has its own variable so it can be released.
                        // The releases below run in reverse order of acquisition, so children go
                        // before the objects they came from.
                        Microsoft.Office.Interop.Word.Legend dynLegend = ch.Legend;
                        Microsoft.Office.Interop.Word.ChartFormat dynChartFormat = dynLegend.Format;
                        Microsoft.Office.Interop.Word.LineFormat dynLineFormat = dynChartFormat.Line;
                        Microsoft.Office.Interop.Word.FillFormat dynFillFormat = dynChartFormat.Fill;
                        // The line, fill and font helpers all read from the same legend element,
                        // so one element carries border, fill and font attributes together.
                        ApplyLineFormatWD(dynLineFormat, xeLegend);
                        ApplyFillFormatWD(dynFillFormat, xeLegend);
                        Microsoft.Office.Core.TextFrame2 dynTextFrame = dynChartFormat.TextFrame2;
                        Microsoft.Office.Core.TextRange2 dynTextRange = dynTextFrame.TextRange;
                        Microsoft.Office.Core.Font2 dynFont = dynTextRange.Font;
                        ApplyFontWD(dynFont, xeLegend);

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFont);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTextRange);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTextFrame);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFillFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLineFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLegend);
                    }
                }

                DebugHelpers.Log("Applying chart title formatting", true);
                XmlElement xeChartTitle = xePreset.SelectSingleNode("./charttitle") as XmlElement;
                if (xeChartTitle != null)
                {
                    // Same delete-then-create sequence as for the legend. A title that does not
                    // exist afterwards gets no formatting.
                    if (xeChartTitle.GetAttribute("delete") == "1" && ch.HasTitle)
                    {
                        ch.HasTitle = false;
                    }
                    if (xeChartTitle.GetAttribute("create") == "1" && !ch.HasTitle)
                    {
                        ch.HasTitle = true;
                    }
                    if (ch.HasTitle)
                    {
                        // The title object is kept until the end of this block because the
                        // alignment and position steps after the font work still use it.
                        Microsoft.Office.Interop.Word.ChartTitle dynTitle = ch.ChartTitle;
                        Microsoft.Office.Interop.Word.ChartFormat dynChartFormat = dynTitle.Format;
                        Microsoft.Office.Interop.Word.LineFormat dynLineFormat = dynChartFormat.Line;
                        Microsoft.Office.Interop.Word.FillFormat dynFillFormat = dynChartFormat.Fill;
                        ApplyLineFormatWD(dynLineFormat, xeChartTitle);
                        ApplyFillFormatWD(dynFillFormat, xeChartTitle);
                        Microsoft.Office.Core.TextFrame2 dynTextFrame = dynChartFormat.TextFrame2;
                        Microsoft.Office.Core.TextRange2 dynTextRange = dynTextFrame.TextRange;
                        Microsoft.Office.Core.Font2 dynFont = dynTextRange.Font;
                        ApplyFontWD(dynFont, xeChartTitle);
                        
                        // Only the text objects are released here. The title, its format and its
                        // line and fill objects stay alive for the alignment and position steps
                        // below.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFont);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTextRange);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTextFrame);

                        // Alignment attributes are read as raw integers and compared with the
                        // title's current values before writing, so an unchanged value is not
                        // written again.
                        if (xeChartTitle.HasAttribute("horizontalAlignment") && dynTitle.HorizontalAlignment != FileHelpers.ParseInt(xeChartTitle.GetAttribute("horizontalAlignment")))
                        {
                            dynTitle.HorizontalAlignment = FileHelpers.ParseInt(xeChartTitle.GetAttribute("horizontalAlignment"));
                        }
                        if (xeChartTitle.HasAttribute("verticalAlignment") && dynTitle.VerticalAlignment != FileHelpers.ParseInt(xeChartTitle.GetAttribute("verticalAlignment")))
                        {
                            dynTitle.VerticalAlignment = FileHelpers.ParseInt(xeChartTitle.GetAttribute("verticalAlignment"));
                        }
                        // The stored left and top values are shifted by 4 before use: left="10"
                        // sets Left to 6. The comparison uses the same shifted value, so a title
                        // already at 6 is not rewritten.
                        if (xeChartTitle.HasAttribute("left") && dynTitle.Left != FileHelpers.ParseFloat(xeChartTitle.GetAttribute("left")) - 4)
                        {
                            dynTitle.Left = FileHelpers.ParseFloat(xeChartTitle.GetAttribute("left")) - 4;
                        }
                        if (xeChartTitle.HasAttribute("top") && dynTitle.Top != FileHelpers.ParseFloat(xeChartTitle.GetAttribute("top")) - 4)
                        {
                            dynTitle.Top = FileHelpers.ParseFloat(xeChartTitle.GetAttribute("top")) - 4;
                        }
                        // The position step runs after left and top, so when both are given,
                        // position decides the final Left. Values other than "0", "1" and "2"
                        // leave the title where it is.
                        if(xeChartTitle.HasAttribute("position"))
                        {
                            // The chart area is fetched only because cases "1" and "2" measure
                            // against its width. It is released right after the switch.
                            Microsoft.Office.Interop.Word.ChartArea dynChartArea = ch.ChartArea;
                            switch(xeChartTitle.GetAttribute("position"))
                            {
                                case "0":
                                    if (dynTitle.Left != -4) dynTitle.Left = -4;
                                    break;
                                // Case "1" first sets Left to the chart area width and then reads
                                // Left back from the title. The halving therefore uses the value
                                // the chart reports after that write. With a width of 400 that
                                // reads back as 400, Left becomes (400 - 4) / 2 = 198.
                                case "1":
                                    dynTitle.Left = dynChartArea.Width;
                                    dynTitle.Left = (dynTitle.Left - 4) / 2;
                                    break;
                                case "2":
                                    // Case "2" compares against the chart area width directly and
                                    // writes only when the two differ.
                                    if (dynTitle.Left != dynChartArea.Width) dynTitle.Left = dynChartArea.Width;
                                    break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartArea);
                        }

                        // The remaining title objects are released only now, after the alignment
                        // and position steps are done with them.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFillFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLineFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTitle);
                    }
                }

                DebugHelpers.Log("Applying primary value axis format", true);
                XmlElement xeAx = xePreset.SelectSingleNode("./primaryaxis") as XmlElement;
                if (xeAx != null)
                {
                    // HasPrimaryValueAxisWD is queried again after each change, so each later
                    // check sees the state that the delete and create steps left behind.
                    if (xeAx.GetAttribute("delete") == "1" && HasPrimaryValueAxisWD(ch))
                    {
                        SetPrimaryValueAxisWD(ch, false);
                    }
                    if (xeAx.GetAttribute("create") == "1" && !HasPrimaryValueAxisWD(ch))
                    {
                        SetPrimaryValueAxisWD(ch, true);
                    }
                    if(HasPrimaryValueAxisWD(ch))
                    {
                        // Fetched only after the axis is known to exist, so the delete and create
                        // steps above decide whether any of the formatting below runs.
                        Microsoft.Office.Interop.Word.Axis dynAx = ch.Axes(Microsoft.Office.Interop.Word.XlAxisType.xlValue, Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary);
                        Microsoft.Office.Interop.Word.ChartFormat dynChartFormat = dynAx.Format;
                        Microsoft.Office.Interop.Word.LineFormat dynLineFormat = dynChartFormat.Line;
                        ApplyLineFormatWD(dynLineFormat, xeAx);

                        // Gridline flags are set before the gridline formatting further down. That
                        // formatting runs only when the axis has gridlines at that point, so a
                        // preset can switch gridlines on and style them in one pass.
                        if (xeAx.HasAttribute("hasMajorGridlines") && dynAx.HasMajorGridlines != FileHelpers.ParseBool(xeAx.GetAttribute("hasMajorGridlines")))
                        {
                            dynAx.HasMajorGridlines = FileHelpers.ParseBool(xeAx.GetAttribute("hasMajorGridlines"));
                        }
                        if (xeAx.HasAttribute("hasMinorGridlines") && dynAx.HasMinorGridlines != FileHelpers.ParseBool(xeAx.GetAttribute("hasMinorGridlines")))
                        {
                            dynAx.HasMinorGridlines = FileHelpers.ParseBool(xeAx.GetAttribute("hasMinorGridlines"));
                        }
                        // The tick mark properties are enums. They are cast to int for the
                        // comparison with the parsed attribute, and the parsed value is cast back
                        // to the enum for the write.
                        if (xeAx.HasAttribute("majorTickmark") && (int)dynAx.MajorTickMark != FileHelpers.ParseInt(xeAx.GetAttribute("majorTickmark")))
                        {
                            dynAx.MajorTickMark = (Microsoft.Office.Interop.Word.XlTickMark)FileHelpers.ParseInt(xeAx.GetAttribute("majorTickmark"));
                        }
                        if (xeAx.HasAttribute("minorTickmark") && (int)dynAx.MinorTickMark != FileHelpers.ParseInt(xeAx.GetAttribute("minorTickmark")))
                        {
                            dynAx.MinorTickMark = (Microsoft.Office.Interop.Word.XlTickMark)FileHelpers.ParseInt(xeAx.GetAttribute("minorTickmark"));
                        }
                        // Only one of the two tick label attributes applies: tickLabelPosition
                        // when the axis is not reversed, tickLabelPositionReverse when it is.
                        // Example: a reversed axis whose preset sets only tickLabelPosition keeps
                        // its current label position.
                        if (xeAx.HasAttribute("tickLabelPosition") && dynAx.ReversePlotOrder == false && (int)dynAx.TickLabelPosition != FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPosition")))
                        {
                            dynAx.TickLabelPosition = (Microsoft.Office.Interop.Word.XlTickLabelPosition)FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPosition"));
                        }
                        if (xeAx.HasAttribute("tickLabelPositionReverse") && dynAx.ReversePlotOrder == true && (int)dynAx.TickLabelPosition != FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPositionReverse")))
                        {
                            dynAx.TickLabelPosition = (Microsoft.Office.Interop.Word.XlTickLabelPosition)FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPositionReverse"));
                        }

                        // Gridline line formatting comes from a majorgridlines child of the axis
                        // element, not from the axis element itself. If that child is missing,
                        // existing gridlines keep their look.
                        if (dynAx.HasMajorGridlines == true)
                        {
                            XmlElement xeGl = xeAx.SelectSingleNode("./majorgridlines") as XmlElement;
                            if(xeGl != null)
                            {
                                Microsoft.Office.Interop.Word.Gridlines dynGl = dynAx.MajorGridlines;
                                Microsoft.Office.Interop.Word.ChartFormat dynGlChartFormat = dynGl.Format;
                                Microsoft.Office.Interop.Word.LineFormat dynGlChartLine = dynGlChartFormat.Line;
                                ApplyLineFormatWD(dynGlChartLine, xeGl);

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynGlChartLine);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynGlChartFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynGl);
                            }
                        }

                        // Minor gridlines follow the same pattern, with a minorgridlines child
                        // under the axis element.
                        if (dynAx.HasMinorGridlines == true)
                        {
                            XmlElement xeGl = xeAx.SelectSingleNode("./minorgridlines") as XmlElement;
                            if (xeGl != null)
                            {
                                Microsoft.Office.Interop.Word.Gridlines dynGl = dynAx.MinorGridlines;
                                Microsoft.Office.Interop.Word.ChartFormat dynGlChartFormat = dynGl.Format;
                                Microsoft.Office.Interop.Word.LineFormat dynGlChartLine = dynGlChartFormat.Line;
                                ApplyLineFormatWD(dynGlChartLine, xeGl);

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynGlChartLine);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynGlChartFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynGl);
                            }
                        }

                        // The axis objects are released in reverse order of acquisition.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLineFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynAx);
                    }
                }

                DebugHelpers.Log("Applying secondary value axis format", true);
                // xeAx is reused for the secondary axis. This block handles line format, tick
                // marks and tick label position, but it reads no gridline attributes or gridline
                // children.
                xeAx = xePreset.SelectSingleNode("./secondaryaxis") as XmlElement;
                if (xeAx != null)
                {
                    if (xeAx.GetAttribute("delete") == "1" && HasSecondaryValueAxisWD(ch))
                    {
                        SetSecondaryValueAxisWD(ch, false);
                    }
                    if (xeAx.GetAttribute("create") == "1" && !HasSecondaryValueAxisWD(ch))
                    {
                        SetSecondaryValueAxisWD(ch, true);
                    }
                    if (HasSecondaryValueAxisWD(ch))
                    {
                        // Same create, delete and recheck pattern as the primary axis, but for the
                        // secondary value axis group.
                        Microsoft.Office.Interop.Word.Axis dynAx = ch.Axes(Microsoft.Office.Interop.Word.XlAxisType.xlValue, Microsoft.Office.Interop.Word.XlAxisGroup.xlSecondary);
                        Microsoft.Office.Interop.Word.ChartFormat dynChartFormat = dynAx.Format;
                        Microsoft.Office.Interop.Word.LineFormat dynLineFormat = dynChartFormat.Line;
                        ApplyLineFormatWD(dynLineFormat, xeAx);

                        if (xeAx.HasAttribute("majorTickmark") && (int)dynAx.MajorTickMark != FileHelpers.ParseInt(xeAx.GetAttribute("majorTickmark")))
                        {
                            dynAx.MajorTickMark = (Microsoft.Office.Interop.Word.XlTickMark)FileHelpers.ParseInt(xeAx.GetAttribute("majorTickmark"));
                        }
                        if (xeAx.HasAttribute("minorTickmark") && (int)dynAx.MinorTickMark != FileHelpers.ParseInt(xeAx.GetAttribute("minorTickmark")))
                        {
                            dynAx.MinorTickMark = (Microsoft.Office.Interop.Word.XlTickMark)FileHelpers.ParseInt(xeAx.GetAttribute("minorTickmark"));
                        }
                        if (xeAx.HasAttribute("tickLabelPosition") && dynAx.ReversePlotOrder == false && (int)dynAx.TickLabelPosition != FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPosition")))
                        {
                            dynAx.TickLabelPosition = (Microsoft.Office.Interop.Word.XlTickLabelPosition)FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPosition"));
                        }
                        if (xeAx.HasAttribute("tickLabelPositionReverse") && dynAx.ReversePlotOrder == true && (int)dynAx.TickLabelPosition != FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPositionReverse")))
                        {
                            dynAx.TickLabelPosition = (Microsoft.Office.Interop.Word.XlTickLabelPosition)FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPositionReverse"));
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLineFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynAx);
                    }
                }

                DebugHelpers.Log("Applying category axis format", true);
                // The category axis block reads the same attribute subset as the secondary axis,
                // including the choice between tick label attributes based on reversed plot order.
                xeAx = xePreset.SelectSingleNode("./categoryaxis") as XmlElement;
                if (xeAx != null)
                {
                    if (xeAx.GetAttribute("delete") == "1" && HasCategoryAxisWD(ch))
                    {
                        SetCategoryAxisWD(ch, false);
                    }
                    if (xeAx.GetAttribute("create") == "1" && !HasCategoryAxisWD(ch))
                    {
                        SetCategoryAxisWD(ch, true);
                    }
                    if (HasCategoryAxisWD(ch))
                    {
                        // The category axis is always taken from the primary group.
                        Microsoft.Office.Interop.Word.Axis dynAx = ch.Axes(Microsoft.Office.Interop.Word.XlAxisType.xlCategory, Microsoft.Office.Interop.Word.XlAxisGroup.xlPrimary);
                        Microsoft.Office.Interop.Word.ChartFormat dynChartFormat = dynAx.Format;
                        Microsoft.Office.Interop.Word.LineFormat dynLineFormat = dynChartFormat.Line;
                        ApplyLineFormatWD(dynLineFormat, xeAx);

                        if (xeAx.HasAttribute("majorTickmark") && (int)dynAx.MajorTickMark != FileHelpers.ParseInt(xeAx.GetAttribute("majorTickmark")))
                        {
                            dynAx.MajorTickMark = (Microsoft.Office.Interop.Word.XlTickMark)FileHelpers.ParseInt(xeAx.GetAttribute("majorTickmark"));
                        }
                        if (xeAx.HasAttribute("minorTickmark") && (int)dynAx.MinorTickMark != FileHelpers.ParseInt(xeAx.GetAttribute("minorTickmark")))
                        {
                            dynAx.MinorTickMark = (Microsoft.Office.Interop.Word.XlTickMark)FileHelpers.ParseInt(xeAx.GetAttribute("minorTickmark"));
                        }
                        if (xeAx.HasAttribute("tickLabelPosition") && dynAx.ReversePlotOrder == false && (int)dynAx.TickLabelPosition != FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPosition")))
                        {
                            dynAx.TickLabelPosition = (Microsoft.Office.Interop.Word.XlTickLabelPosition)FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPosition"));
                        }
                        if (xeAx.HasAttribute("tickLabelPositionReverse") && dynAx.ReversePlotOrder == true && (int)dynAx.TickLabelPosition != FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPositionReverse")))
                        {
                            dynAx.TickLabelPosition = (Microsoft.Office.Interop.Word.XlTickLabelPosition)FileHelpers.ParseInt(xeAx.GetAttribute("tickLabelPositionReverse"));
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLineFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynAx);
                    }
                }

                DebugHelpers.Log("Applying chart area formatting", true);
                XmlElement xeChartArea = xePreset.SelectSingleNode("./chartarea") as XmlElement;
                if (xeChartArea != null)
                {
                    // All four chart area objects are fetched before ClearFormats runs. The fill
                    // and line changes below are then made through these objects.
                    Microsoft.Office.Interop.Word.ChartArea dynChartArea = ch.ChartArea;
                    Microsoft.Office.Interop.Word.ChartFormat dynChartFormat = dynChartArea.Format;
                    Microsoft.Office.Interop.Word.LineFormat dynLineFormat = dynChartFormat.Line;
                    Microsoft.Office.Interop.Word.FillFormat dynFillFormat = dynChartFormat.Fill;
                    
                    // ClearFormats runs only for a preset without uses. Under a base preset, the
                    // base's chart area formatting is kept, and only attributes set here change
                    // it. Clearing comes before the apply calls so that it cannot wipe what this
                    // preset sets.
                    if(string.IsNullOrWhiteSpace(uses))
                    {
                        dynChartArea.ClearFormats();
                    }

                    ApplyLineFormatWD(dynLineFormat, xeChartArea);
                    ApplyFillFormatWD(dynFillFormat, xeChartArea);
                    Microsoft.Office.Core.TextFrame2 dynTextFrame = dynChartFormat.TextFrame2;
                    Microsoft.Office.Core.TextRange2 dynTextRange = dynTextFrame.TextRange;
                    Microsoft.Office.Core.Font2 dynFont = dynTextRange.Font;
                    ApplyFontWD(dynFont, xeChartArea);
                    
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFont);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTextRange);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTextFrame);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFillFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLineFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartArea);
                }

                DebugHelpers.Log("Applying plot area formatting", true);
                XmlElement xePlotArea = xePreset.SelectSingleNode("./plotarea") as XmlElement;
                if (xePlotArea != null)
                {
                    Microsoft.Office.Interop.Word.PlotArea dynPlotArea = ch.PlotArea;
                    Microsoft.Office.Interop.Word.ChartFormat dynChartFormat = dynPlotArea.Format;
                    Microsoft.Office.Interop.Word.LineFormat dynLineFormat = dynChartFormat.Line;
                    Microsoft.Office.Interop.Word.FillFormat dynFillFormat = dynChartFormat.Fill;
                    // The chart area is fetched here only as the reference size for the fullWidth
                    // and fullHeight steps below.
                    Microsoft.Office.Interop.Word.ChartArea dynChartArea = ch.ChartArea;

                    if (string.IsNullOrWhiteSpace(uses))
                    {
                        // Same rule as for the chart area: only a preset without a base clears the
                        // plot area first.
                        dynPlotArea.ClearFormats();
                    }

                    ApplyLineFormatWD(dynLineFormat, xePlotArea);
                    ApplyFillFormatWD(dynFillFormat, xePlotArea);
                    // Explicit width, height, left and top are applied first. Left and top use the
                    // same shift of 4 as the chart title, so left="20" gives Left 16.
                    if (xePlotArea.HasAttribute("width") && dynPlotArea.Width != FileHelpers.ParseFloat(xePlotArea.GetAttribute("width"))) dynPlotArea.Width = FileHelpers.ParseFloat(xePlotArea.GetAttribute("width"));
                    if (xePlotArea.HasAttribute("height") && dynPlotArea.Height != FileHelpers.ParseFloat(xePlotArea.GetAttribute("height"))) dynPlotArea.Height = FileHelpers.ParseFloat(xePlotArea.GetAttribute("height"));
                    if (xePlotArea.HasAttribute("left") && dynPlotArea.Left != FileHelpers.ParseFloat(xePlotArea.GetAttribute("left")) - 4) dynPlotArea.Left = FileHelpers.ParseFloat(xePlotArea.GetAttribute("left")) - 4;
                    if (xePlotArea.HasAttribute("top") && dynPlotArea.Top != FileHelpers.ParseFloat(xePlotArea.GetAttribute("top")) - 4) dynPlotArea.Top = FileHelpers.ParseFloat(xePlotArea.GetAttribute("top")) - 4;

                    // With fullWidth, Left is set, then Width is set to the chart area width, and
                    // then Width is read back. If the plot area is still narrower than the chart
                    // area, it is centred. Example: chart area 400 and a read-back width of 380
                    // give Left 200 - 190 = 10.
                    if(xePlotArea.GetAttribute("fullWidth") == "1")
                    {
                        if (dynPlotArea.Left != -4) dynPlotArea.Left = -4;
                        if (dynPlotArea.Width != dynChartArea.Width) dynPlotArea.Width = dynChartArea.Width;
                        if (dynPlotArea.Width < dynChartArea.Width && dynPlotArea.Left != (dynChartArea.Width / 2 - dynPlotArea.Width / 2)) dynPlotArea.Left = (dynChartArea.Width / 2 - dynPlotArea.Width / 2);
                    }
                    // fullHeight runs after left, top and fullWidth, so it uses Top as it stands
                    // at that point. A chart area height of 300 and a Top of 20 give a Height of
                    // 280.
                    if (xePlotArea.GetAttribute("fullHeight") == "1" && dynPlotArea.Height != (dynChartArea.Height - dynPlotArea.Top)) dynPlotArea.Height = (dynChartArea.Height - dynPlotArea.Top);

                    // The chart area is released along with the plot area objects, children before
                    // parents.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartArea);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFillFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLineFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynPlotArea);
                }

                DebugHelpers.Log("Applying series format", true);
                XmlElement xeSeries = xePreset.SelectSingleNode("./series") as XmlElement;
                if (xeSeries != null)
                {
                    // Series.Type values without a member in the chart type enumeration
                    const int xl3DBar = -4099;
                    // The switch below mixes these plain integers with chart type enum values cast
                    // to int, because Series.Type is compared as an int.
                    const int xlBar = 2;
                    const int xlColumn = 3;

                    // The chart type of the whole chart is changed before any series is visited.
                    // The Type and ChartType read from each series below therefore reflect the new
                    // type.
                    if (xeSeries.HasAttribute("charttype") && ch.ChartType != (Microsoft.Office.Core.XlChartType)FileHelpers.ParseInt(xeSeries.GetAttribute("charttype")))
                    {
                        ch.ChartType = (Microsoft.Office.Core.XlChartType)FileHelpers.ParseInt(xeSeries.GetAttribute("charttype"));
                    }
                    // The series collection is 1-based, hence the loop from 1 to Count inclusive.
                    Microsoft.Office.Interop.Word.SeriesCollection dynCollection = ch.SeriesCollection();
                    for(int i = 1; i <= dynCollection.Count; i++)
                    {
                        Microsoft.Office.Interop.Word.Series dynSeries = dynCollection[i];
                        Microsoft.Office.Interop.Word.ChartFormat dynChartFormat = dynSeries.Format;
                        Microsoft.Office.Interop.Word.LineFormat dynLineFormat = dynChartFormat.Line;
                        Microsoft.Office.Interop.Word.FillFormat dynFillFormat = dynChartFormat.Fill;
                        // Stays null unless data labels are fetched, so the release at the end of
                        // each iteration is conditional.
                        Microsoft.Office.Interop.Word.DataLabels dynDataLabels = null;
                        if (string.IsNullOrWhiteSpace(uses))
                        {
                            // Per-series clearing follows the same rule as the chart and plot
                            // areas: it happens only when the preset has no base.
                            dynSeries.ClearFormats();
                        }
                        XmlElement xePot = null;
                        // Type chooses the chart family, and 3D variants are first changed to
                        // their 2D counterpart. ChartType then picks which preset child element
                        // applies. Series of a type not listed leave xePot null, so only the
                        // clearing above affects them.
                        switch(dynSeries.Type)
                        {
                            case (int)Microsoft.Office.Core.XlChartType.xl3DColumn:
                            case xlColumn:
                                // Example: a 3D column series has its Type set to 3 and is then
                                // matched by its ChartType subtype. A ChartType other than the
                                // three listed leaves xePot null, so the series gets no further
                                // formatting.
                                if(dynSeries.Type == (int)Microsoft.Office.Core.XlChartType.xl3DColumn)
                                {
                                    dynSeries.Type = xlColumn;
                                }
                                switch (dynSeries.ChartType)
                                {
                                    case Microsoft.Office.Core.XlChartType.xlColumnClustered:
                                        xePot = xeSeries.SelectSingleNode("./columnClustered") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlColumnStacked:
                                        xePot = xeSeries.SelectSingleNode("./columnStacked") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlColumnStacked100:
                                        xePot = xeSeries.SelectSingleNode("./columnStacked100") as XmlElement;
                                        // A 100% stacked column falls back to columnStacked when
                                        // the preset has no columnStacked100 element. The area
                                        // branch below has no such fallback.
                                        if (xePot == null) xePot = xeSeries.SelectSingleNode("./columnStacked") as XmlElement;
                                        break;
                                }
                                break;
                            // The bar branch mirrors the column branch. Here -4099 is changed to 2
                            // before the bar subtype is matched, with the same stacked100
                            // fallback.
                            case xl3DBar:
                            case xlBar:
                                if (dynSeries.Type == xl3DBar)
                                {
                                    dynSeries.Type = xlBar;
                                }
                                switch (dynSeries.ChartType)
                                {
                                    case Microsoft.Office.Core.XlChartType.xlBarClustered:
                                        xePot = xeSeries.SelectSingleNode("./barClustered") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlBarStacked:
                                        xePot = xeSeries.SelectSingleNode("./barStacked") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlBarStacked100:
                                        xePot = xeSeries.SelectSingleNode("./barStacked100") as XmlElement;
                                        if (xePot == null) xePot = xeSeries.SelectSingleNode("./barStacked") as XmlElement;
                                        break;
                                }
                                break;
                            // Line and pie use one child element each, whatever the subtype.
                            case (int)Microsoft.Office.Core.XlChartType.xl3DLine:
                            case (int)Microsoft.Office.Core.XlChartType.xlLine:
                                if (dynSeries.Type == (int)Microsoft.Office.Core.XlChartType.xl3DLine)
                                {
                                    dynSeries.Type = (int)Microsoft.Office.Core.XlChartType.xlLine;
                                }
                                xePot = xeSeries.SelectSingleNode("./line") as XmlElement;
                                break;
                            case (int)Microsoft.Office.Core.XlChartType.xl3DPie:
                            case (int)Microsoft.Office.Core.XlChartType.xlPie:
                                if (dynSeries.Type == (int)Microsoft.Office.Core.XlChartType.xl3DPie)
                                {
                                    dynSeries.Type = (int)Microsoft.Office.Core.XlChartType.xlPie;
                                }
                                xePot = xeSeries.SelectSingleNode("./pie") as XmlElement;
                                break;
                            // Bubble series report a scatter Type here and are told apart by
                            // ChartType. Bubble3DEffect is changed to plain bubble before the
                            // bubble element is chosen. Every other scatter subtype uses
                            // xyscatter.
                            case (int)Microsoft.Office.Core.XlChartType.xlXYScatter:
                                if (dynSeries.ChartType == Microsoft.Office.Core.XlChartType.xlBubble || dynSeries.ChartType == Microsoft.Office.Core.XlChartType.xlBubble3DEffect)
                                {
                                    if (dynSeries.ChartType == Microsoft.Office.Core.XlChartType.xlBubble3DEffect)
                                    {
                                        dynSeries.ChartType = Microsoft.Office.Core.XlChartType.xlBubble;
                                    }
                                    xePot = xeSeries.SelectSingleNode("./bubble") as XmlElement;
                                    break;
                                }
                                else xePot = xeSeries.SelectSingleNode("./xyscatter") as XmlElement;
                                break;
                            // Doughnut and radar have no 3D conversion and one element each.
                            case (int)Microsoft.Office.Core.XlChartType.xlDoughnut:
                                xePot = xeSeries.SelectSingleNode("./doughnut") as XmlElement;
                                break;
                            case (int)Microsoft.Office.Core.XlChartType.xlRadar:
                                xePot = xeSeries.SelectSingleNode("./radar") as XmlElement;
                                break;
                            case (int)Microsoft.Office.Core.XlChartType.xl3DArea:
                            case (int)Microsoft.Office.Core.XlChartType.xlArea:
                                if (dynSeries.Type == (int)Microsoft.Office.Core.XlChartType.xl3DArea)
                                {
                                    dynSeries.Type = (int)Microsoft.Office.Core.XlChartType.xlArea;
                                }
                                // Each area subtype needs its own element. A preset with only an
                                // area element leaves stacked area series unformatted.
                                switch (dynSeries.ChartType)
                                {
                                    case Microsoft.Office.Core.XlChartType.xlArea:
                                        xePot = xeSeries.SelectSingleNode("./area") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlAreaStacked:
                                        xePot = xeSeries.SelectSingleNode("./areaStacked") as XmlElement;
                                        break;
                                    case Microsoft.Office.Core.XlChartType.xlAreaStacked100:
                                        xePot = xeSeries.SelectSingleNode("./areaStacked100") as XmlElement;
                                        break;
                                }
                                break;
                        }
                        // All per-series formatting below depends on finding an element for the
                        // series' type. The marker and border children are optional and are looked
                        // up once per series.
                        if (xePot != null)
                        {
                            XmlElement xeMarker = xePot.SelectSingleNode("./marker") as XmlElement;
                            XmlElement xeBorder = xePot.SelectSingleNode("./border") as XmlElement;
                            Microsoft.Office.Interop.Word.Points dynDataPoints = dynSeries.Points();
                            // Points are formatted one by one with the same element before the
                            // series itself is formatted, so every data point carries the preset's
                            // line, marker, border and fill values. The points collection is
                            // 1-based as well.
                            for (int j = 1; j <= dynDataPoints.Count; j++)
                            {
                                Microsoft.Office.Interop.Word.Point dynDataPoint = dynDataPoints[j];
                                Microsoft.Office.Interop.Word.ChartFormat dynDpChartFormat = dynDataPoint.Format;
                                Microsoft.Office.Interop.Word.LineFormat dynDpLineFormat = dynDpChartFormat.Line;
                                Microsoft.Office.Interop.Word.FillFormat dynDpFillFormat = dynDpChartFormat.Fill;

                                ApplyLineFormatWD(dynDpLineFormat, xePot);

                                if(xeMarker != null)
                                {
                                    // Marker colors are compared after conversion through Web2rgb,
                                    // so the chart's value and the preset's string are compared in
                                    // the same form.
                                    if (xeMarker.HasAttribute("foregroundColor") && dynDataPoint.MarkerForegroundColor != Web2rgb(xeMarker.GetAttribute("foregroundColor")))
                                    {
                                        dynDataPoint.MarkerForegroundColor = Web2rgb(xeMarker.GetAttribute("foregroundColor"));
                                    }
                                    if (xeMarker.HasAttribute("backgroundColor") && dynDataPoint.MarkerBackgroundColor != Web2rgb(xeMarker.GetAttribute("backgroundColor")))
                                    {
                                        dynDataPoint.MarkerBackgroundColor = Web2rgb(xeMarker.GetAttribute("backgroundColor"));
                                    }
                                    if (xeMarker.HasAttribute("style") && (int)dynDataPoint.MarkerStyle != FileHelpers.ParseInt(xeMarker.GetAttribute("style")))
                                    {
                                        dynDataPoint.MarkerStyle = (Microsoft.Office.Interop.Word.XlMarkerStyle)FileHelpers.ParseInt(xeMarker.GetAttribute("style"));
                                    }
                                    if (xeMarker.HasAttribute("size") && dynDataPoint.MarkerSize != FileHelpers.ParseInt(xeMarker.GetAttribute("size")))
                                    {
                                        dynDataPoint.MarkerSize = FileHelpers.ParseInt(xeMarker.GetAttribute("size"));
                                    }
                                }
                                
                                if (xeBorder != null)
                                {
                                    // Border line style and weight are parsed as integers, and the
                                    // color goes through Web2rgb. The border object is released
                                    // inside each point's pass.
                                    Microsoft.Office.Interop.Word.ChartBorder dynBorder = dynDataPoint.Border;
                                    if (xeBorder.HasAttribute("lineStyle") && dynBorder.LineStyle != FileHelpers.ParseInt(xeBorder.GetAttribute("lineStyle")))
                                    {
                                        dynBorder.LineStyle = FileHelpers.ParseInt(xeBorder.GetAttribute("lineStyle"));
                                    }
                                    if (xeBorder.HasAttribute("weight") && dynBorder.Weight != FileHelpers.ParseInt(xeBorder.GetAttribute("weight")))
                                    {
                                        dynBorder.Weight = FileHelpers.ParseInt(xeBorder.GetAttribute("weight"));
                                    }
                                    if (xeBorder.HasAttribute("color") && dynBorder.Color != Web2rgb(xeBorder.GetAttribute("color")))
                                    {
                                        dynBorder.Color = Web2rgb(xeBorder.GetAttribute("color"));
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dynBorder);
                                }

                                // For each point, fill is applied after line, marker and border.
                                ApplyFillFormatWD(dynDpFillFormat, xePot);

                                // Each point's objects are released inside the loop, so objects
                                // for earlier points are not held while later ones are processed.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDpFillFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDpLineFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDpChartFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDataPoint);
                            }

                            // The same line, marker, border and fill settings are applied again at
                            // series level once all points are done.
                            ApplyLineFormatWD(dynLineFormat, xePot);
                            if (xeMarker != null)
                            {
                                if (xeMarker.HasAttribute("foregroundColor") && dynSeries.MarkerForegroundColor != Web2rgb(xeMarker.GetAttribute("foregroundColor")))
                                {
                                    dynSeries.MarkerForegroundColor = Web2rgb(xeMarker.GetAttribute("foregroundColor"));
                                }
                                if (xeMarker.HasAttribute("backgroundColor") && dynSeries.MarkerBackgroundColor != Web2rgb(xeMarker.GetAttribute("backgroundColor")))
                                {
                                    dynSeries.MarkerBackgroundColor = Web2rgb(xeMarker.GetAttribute("backgroundColor"));
                                }
                                if (xeMarker.HasAttribute("style") && (int)dynSeries.MarkerStyle != FileHelpers.ParseInt(xeMarker.GetAttribute("style")))
                                {
                                    dynSeries.MarkerStyle = (Microsoft.Office.Interop.Word.XlMarkerStyle)FileHelpers.ParseInt(xeMarker.GetAttribute("style"));
                                }
                                if (xeMarker.HasAttribute("size") && dynSeries.MarkerSize != FileHelpers.ParseInt(xeMarker.GetAttribute("size")))
                                {
                                    dynSeries.MarkerSize = FileHelpers.ParseInt(xeMarker.GetAttribute("size"));
                                }
                            }

                            if (xeBorder != null)
                            {
                                Microsoft.Office.Interop.Word.ChartBorder dynBorder = dynSeries.Border;
                                if (xeBorder.HasAttribute("lineStyle") && dynBorder.LineStyle != FileHelpers.ParseInt(xeBorder.GetAttribute("lineStyle")))
                                {
                                    dynBorder.LineStyle = FileHelpers.ParseInt(xeBorder.GetAttribute("lineStyle"));
                                }
                                if (xeBorder.HasAttribute("weight") && dynBorder.Weight != FileHelpers.ParseInt(xeBorder.GetAttribute("weight")))
                                {
                                    dynBorder.Weight = FileHelpers.ParseInt(xeBorder.GetAttribute("weight"));
                                }
                                if (xeBorder.HasAttribute("color") && dynBorder.Color != Web2rgb(xeBorder.GetAttribute("color")))
                                {
                                    dynBorder.Color = Web2rgb(xeBorder.GetAttribute("color"));
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynBorder);
                            }

                            ApplyFillFormatWD(dynFillFormat, xePot);

                            // Apply Datalabels
                            XmlElement xeDl = xePot.SelectSingleNode("./datalabel") as XmlElement;
                            // On delete, the labels are fetched, deleted and released, and then
                            // the variable is reset to null. The conditional release at the end of
                            // the iteration then skips it, and the formatting block below fetches
                            // again if labels still exist.
                            if(xeDl != null && xeDl.GetAttribute("delete") == "1" && dynSeries.HasDataLabels)
                            {
                                dynDataLabels = dynSeries.DataLabels();
                                dynDataLabels.Delete();
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDataLabels);
                                dynDataLabels = null;
                            }
                            // Create runs only when the series has no labels, using the show-value
                            // type, and the fetched labels are kept for the formatting step. If
                            // both delete and create are "1", the labels are removed and then
                            // recreated.
                            if(xeDl != null && xeDl.GetAttribute("create") == "1" && dynSeries.HasDataLabels == false)
                            {
                                // No nned for parameters. We set a proper position after checking if there are dataLabels
                                dynSeries.ApplyDataLabels(Microsoft.Office.Interop.Word.XlDataLabelsType.xlDataLabelsShowValue);
                                dynDataLabels = dynSeries.DataLabels();
                            }
                            
                            // Formatting runs whenever labels exist, fetching them only if neither
                            // step above did. Whichever way it was obtained, dynDataLabels is
                            // released once, at the end of the iteration.
                            if (xeDl != null && dynSeries.HasDataLabels)
                            {
                                if(dynDataLabels == null)
                                {
                                    dynDataLabels = dynSeries.DataLabels();
                                }
                                // The label position enum is compared as an int and written back
                                // through a cast, only when it differs.
                                if (xeDl.HasAttribute("position") && (int)dynDataLabels.Position != FileHelpers.ParseInt(xeDl.GetAttribute("position")))
                                {
                                    dynDataLabels.Position  = (Microsoft.Office.Interop.Word.XlDataLabelPosition)FileHelpers.ParseInt(xeDl.GetAttribute("position"));
                                }      

                                // The label format chain is released at the end of this block. The
                                // labels object itself waits for the end-of-iteration release.
                                Microsoft.Office.Interop.Word.ChartFormat dynDlChartFormat = dynDataLabels.Format;
                                Microsoft.Office.Interop.Word.LineFormat dynDlLineFormat = dynDlChartFormat.Line;
                                Microsoft.Office.Interop.Word.FillFormat dynDlFillFormat = dynDlChartFormat.Fill;
                                ApplyLineFormatWD(dynDlLineFormat, xeDl);
                                ApplyFillFormatWD(dynDlFillFormat, xeDl);
                                Microsoft.Office.Core.TextFrame2 dynTextFrame = dynDlChartFormat.TextFrame2;
                                Microsoft.Office.Core.TextRange2 dynTextRange = dynTextFrame.TextRange;
                                Microsoft.Office.Core.Font2 dynFont = dynTextRange.Font;
                                ApplyFontWD(dynFont, xeDl);

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFont);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTextRange);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynTextFrame);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDlFillFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDlLineFormat);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDlChartFormat);
                            }
                            

                            // Options act on the chart group that contains this series, so a value
                            // set for one series affects every series in that group.
                            XmlElement xeOpt = xePot.SelectSingleNode("./options") as XmlElement;
                            if (xeOpt != null)
                            {
                                // GetChartGroup's result is used as dynamic, so Overlap, GapWidth,
                                // FirstSliceAngle and DoughnutHoleSize are resolved at run time on
                                // whatever group object comes back.
                                dynamic dynChartGroup = GetChartGroup(ch, dynSeries);
                                if (xeOpt.HasAttribute("overlap") && dynChartGroup.Overlap != FileHelpers.ParseInt(xeOpt.GetAttribute("overlap")))
                                {
                                    dynChartGroup.Overlap = FileHelpers.ParseInt(xeOpt.GetAttribute("overlap"));
                                }
                                if (xeOpt.HasAttribute("gapWidth") && dynChartGroup.GapWidth != FileHelpers.ParseInt(xeOpt.GetAttribute("gapWidth")))
                                {
                                    dynChartGroup.GapWidth = FileHelpers.ParseInt(xeOpt.GetAttribute("gapWidth"));
                                }
                                // Any exception from reading or writing Explosion is swallowed, so
                                // firstSliceAngle and doughnutHoleSize below still run.
                                try
                                {
                                    if (xeOpt.HasAttribute("explosion") && dynSeries.Explosion != FileHelpers.ParseInt(xeOpt.GetAttribute("explosion")))
                                    {
                                        dynSeries.Explosion = FileHelpers.ParseInt(xeOpt.GetAttribute("explosion"));
                                    }
                                }
                                catch { }
                                // Each option is written only when the attribute is present and
                                // differs from the group's current value.
                                if (xeOpt.HasAttribute("firstSliceAngle") && dynChartGroup.FirstSliceAngle != FileHelpers.ParseInt(xeOpt.GetAttribute("firstSliceAngle")))
                                {
                                    dynChartGroup.FirstSliceAngle = FileHelpers.ParseInt(xeOpt.GetAttribute("firstSliceAngle"));
                                }
                                if (xeOpt.HasAttribute("doughnutHoleSize") && dynChartGroup.DoughnutHoleSize != FileHelpers.ParseInt(xeOpt.GetAttribute("doughnutHoleSize")))
                                {
                                    dynChartGroup.DoughnutHoleSize = FileHelpers.ParseInt(xeOpt.GetAttribute("doughnutHoleSize"));
                                }
                                if (xeOpt.HasAttribute("doughnutHoleSize") && dynChartGroup.DoughnutHoleSize != FileHelpers.ParseInt(xeOpt.GetAttribute("doughnutHoleSize")))
                                {
                                    dynChartGroup.DoughnutHoleSize = FileHelpers.ParseInt(xeOpt.GetAttribute("doughnutHoleSize"));
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartGroup);
                            }
                        }

                        // The per-series objects are released in reverse order of acquisition at
                        // the end of each iteration. The labels object is released only if it was
                        // fetched and not already released after a delete.
                        if (dynDataLabels != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(dynDataLabels);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynFillFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynLineFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynChartFormat);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dynSeries);
                    }
                }

                DebugHelpers.Log("Applying color scheme", true);
                // The check looks at the preset's attribute, not at the resolved value. A preset
                // without the attribute applies no scheme even when the chart's tag names one. A
                // preset with the attribute applies the tag's scheme first if one is set.
                if (xePreset.HasAttribute("colorscheme"))
                {
                    ApplyColorSchemeWD(colorscheme);
                }
            }
            finally
            {
                // Releases the chart on every exit path once the try block is entered, including
                // the early returns and exceptions from any step. A recursive call for a base
                // preset releases its own chart reference the same way.
                if (ch != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ch);
            }
        }
    }
}
