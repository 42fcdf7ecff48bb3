/*
 * Builds and refreshes the rectangle shapes that label a PowerPoint waterfall chart:
 * difference-arrow labels, per-point value labels, column headers and custom value-axis labels.
 * The creating methods look up a label by a fixed name prefix plus a key and add it when missing.
 * They reformat it with FormatLabel only when it is new or a layout, reset or colour-scheme flag
 * is set, then empty it and refill it by pasting HTML text. Settings come from layout XML
 * elements, with per-label attributes in the waterfall document overriding them, and the final
 * values are written back to the document. Wrappers for text frames, ranges, fonts and fills are
 * mostly released in finally blocks.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TextFrame = Microsoft.Office.Interop.PowerPoint.TextFrame;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

#endregion

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Creates or updates the label of a difference arrow of kind layoutDiffArrow, keyed by ext
        /// and anchored at (x, y), and records its settings in a diff element under diffArrows.
        /// Exceptions while building the shape are only logged. The shape variable is still
        /// returned afterwards, so the caller can receive null if lookup or creation failed.
        /// </summary>
        private Shape CreateDiffLabel(float procent, double val, double x, double y, string ext, LayoutDiffArrow layoutDiffArrow, bool noProc = false)
        {
            // The waterfall element is assumed present; if it is missing, the casts pass null
            // through and the first member access throws.
            var xWf = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var xDiffArrows = (XmlElement)xWf.SelectSingleNode("./diffArrows");
            var xLayoutDiff = Layout.GetLayoutDiff(layoutDiffArrow);
            var xFont = Layout.GetLayoutDiffFont(xLayoutDiff);
            // xLine and xLineLine are null when the layout has no diff element or no label/line
            // child, and FormatLabel then receives null for the line element.
            var xLine = (XmlElement?)xLayoutDiff?.SelectSingleNode("label");
            var xLineLine = xLine != null ? (XmlElement)xLine.SelectSingleNode("line") : null;
            // A null result means no stored overrides exist for this ext; a new diff element is
            // then appended at the end of the method.
            var xDiff = GetDiffArrowXml(ext);

            var shapeName = "";
            int defaultNumberFormat = 0;
            // Each kind picks its shape-name prefix. Level and Total start from format 2 and
            // accept the layout value, then the saved value unless resetLayout is set. Cagr stays
            // at 2 and LineValue at 1 without overrides. Example: a Level label with layout
            // numberFormat 3 and saved 1 ends with 1, or with 3 after a reset.
            switch (layoutDiffArrow)
            {
                case LayoutDiffArrow.Level:
                    shapeName = "rendavo_wf_level_diff_lbl_";
                    defaultNumberFormat = 2;
                    if (xLayoutDiff != null)
                        defaultNumberFormat = FileHelpers.ParseInt(xLayoutDiff.GetAttribute("numberFormat"), defaultNumberFormat);
                    if (xDiff is not null && !resetLayout) 
                        defaultNumberFormat = FileHelpers.ParseInt(xDiff.GetAttribute("numberFormat"), defaultNumberFormat);
                    break;
                case LayoutDiffArrow.Total:
                    shapeName = "rendavo_wf_total_diff_lbl_";
                    defaultNumberFormat = 2;
                    if (xLayoutDiff != null)
                        defaultNumberFormat = FileHelpers.ParseInt(xLayoutDiff.GetAttribute("numberFormat"), defaultNumberFormat);
                    if (xDiff is not null && !resetLayout) 
                        defaultNumberFormat = FileHelpers.ParseInt(xDiff.GetAttribute("numberFormat"), defaultNumberFormat);
                    break;
                case LayoutDiffArrow.Cagr:
                    shapeName = "rendavo_wf_cagr_diff_lbl_";
                    defaultNumberFormat = 2;
                    break;
                case LayoutDiffArrow.LineValue:
                    shapeName = "rendavo_wf_range_value_lbl_";
                    defaultNumberFormat = 1;
                    break;
            }

            // noProc overrides every format chosen above.
            if (noProc)
                defaultNumberFormat = 1;

            // On reset the stored overrides are removed before fontSize is read below. The layout
            // size then applies, and the attributes are rewritten from the fresh values at the
            // end.
            if (resetLayout && xDiff != null) // reset layout
            {
                xDiff.RemoveAttribute("decimalsAbsolute");
                xDiff.RemoveAttribute("decimalsPercent");
                xDiff.RemoveAttribute("numberFormat");
                xDiff.RemoveAttribute("fontSize");
            }

            // Font size resolution: 10 by default, then the layout font's size, then the saved
            // fontSize attribute. For example, layout 12 and saved 14 give 14, or 12 after a
            // reset.
            var fontSize = 10f;
            if (xFont != null)
                fontSize = FileHelpers.ParseFloat(xFont.GetAttribute("size"), 10.0F);
            if (xDiff is not null && xDiff.HasAttribute("fontSize"))
                fontSize = FileHelpers.ParseFloat(xDiff.GetAttribute("fontSize"), fontSize);

            if (defaultNumberFormat == 0 & noProc)
                defaultNumberFormat = 1;

            // A saved label template wins; otherwise the template is built from the layout font.
            var label = xDiff != null ? xDiff.GetAttribute("label") : WaterfallHelpers.FormatText("textFormat", xFont);
           
            var xData = (XmlElement)xWf.SelectSingleNode("data");
            // The formatting source is the saved diff element for arrow kinds other than
            // LineValue, and the waterfall data element for LineValue or when no diff element
            // exists.
            var labelText = GetLabelTextPlusFormatted(xDiff, label, val, procent, xLayoutDiff, Layout.xLabelsFormat, (xDiff != null && layoutDiffArrow != LayoutDiffArrow.LineValue) ? xDiff : xData, defaultNumberFormat, false);

            Shape? shapeLabel = null;
            TextFrame2? pptTxtFrame = null;
            TextRange2? pptTxtRange = null;
            Font2? pptFont = null;

            try
            {
                // Looking up by prefix plus ext ties each arrow to one shape, so repeated calls
                // with the same ext reuse it instead of adding duplicates.
                shapeLabel = GetShape(shapeName + ext, false);

                bool newCreated = false;
                if (shapeLabel is null)
                {
                    // New shapes start as a 10-point square off the top-left corner. The real
                    // position is set after the text is pasted, because the position math uses the
                    // shape's width and height.
                    shapeLabel = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, -10f, -10f, 10f, 10f);
                    shapeLabel.Name = shapeName + ext;
                    newCreated = true;
                }

                // Formatting is reapplied only for a new shape or when a layout change or reset
                // flag is set; otherwise the shape keeps its look and only its text and size are
                // refreshed.
                if (newCreated || changedLayout || resetLayout)
                {
                    string fontName = "";
                    string fontColor = "";
                    if (xFont != null)
                    {
                        if (xFont.HasAttribute("name"))
                        {
                            fontName = xFont.GetAttribute("name");
                        }

                        if (xFont.HasAttribute("color"))
                        {
                            fontColor = xFont.GetAttribute("color");
                        }
                    }

                    // Diff labels are centered and use 0.2 as the last FormatLabel argument;
                    // xLineLine may be null here.
                    FormatLabel(shapeLabel, fontSize, fontName, fontColor, xLineLine!, MsoParagraphAlignment.msoAlignCenter, 0.2f);

                    if (resetLayout) // reset number format
                    {
                        // After a reset the text is run through the layout font's text property,
                        // when one exists, before pasting.
                        var pptTextProperty = GetTextProprty(xFont);
                        if (pptTextProperty != null)
                        {
                            labelText = FormatText(labelText, pptTextProperty);
                        }
                    }
                }

                pptTxtFrame = shapeLabel.TextFrame2;
                pptTxtRange = pptTxtFrame.TextRange;
                pptFont = pptTxtRange.Font;

                // The size is compared first so the property is written only when it differs.
                if (pptFont.Size != fontSize)
                {
                    pptFont.Size = fontSize;
                }

                // Old text is deleted before pasting, so the label shows only the new HTML
                // content.
                pptTxtRange.Delete();

                HtmlHelpers.PasteHtmlToShape(labelText, pptTxtRange);

                var zoom = WaterfallHelpers.Zoom(5);

                // Level and LineValue labels sit beside the anchor. In a Column chart the label is
                // vertically centered on y with its left edge at x, so y 100 and height 20 give
                // top 90. In other chart types it is horizontally centered on x with its bottom at
                // y. Only Level labels are pushed further by zoom, and Total and Cagr labels are
                // centered on (x, y).
                if (layoutDiffArrow == LayoutDiffArrow.Level || layoutDiffArrow == LayoutDiffArrow.LineValue)
                {
                    if (chartType == ChartType.Column)
                    {
                        shapeLabel.SetTop(((float)y) - (shapeLabel.Height / 2));
                        shapeLabel.SetLeft(((float)x));
                        if (layoutDiffArrow == LayoutDiffArrow.Level) shapeLabel.Left += zoom;
                    }
                    else
                    {
                        shapeLabel.SetLeft(((float)x) - (shapeLabel.Width / 2));
                        shapeLabel.SetTop(((float)y) - (shapeLabel.Height));
                        if (layoutDiffArrow == LayoutDiffArrow.Level) shapeLabel.Top -= zoom;
                    }
                }
                else
                {
                    shapeLabel.SetTop(((float)y) - (shapeLabel.Height / 2));
                    shapeLabel.SetLeft(((float)x) - (shapeLabel.Width / 2));
                }

                shapeLabel.ZOrder(MsoZOrderCmd.msoBringToFront);
            }
            catch (Exception ex)
            {
                // Execution continues to the XML update below, so the diff element is written even
                // when the shape could not be built.
                UiHelpers.LogError(ex);
            }
            finally
            {
                // The font, range and frame wrappers are released, but the shape is not, because
                // it is returned to the caller.
                if (pptFont != null)
                    Marshal.ReleaseComObject(pptFont);
                if (pptTxtRange != null)
                    Marshal.ReleaseComObject(pptTxtRange);
                if (pptTxtFrame != null)
                    Marshal.ReleaseComObject(pptTxtFrame);
            }

            // set xml node values
            if (xDiff == null)
            {
                // A first-time label gets a new diff element with decimal counts from the labels
                // format, then overridden by the data element. Without a labels format element the
                // fallbacks are 1 absolute and 2 percent decimals; with one, a missing attribute
                // falls back to 1 for both.
                xDiff = XmlDocument.CreateElement("diff");
                xDiffArrows.AppendChild(xDiff);

                var decsAbs = Layout.xLabelsFormat != null ? FileHelpers.ParseInt(Layout.xLabelsFormat.GetAttribute("decimalsAbsolute"), 1) : 1;
                var decsPerc = Layout.xLabelsFormat != null ? FileHelpers.ParseInt(Layout.xLabelsFormat.GetAttribute("decimalsPercent"), 1) : 2;

                if (xData != null)
                    decsAbs = FileHelpers.ParseInt(xData.GetAttribute("decimalsAbsolute"), decsAbs);
                if (xData != null)
                    decsPerc = FileHelpers.ParseInt(xData.GetAttribute("decimalsPercent"), decsPerc);

                // Cagr labels get no decimalsAbsolute attribute, and LineValue labels get no
                // decimalsPercent.
                if (layoutDiffArrow != LayoutDiffArrow.Cagr)
                { // no absolute value show by cagr diff arrows
                    xDiff.SetAttribute("decimalsAbsolute", decsAbs.ToString());
                }

                if (layoutDiffArrow != LayoutDiffArrow.LineValue)
                { // no percent value show by line value
                    xDiff.SetAttribute("decimalsPercent", decsPerc.ToString());
                }
            }

            // These attributes are written on every call, for new and existing elements alike.
            xDiff.SetAttribute("name", ext);
            xDiff.SetAttribute("fontSize", fontSize.ToString());
            xDiff.SetAttribute("numberFormat", defaultNumberFormat.ToString());
            xDiff.SetAttribute("label", label);
            // The value is stored in invariant culture with four decimals, e.g. 1234.5 becomes
            // "1234.5000", so it does not depend on the user's decimal separator; fontSize above
            // uses the current culture.
            xDiff.SetAttribute("value", val.ToString("F4", CultureInfo.InvariantCulture));

            // LineValue labels store no percentage.
            if (layoutDiffArrow != LayoutDiffArrow.LineValue)
            {
                xDiff.SetAttribute("procent", procent.ToString("F4", CultureInfo.InvariantCulture));
            }

            // Save runs after all attribute writes, so it sees their final state.
            Save();

            WaterfallWizard.Overlay?.OverlayRefresh();
            return shapeLabel;
        }

        /// <summary>
        /// Rebuilds the editable text properties of a diff arrow label from its shape name. It uses
        /// the same precedence as CreateDiffLabel: layout defaults first, then the saved diff
        /// element. Without a saved element the decimals default to 2 absolute and 1 percent.
        /// </summary>
        public CurrentTextProperty GetDiffArrowTextProperty(string name)
        {
            var layoutType = GetDiffArrowType(name);
            var ext = GetExt(name);

            var xLayoutDiff = Layout.GetLayoutDiff(layoutType);
            var xFont = Layout.GetLayoutDiffFont(xLayoutDiff);

            var text = WaterfallHelpers.FormatText("formatText", xFont);
            var size = xFont != null ? FileHelpers.ParseFloat(xFont.GetAttribute("size"), 10.0F) : 10.0F;
            // The format default is 1 for LineValue and 2 for the other kinds, and the layout
            // numberFormat then overrides it.
            int format = layoutType == LayoutDiffArrow.LineValue ? 1 : 2;
            format = xLayoutDiff != null ? FileHelpers.ParseInt(xLayoutDiff.GetAttribute("numberFormat"), format) : format;

            int decAbs = 2;
            int decPrc = 1;

            var xDiff = GetDiffArrowXml(ext);
            if (xDiff != null)
            {
                text = xDiff.GetAttribute("label");
                size = FileHelpers.ParseFloat(xDiff.GetAttribute("fontSize"), size);
                format = FileHelpers.ParseInt(xDiff.GetAttribute("numberFormat"), format);

                var decsAbs = GetDecimalAbsoluteDiffArrow(xDiff);
                var decsPerc = GetDecimalsPercentDiffArrow(xDiff);

                // Each decimal string is parsed from its fourth character on and raised by one,
                // e.g. a tail of "2" yields 3.
                decAbs = FileHelpers.ParseInt(decsAbs.Substring(3)) + 1;
                decPrc = FileHelpers.ParseInt(decsPerc.Substring(3)) + 1;
            }

            return new CurrentTextProperty(text, size, format, 1, 1, decAbs, decPrc);
        }

        /// <summary>
        /// Creates, updates or removes the value label drawn in the middle of one waterfall bar.
        /// chartPoint.Y is 1-based, as the indexing of sumtotal with Y - 1 shows.
        /// </summary>
        public void CreatePtLabel(PtProperty ptProperty, System.Drawing.Point chartPoint, XmlElement xPoint)
        {
            // A missing labelVisible attribute counts as visible because ParseBool falls back to
            // true; chartLabelsVisible below works the same way.
            if (!FileHelpers.ParseBool(xPoint.GetAttribute("labelVisible"), true))
            {
                return;
            }

            var xWf = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var xData = (XmlElement)xWf.SelectSingleNode("data");

            if (!FileHelpers.ParseBool(xData.GetAttribute("chartLabelsVisible"), true))
            {
                return;
            }

            var valueAtt = xPoint.GetAttribute("value");
            // Points holding the minimum-value marker string get no label, and an existing label
            // is left untouched.
            if (valueAtt == WaterfallHelpers.MinValueString())
            {
                return;
            }

            var valuePoint = Convert.ToDouble(valueAtt);
            // The percentage is the point's share of its category total, e.g. 25 of 200 gives
            // 12.5. A zero total gives an infinite or NaN double rather than an exception.
            var valueProc = valuePoint / sumtotal[chartPoint.Y - 1] * 100d;

            var pointName = ptProperty.Name;
            var pointRect = ptProperty.Rect;
            // The label anchor is the bar rectangle's center. The fill width and height are kept
            // to test below whether the text fits inside the bar.
            var labelPosLeft = pointRect.Left + pointRect.Width / 2;
            var labelPosTop = pointRect.Top + pointRect.Height / 2;

            var fillColor = ptProperty.Color;
            var fillWidth = (float)pointRect.Width;
            var fillHeight = (float)pointRect.Height;

            var serieWf = GetSerieWf(chartPoint.X, chartPoint.Y);
            // With no separate plus and minus fill colours, the series index is adapted for the
            // single colour scheme before the contrast colour is derived.
            if (Layout.dicFillColorsPlus.Count == 0 && Layout.dicFillColorsMinus.Count == 0)
            {
                // wf color scheme single
                serieWf = AdaptSerie(serieWf, chartPoint.Y);
            }

            // A stored contrastColor wins over a computed one; GetContrastColor is called with
            // serieWf - 1.
            var contrastColor = xPoint.HasAttribute("contrastColor") ? WaterfallHelpers.ToColor(xPoint.GetAttribute("contrastColor")) : GetContrastColor(serieWf - 1, valuePoint, chartPoint.Y);
            var contrastHtml = ColorHelpers.ToHtml(contrastColor.R, contrastColor.G, contrastColor.B);

            // Dropping the stored overrides makes the number format and font size fall back to
            // layout values below.
            if (resetLayout) // reset number format
            {
                xPoint.RemoveAttribute("numberFormat");
                xPoint.RemoveAttribute("fontSize");
            }

            // Point labels pass 0 as the default number format and the chart-labels layout element
            // as the layout source.
            var labelText = GetLabelTextPlusFormatted(xPoint, GetLabelText(xPoint), valuePoint, valueProc, Layout.xChartLabels, Layout.xLabelsFormat, xData!, 0, true);
            var fontSize = GetChartLabelFontSize(xPoint);
            Shape? shapeLabel = null;
            TextFrame2? pptTxtFrame = null;
            TextRange2? pptTxtRange = null;

            Microsoft.Office.Interop.PowerPoint.FillFormat? pptFillLabel = null;
            Microsoft.Office.Interop.PowerPoint.ColorFormat? pptColFillLabel = null;
            Font2? pptFont = null;
            Microsoft.Office.Core.FillFormat? pptFillText = null;
            Microsoft.Office.Core.ColorFormat? pptColFillText = null;

            shapeLabel = GetShape("rendavo_wf_lbl_" + pointName, false);
            // Empty text means no label, so an existing shape is deleted. The null shape then
            // skips the rest of the work, including positioning.
            if (shapeLabel != null && string.IsNullOrEmpty(labelText))
            {
                WaterfallWizard.DeleteAndReleaseShape(shapeLabel);
                shapeLabel = null;
            }

            try
            {
                if (!string.IsNullOrEmpty(labelText))
                {
                    bool newCreated = false;
                    if (shapeLabel == null)
                    {
                        shapeLabel = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, -10f, -10f, 10f, 10f);
                        shapeLabel.Name = "rendavo_wf_lbl_" + pointName;

                        newCreated = true;
                    }

                    // A colour-scheme change also triggers reformatting here, since the text
                    // colour is the contrast colour of the bar fill.
                    if (newCreated || changedLayout || resetLayout || changedColorscheme)
                    {
                        string fontName = "";
                        if (Layout.xChartLabelsFont != null && Layout.xChartLabelsFont.HasAttribute("name"))
                        {
                            fontName = Layout.xChartLabelsFont.GetAttribute("name");
                        }

                        // On reformat, the chart-labels font size, or 10, replaces the value from
                        // GetChartLabelFontSize and is then stored on the point.
                        fontSize = Layout.xChartLabelsFont != null ? FileHelpers.ParseFloat(Layout.xChartLabelsFont.GetAttribute("size"), 10.0F) : 10.0F;

                        FormatLabel(shapeLabel, fontSize, fontName, contrastHtml, null!, MsoParagraphAlignment.msoAlignCenter, 0f);

                        if (resetLayout) // reset number format
                        {
                            var pptTextProperty = GetTextProprty(Layout.xChartLabelsFont);
                            if (pptTextProperty != null)
                            {
                                labelText = FormatText(labelText, pptTextProperty);
                            }
                        }
                    }

                    pptTxtFrame = shapeLabel.TextFrame2;
                    pptTxtRange = pptTxtFrame.TextRange;
                    pptTxtRange.Delete();

                    // The final text, contrast colour and size are stored on the point before
                    // pasting, so SetLabelText can later reuse the stored font size.
                    xPoint.SetAttribute("label", labelText);
                    xPoint.SetAttribute("contrastColor", contrastHtml);
                    xPoint.SetAttribute("fontSize", fontSize.ToString());

                    HtmlHelpers.PasteHtmlToShape(labelText, pptTxtRange);

                    pptFillLabel = shapeLabel.Fill;
                    pptColFillLabel = pptFillLabel.ForeColor;
                    // The label fill takes the bar colour, and the property is written only when
                    // the current RGB differs.
                    if ((int)pptColFillLabel.RGB != fillColor)
                    {
                        pptColFillLabel.RGB = fillColor;
                    }

                    pptFont = pptTxtRange.Font;
                    if (pptFont.Size != fontSize)
                    {
                        pptFont.Size = fontSize;
                    }

                    pptFillText = pptFont.Fill;
                    pptColFillText = pptFillText.ForeColor;

                    // A label wider than its column, or taller than its bar, does not fit inside
                    // it. Its fill is then hidden, and the text colour switches from the contrast
                    // colour to the standard font colour, or black when none is set.
                    if ((chartType == ChartType.Column && shapeLabel.Width > fillWidth) || (chartType == ChartType.Bar && shapeLabel.Height > fillHeight))
                    {
                        if (pptFillLabel.Visible != MsoTriState.msoFalse)
                        {
                            pptFillLabel.Visible = MsoTriState.msoFalse;
                        }

                        if (Layout.xStandardFont != null && Layout.xStandardFont.HasAttribute("color"))
                        {
                            FormatHelpers.AssignColor(pptColFillText, Layout.xStandardFont.GetAttribute("color"), null, false);
                        }
                        else
                        {
                            pptColFillText.RGB = ColorHelpers.ToRgb(Color.Black);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Every wrapper taken in the try block is released here whether or not an
                // exception occurred; the shape is released separately after positioning.
                if (pptTxtRange != null)
                    Marshal.ReleaseComObject(pptTxtRange);
                if (pptTxtFrame != null)
                    Marshal.ReleaseComObject(pptTxtFrame);

                if (pptColFillText != null)
                    Marshal.ReleaseComObject(pptColFillText);
                if (pptFillText != null)
                    Marshal.ReleaseComObject(pptFillText);
                if (pptColFillLabel != null)
                    Marshal.ReleaseComObject(pptColFillLabel);
                if (pptFillLabel != null)
                    Marshal.ReleaseComObject(pptFillLabel);
                if (pptFont != null)
                    Marshal.ReleaseComObject(pptFont);
            }

            // Positioning happens after the text is pasted, so the width and height used for
            // centering reflect the label content.
            var height = shapeLabel != null ? shapeLabel.Height : 0;

            if (shapeLabel is not null)
            {
                shapeLabel.SetLeft(((float)labelPosLeft) - (shapeLabel.Width / 2));
                shapeLabel.SetTop(((float)labelPosTop) - height / 2);
            }

            shapeLabel?.ZOrder(MsoZOrderCmd.msoBringToFront);

            // The shape is not returned, so its reference is released once it has been placed.
            if (shapeLabel != null)
                Marshal.ReleaseComObject(shapeLabel);

            WaterfallWizard.Overlay?.OverlayRefresh();
        }

        /// <summary>
        /// Refreshes only the text and size of an existing point label, without creating,
        /// reformatting or moving it. If no shape exists under the point's label name, nothing
        /// changes. The font size comes from the stored fontSize attribute, or 10 if absent.
        /// </summary>
        public void SetLabelText(System.Drawing.Point chartPoint, XmlElement xPoint)
        {
            string valueAtt = xPoint.GetAttribute("value");
            if (valueAtt == WaterfallHelpers.MinValueString())
            {
                return;
            }

            var shapeLabel = GetShape(GetLabelNameForChartPoint(chartPoint), false);
            if (shapeLabel != null)
            {
                var xWf = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
                var xData = (XmlElement)xWf.SelectSingleNode("data");

                var valuePoint = Convert.ToDouble(valueAtt);
                var valueProc = valuePoint / sumtotal[chartPoint.Y - 1] * 100d;

                string labelText = GetLabelTextPlusFormatted(xPoint, GetLabelText(xPoint), valuePoint, valueProc, Layout.xChartLabels, Layout.xLabelsFormat, xData!, 0, true);

                float fontSize = FileHelpers.ParseFloat(xPoint.GetAttribute("fontSize"), 10.0F);

                TextFrame2? pptTxtFrame = null;
                TextRange2? pptTxtRange = null;
                ParagraphFormat2? paraLabel = null;
                Font2? pptFont = null;

                try
                {
                    // Empty text leaves the current shape text as it is, unlike CreatePtLabel,
                    // which deletes the shape.
                    if (!string.IsNullOrEmpty(labelText))
                    {
                        pptTxtFrame = shapeLabel.TextFrame2;
                        pptTxtRange = pptTxtFrame.TextRange;
                        pptTxtRange.Delete();

                        xPoint.SetAttribute("label", labelText);

                        HtmlHelpers.PasteHtmlToShape(labelText, pptTxtRange);

                        pptFont = pptTxtRange.Font;
                        if (pptFont.Size != fontSize)
                        {
                            pptFont.Size = fontSize;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (pptTxtRange != null)
                        Marshal.ReleaseComObject(pptTxtRange);
                    if (pptTxtFrame != null)
                        Marshal.ReleaseComObject(pptTxtFrame);
                    if (pptFont != null)
                        Marshal.ReleaseComObject(pptFont);
                    if (paraLabel != null)
                        Marshal.ReleaseComObject(paraLabel);
                    if (shapeLabel != null)
                        Marshal.ReleaseComObject(shapeLabel);
                }
            }
        }

        /// <summary>
        /// Creates or updates the header label for column col, named with that column number. When
        /// formatting applies, the axis category font's name and colour replace the passed font
        /// name; the passed fontSize is used in every case.
        /// </summary>
        private void CreateHeaderLabel(string text, float fontSize, string fontName, int col)
        {
            Shape? shapeLabel = null;
            TextFrame2? pptTxtFrame = null;
            TextRange2? pptTxtRange = null;
            Font2? pptFont = null;
            try
            {
                var name = "rendavo_wf_lbl_header_" + col;
                shapeLabel = GetShape(name, false);
                bool newCreated = false;
                if (shapeLabel is null)
                {
                    // New header shapes start as a 60-point square at the top-left; their position
                    // is not set here.
                    shapeLabel = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 60, 60);
                    shapeLabel.Name = name;
                    newCreated = true;
                }

                if (newCreated || changedLayout)
                {
                    string fontColor = "";
                    if (Layout.xAxisCategoryFont != null)
                    {
                        if (Layout.xAxisCategoryFont.HasAttribute("name"))
                        {
                            fontName = Layout.xAxisCategoryFont.GetAttribute("name");
                        }

                        if (Layout.xAxisCategoryFont.HasAttribute("color"))
                        {
                            fontColor = Layout.xAxisCategoryFont.GetAttribute("color");
                        }
                    }

                    FormatLabel(shapeLabel, fontSize, fontName, fontColor, null!, MsoParagraphAlignment.msoAlignCenter, 0F);
                }

                pptTxtFrame = shapeLabel.TextFrame2;
                pptTxtRange = pptTxtFrame.TextRange;
                pptFont = pptTxtRange.Font;
                if (pptFont.Size != fontSize)
                {
                    pptFont.Size = fontSize;
                }

                pptTxtRange.Delete();

                // Whitespace-only text leaves the shape empty but keeps it.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    HtmlHelpers.PasteHtmlToShape(text, pptTxtRange);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptFont != null)
                    Marshal.ReleaseComObject(pptFont);
                if (pptTxtRange != null)
                    Marshal.ReleaseComObject(pptTxtRange);
                if (pptTxtFrame != null)
                    Marshal.ReleaseComObject(pptTxtFrame);
                if (shapeLabel != null)
                    Marshal.ReleaseComObject(shapeLabel);
            }

            WaterfallWizard.Overlay?.OverlayRefresh();
        }

        /// <summary>
        /// Replaces the chart's native value-axis tick labels with shape labels, one per major tick
        /// from the axis minimum to its maximum. The width of the widest label is recorded in
        /// valuesAxisTickLabelsSize, which is reset to 0 first.
        /// </summary>
        private void CreateAxisValueLabels()
        {
            valuesAxisTickLabelsSize = 0.0F;

            // Old axis value shapes are removed first, since labels are named by tick index and
            // the number of ticks may have changed.
            DeleteChartShapes("rendavo_wf_lbl_axisvalue_", false);

            var pptAxes = (Axes)pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
            var pptAxis = (Axis)pptAxes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

            var xWf = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var decSep = GetDecimalSeparator();
            // magnitude defaults to 0 when it is missing or unparsable.
            var iScale = FileHelpers.ParseInt(xWf.GetAttribute("magnitude"), 0);
            var decAbs = GetDecimalAbsolute();
            // The native tick format is the base pattern followed by one 0 per decimal. For
            // example, 2 decimals give "#.##0,00", and 0 decimals give just "0".
            var format = "#.##0,";
            int iAbs = 2;

            // int.Parse has no fallback, so a decimal string whose tail is not a number throws out
            // of this method, which has no catch.
            iAbs = int.Parse(decAbs.Substring(3));

            if (iAbs == 0)
            {
                format = "0";
            }
            else
            {
                for (int i = 0; i < iAbs; i++)
                {
                    format = format + "0";
                }
            }

            var pptTickLbls = (TickLabels)pptAxis.TickLabels;
            var valuesAxisTickLabelsFont = (Microsoft.Office.Interop.PowerPoint.ChartFont)pptTickLbls.Font;
            // The native tick labels are made transparent, while their size, name and style are
            // copied onto the shape labels.
            valuesAxisTickLabelsFont.Color = Color.Transparent;
            var valuesAxisTickLabelsFontSize = (float)valuesAxisTickLabelsFont.Size;
            var valuesAxisTickLabelsFontName = (string)valuesAxisTickLabelsFont.Name;
            pptTickLbls.NumberFormat = format;

            // The tick count is the axis span divided by the major unit, truncated. For example,
            // minimum 0, maximum 100 and unit 20 give 5, and the loop creates 6 labels for 0, 20,
            // 40, 60, 80 and 100.
            var unitCount = (int)((pptAxis.MaximumScale - pptAxis.MinimumScale) / pptAxis.MajorUnit);

            // values has unitCount + 2 slots, and the loop fills indices 0 to unitCount.
            values = new double[unitCount + 2];
            for (int index = 0; index <= unitCount; index++)
            {
                values[index] = pptAxis.MinimumScale + (pptAxis.MajorUnit * index);

                CreateAxisValueLabel(values[index], valuesAxisTickLabelsFontSize, valuesAxisTickLabelsFontName, index, valuesAxisTickLabelsFont, decSep, iScale, decAbs);
            }

            // These wrappers are released only when nothing above throws.
            Marshal.ReleaseComObject(valuesAxisTickLabelsFont);
            Marshal.ReleaseComObject(pptTickLbls);
            Marshal.ReleaseComObject(pptAxis);
            Marshal.ReleaseComObject(pptAxes);
        }

        /// <summary>
        /// Creates or updates the right-aligned label for the tick at position index. It fills the
        /// label with the scaled value text and mirrors the native tick font's bold, italic and
        /// underline.
        /// </summary>
        private void CreateAxisValueLabel(double value, float fontSize, string fontName, int index, Microsoft.Office.Interop.PowerPoint.ChartFont valuesAxisTickLabelsFont, string decSep, int iScale, string decAbs)
        {
            Shape? shapeLabel = null;
            TextFrame2? pptTxtFrame = null;
            TextRange2? pptTxtRange = null;

            Font2? pptFont = null;

            try
            {
                var name = "rendavo_wf_lbl_axisvalue_" + index;
                shapeLabel = GetShape(name, false);
                bool newCreated = false;
                if (shapeLabel is null)
                {
                    // New shapes start as a 60-point square; the position is not set here.
                    shapeLabel = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 60, 40, 60, 60);
                    shapeLabel.Name = name;
                    newCreated = true;
                }

                if (newCreated || changedLayout)
                {
                    string fontColor = "";
                    if (Layout.xAxisValuesFont != null && Layout.xAxisValuesFont.HasAttribute("color"))
                    {
                        fontColor = Layout.xAxisValuesFont.GetAttribute("color");
                    }

                    FormatLabel(shapeLabel, fontSize, fontName, fontColor, null!, MsoParagraphAlignment.msoAlignRight, 0f);
                }

                pptTxtFrame = shapeLabel.TextFrame2;
                pptTxtRange = pptTxtFrame.TextRange;
                pptTxtRange.Delete();

                // GeScaleText receives the magnitude, decimals and separator to build the shown
                // number.
                var labelText = GeScaleText(value, iScale, decAbs, decSep);

                HtmlHelpers.PasteHtmlToShape(labelText, pptTxtRange);

                pptFont = pptTxtRange.Font;

                // The chart font returns plain objects, so they are cast to bool before being
                // mapped to tri-state values.
                Microsoft.Office.Core.MsoTriState valuesAxisTickLabelsFontBold = (bool)valuesAxisTickLabelsFont.Bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                if (pptFont.Bold != valuesAxisTickLabelsFontBold)
                {
                    pptFont.Bold = valuesAxisTickLabelsFontBold;
                }

                Microsoft.Office.Core.MsoTriState valuesAxisTickLabelsFontItalic = (bool)valuesAxisTickLabelsFont.Italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                if (pptFont.Italic != valuesAxisTickLabelsFontItalic)
                {
                    pptFont.Italic = valuesAxisTickLabelsFontItalic;
                }

                // Only a native underline equal to msoTrue maps to a single line; any other value
                // clears the underline.
                Microsoft.Office.Core.MsoTextUnderlineType valuesAxisTickLabelsFontUnderline = (MsoTriState)valuesAxisTickLabelsFont.Underline == MsoTriState.msoTrue ? MsoTextUnderlineType.msoUnderlineSingleLine : MsoTextUnderlineType.msoNoUnderline;
                if (pptFont.UnderlineStyle != valuesAxisTickLabelsFontUnderline)
                {
                    pptFont.UnderlineStyle = valuesAxisTickLabelsFontUnderline;
                }

                // The shared field keeps the widest label so far, so after the last tick it holds
                // the largest label width.
                if (valuesAxisTickLabelsSize < shapeLabel.Width)
                {
                    valuesAxisTickLabelsSize = shapeLabel.Width;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptTxtRange != null)
                    Marshal.ReleaseComObject(pptTxtRange);
                if (pptTxtFrame != null)
                    Marshal.ReleaseComObject(pptTxtFrame);
                if (pptFont != null)
                    Marshal.ReleaseComObject(pptFont);
                if (shapeLabel != null)
                    Marshal.ReleaseComObject(shapeLabel);
            }

            // The overlay is refreshed after every label, so a full axis rebuild triggers one
            // refresh per tick.
            WaterfallWizard.Overlay?.OverlayRefresh();
        }
    }
}
