/*
 * Positions and styles the text label held in a timeline item's own PowerPoint shape. Update is
 * the main entry point. It syncs the text, font and color, and turns TextPosition and
 * TextAlignment into a vertical anchor, a paragraph alignment and four text-frame margins, so the
 * text sits above, below, beside or inside the shape. It then shifts the text back into the
 * calendar column and calls UpdateRects. UpdateRects and CalculatePossibleRects store the current
 * text bounds in TextRect and fill candidate rectangles for other placements, leaving the current
 * placement and unusable ones empty. Each method that obtains COM text objects releases them in a
 * finally block.
 */
using System;
using System.Drawing;
using System.Linq;
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using telteZo.Modules.TimelineWizard.Highlights;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

namespace telteZo.Modules.TimelineWizard
{
    /// <summary>
    /// Label bound to one TimelineItem. Shape is reloaded from item.Shape at the start of Update
    /// and UpdateMilestoneGlobalLayer, so it follows whatever shape the item holds at that moment.
    /// </summary>
    public class TimelineLabel : TimelineDynamicObjectLabel
    {
        private TimelineItem item = null;
        public TimelineItem TimelineItem
        {
            get { return item; }
        }
        /// <summary>
        /// Candidate label placements in slide coordinates, rebuilt by UpdateRects. A default
        /// (empty) RectangleF marks a placement that is the current one, does not fit, or was not
        /// computed.
        /// </summary>
        public RectangleF RectTop { get; private set; }
        public RectangleF RectLeft { get; private set; }
        public RectangleF RectRight { get; private set; }
        public RectangleF RectBottom { get; private set; }
        public RectangleF RectCenterLeft { get; private set; }
        public RectangleF RectCenterCenter { get; private set; }
        public RectangleF RectCenterRight { get; private set; }
        public RectangleF RectTopLeft { get; private set; }
        public RectangleF RectTopCenter { get; private set; }
        public RectangleF RectTopRight { get; private set; }
        public RectangleF RectBottomLeft { get; private set; }
        public RectangleF RectBottomCenter { get; private set; }
        public RectangleF RectBottomRight { get; private set; }

        public TimelineLabel(XmlElement xLabel, TimelineItem item) : base(xLabel, item)
        {
            // The item is stored before the highlight is created, and the highlight receives this
            // label instance.
            this.item = item;
            Highlight = new TimelineLabelHighlight(this);
        }
        /// <summary>
        /// Textlabel aktualisieren
        /// </summary>
        public override void Update() {
            // Without a shape there is nothing to lay out, so the call does nothing and all
            // existing state stays as it is.
            if (item.Shape == null) return;

            Shape = item.Shape;

            // Half of this size is the standard padding for horizontal margins and slot positions
            // throughout the layout below.
            Single defaultFontSize = Timeline.Settings.LabelFontSize;

            // These are declared outside the try block so that the finally block can release
            // whichever COM wrappers were actually obtained before any failure.
            TextFrame2 textframe = null;
            TextRange2 textrange = null;
            ParagraphFormat2 paragraphformat = null;
            BulletFormat2 bullet = null;

            try {
                textframe = Shape.TextFrame2;
                textrange = textframe.TextRange;

                //Bullets ausblenden
                paragraphformat = textrange.ParagraphFormat;
                bullet = paragraphformat.Bullet;
                // The bullet is written only when it is not already hidden, so an already correct
                // label causes no property write.
                if (bullet.Visible != MsoTriState.msoFalse) bullet.Visible = MsoTriState.msoFalse;

                // Braces always get Bottom before the fit check below, so a brace label never
                // stays at Top, Left, Right or Center.
                if (item.ShapeType == ShapeType.Brace) TextPosition = Modules.TimelineWizard.TextPosition.Bottom;

                String text = item.CurrentText;

                // Change text if not matching
                if (textrange.Text != text)
                {
                    // The range is cleared and refilled only when the text differs, so an
                    // unchanged label is not rewritten on every update.
                    textrange.Delete();
                    textrange.Text = text;
                }

                // With no text, all formatting, margins and rect updates are skipped, and the
                // frame keeps its previous settings.
                if (item.HasText)
                {
                    // Textformatierungen übernehmen
                    TimelineFormatHelpers.FormatFont(textrange, item.xFont, defaultFontSize);

                    // Highlight code
                    if (!string.IsNullOrEmpty(item.Text))
                    {
                        // The highlight pass runs only when item.Text is non-empty, even though
                        // the displayed string is CurrentText.
                        TimelineText tText = new TimelineText(text);
                        tText.Shape = Shape;
                        tText.UpdateLabelText(textrange);
                    }



                    // Keine Einzüge
                    if (Math.Abs(paragraphformat.FirstLineIndent) > 0.1) paragraphformat.FirstLineIndent = 0;
                    // Indents are reset only when they are more than 0.1 away from zero, which
                    // avoids writes for values that are already near zero.
                    if (Math.Abs(paragraphformat.LeftIndent) > 0.1) paragraphformat.LeftIndent = 0;

                    // Eigenschaften für Autogröße der Form
                    if (textframe.HorizontalAnchor != MsoHorizontalAnchor.msoAnchorNone)
                    {
                        textframe.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
                    }

                    // Eigenschaften für Ausrichtung
                    MsoVerticalAnchor valign = MsoVerticalAnchor.msoVerticalAnchorMixed;
                    // The Mixed values act as "no change" markers. They are applied at the end
                    // only if a switch case replaced them.
                    MsoParagraphAlignment align = MsoParagraphAlignment.msoAlignMixed;

                    // Any margin that no case assigns stays zero and is written back as zero
                    // below, which clears margins left by an earlier position.
                    float marginLeft = 0;
                    float marginRight = 0;
                    float marginTop = 0;
                    float marginBottom = 0;

                    float width = Shape.Width;
                    float height = Shape.Height;

                    // Center is kept only when the text fits inside a timespan shape. FitText is
                    // always false for other items, so their Center labels fall back to Bottom.
                    if (!this.FitText(textrange) && this.TextPosition == Modules.TimelineWizard.TextPosition.Center)
                    {
                        this.TextPosition = Modules.TimelineWizard.TextPosition.Bottom;
                    }

                    // This runs after the fallback. SetColor acts only on Center, so a label moved
                    // from Center to Bottom gets no color change here.
                    this.SetColor(textrange);

                    // The text always lives in the shape's own frame. Large margins push it
                    // outside the shape's box: a margin as wide or tall as the shape moves the
                    // text past that edge.
                    switch (this.TextPosition)
                    {
                        case Modules.TimelineWizard.TextPosition.Top:
                            // The frame is bottom-anchored with a bottom margin equal to the shape
                            // height, so the text's lower edge meets the shape's top. Height 20
                            // gives 20, or 30 with a milestone triangle.
                            valign = MsoVerticalAnchor.msoAnchorBottom;
                            marginBottom = height;
                            if (item.MilestoneTriangle) marginBottom += height / 2;
                            if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Left)
                            {
                                align = MsoParagraphAlignment.msoAlignLeft;
                                // Left alignment is inset by half a font size, plus another half
                                // when the item has a start break. Font 10 gives 5, or 10 with a
                                // break.
                                marginLeft = defaultFontSize / 2;
                                if (item.StartBreak) marginLeft += (defaultFontSize / 2);
                            }
                            else if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Right)
                            {
                                align = MsoParagraphAlignment.msoAlignRight;
                                marginRight = defaultFontSize / 2;
                                if (item.EndBreak) marginRight += (defaultFontSize / 2);
                            }
                            else if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Center)
                            {
                                align = MsoParagraphAlignment.msoAlignCenter;
                            }
                            break;
                        case Modules.TimelineWizard.TextPosition.Bottom:
                            // The frame is top-anchored below the shape. A milestone triangle
                            // reduces the gap by half the height: height 20 gives 20, or 10 with a
                            // triangle.
                            valign = MsoVerticalAnchor.msoAnchorTop;
                            marginTop = height;
                            if (item.MilestoneTriangle) marginTop -= height / 2;
                            if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Left)
                            {
                                align = MsoParagraphAlignment.msoAlignLeft;
                                marginLeft = defaultFontSize / 2;
                                if (item.StartBreak) marginLeft += (defaultFontSize / 2);
                            }
                            else if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Right)
                            {
                                align = MsoParagraphAlignment.msoAlignRight;
                                marginRight = defaultFontSize / 2;
                                if (item.EndBreak) marginRight += (defaultFontSize / 2);
                            }
                            else if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Center)
                            {
                                align = MsoParagraphAlignment.msoAlignCenter;
                            }
                            break;
                        case Modules.TimelineWizard.TextPosition.Left:
                            valign = MsoVerticalAnchor.msoAnchorMiddle;
                            align = MsoParagraphAlignment.msoAlignRight;
                            // The text is right-aligned, and the right margin exceeds the shape
                            // width so its right edge lands half a font size left of the shape.
                            // Width 100 and font 10 give 105, or 102.5 for an arrow or chevron.
                            marginRight = width + defaultFontSize / 2;
                            if (item.ArrowOrChevron) marginRight -= defaultFontSize / 4;
                            // With a triangle, a bottom margin of half the height raises the
                            // vertical middle of the text.
                            if (item.MilestoneTriangle) marginBottom = height / 2;
                            break;
                        case Modules.TimelineWizard.TextPosition.Right:
                            valign = MsoVerticalAnchor.msoAnchorMiddle;
                            align = MsoParagraphAlignment.msoAlignLeft;
                            // This mirrors Left. Width 100 and font 10 give 105, or 107.5 for an
                            // arrow or chevron, so the text starts to the right of the shape.
                            marginLeft = width + (defaultFontSize / 2);
                            if (item.ArrowOrChevron) marginLeft += defaultFontSize / 4;
                            if (item.MilestoneTriangle) marginBottom = height / 2;
                            break;

                        case Modules.TimelineWizard.TextPosition.Center:
                            // The text stays inside the shape and only horizontal padding applies,
                            // with the same start and end break rules as Top and Bottom.
                            valign = MsoVerticalAnchor.msoAnchorMiddle;
                            if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Left)
                            {
                                align = MsoParagraphAlignment.msoAlignLeft;
                                marginLeft = defaultFontSize / 2;
                                if (item.StartBreak) marginLeft += (defaultFontSize / 2);
                            }
                            else if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Right)
                            {
                                align = MsoParagraphAlignment.msoAlignRight;
                                marginRight = defaultFontSize / 2;
                                if (item.EndBreak) marginRight += (defaultFontSize / 2);
                            }
                            else if (this.TextAlignment == Modules.TimelineWizard.TextAlignment.Center)
                            {
                                align = MsoParagraphAlignment.msoAlignCenter;
                            }
                            break;
                    }

                    // Check if text fits vertically in calendar and correct if not
                    float fit = this.FitTextRectInCalendar(textrange.BoundWidth, this.TextPosition);
                    // A positive result is handled by moving the text left, and a negative one by
                    // moving it right. For Top and Bottom, center alignment with a one-sided
                    // margin of twice the amount shifts the text by exactly that amount: fit 15
                    // gives marginRight 30, moving centered text 15 left.
                    if (fit > 0)
                    {
                        marginLeft = 0;

                        if (this.TextPosition == Modules.TimelineWizard.TextPosition.Top || this.TextPosition == Modules.TimelineWizard.TextPosition.Bottom)
                        {
                            align = MsoParagraphAlignment.msoAlignCenter;
                            marginRight = fit * 2;
                        }
                        else if (this.TextPosition == Modules.TimelineWizard.TextPosition.Right && this.FitTextRectInCalendar(textrange.BoundWidth, Modules.TimelineWizard.TextPosition.Left) == 0)
                        {
                            // A Right label switches to the left side when the Left check returns
                            // 0. A right margin of width + 1 puts its right edge just left of the
                            // shape.
                            align = MsoParagraphAlignment.msoAlignRight;
                            marginRight = width + 1;
                        }
                    }
                    else if (fit < 0)
                    {
                        marginRight = 0;

                        if (this.TextPosition == Modules.TimelineWizard.TextPosition.Top || this.TextPosition == Modules.TimelineWizard.TextPosition.Bottom)
                        {
                            align = MsoParagraphAlignment.msoAlignCenter;
                            // A fit of -15 gives marginLeft 30, which moves centered text 15 to
                            // the right.
                            marginLeft = -fit * 2;
                        }
                        else if (this.TextPosition == Modules.TimelineWizard.TextPosition.Left && this.FitTextRectInCalendar(textrange.BoundWidth, Modules.TimelineWizard.TextPosition.Right) == 0)
                        {
                            // A Left label switches to the right side when the Right check returns
                            // 0, starting 4 units past the shape's right edge.
                            align = MsoParagraphAlignment.msoAlignLeft;
                            marginLeft = width + 4;
                        }
                    }

                    // Ausrichtung
                    if (valign != MsoVerticalAnchor.msoVerticalAnchorMixed && textframe.VerticalAnchor != valign) textframe.VerticalAnchor = valign;
                    // Anchor and alignment are written only when a case chose them and they differ
                    // from the current frame values.
                    if (align != MsoParagraphAlignment.msoAlignMixed && paragraphformat.Alignment != align) paragraphformat.Alignment = align;

                    // Each margin is written only when it differs by more than 0.1. Margins are
                    // applied before the rect update so that TextRect reflects the final layout.
                    if (Math.Abs(textframe.MarginLeft - marginLeft) > 0.1) textframe.MarginLeft = marginLeft;
                    if (Math.Abs(textframe.MarginRight - marginRight) > 0.1) textframe.MarginRight = marginRight;
                    if (Math.Abs(textframe.MarginTop - marginTop) > 0.1) textframe.MarginTop = marginTop;
                    if (Math.Abs(textframe.MarginBottom - marginBottom) > 0.1) textframe.MarginBottom = marginBottom;

                    // Update Rects
                    UpdateRects();

                    // If SetShortText returns true for this range and fit, the side placements
                    // just computed by UpdateRects are discarded.
                    if (this.SetShortText(textrange, fit))
                    {
                        RectLeft = new RectangleF();
                        RectRight = new RectangleF();
                    }

                }
            } catch(Exception e) {
                // Any COM or layout error is logged and not rethrown. The finally block still
                // releases the wrappers, in reverse order of acquisition.
                UiHelpers.LogError(e);
            } finally {
                if (bullet != null) Marshal.ReleaseComObject(bullet);
                if (paragraphformat != null) Marshal.ReleaseComObject(paragraphformat);
                if (textrange != null) Marshal.ReleaseComObject(textrange);
                if (textframe != null) Marshal.ReleaseComObject(textframe);
            }
        }
        /// <summary>
        /// Schriftfarbe ermitteln
        /// </summary>
        /// <param name="tr"></param>
        public void SetColor(TextRange2 tr)
        {
            // Schriftfarbe lesen und in Labeleigenschaft ablegen
            if (this.TextPosition != Modules.TimelineWizard.TextPosition.Center) return;

            // Only Center labels reach this point; for other positions the method returns earlier
            // and Color keeps its previous value.
            Font2 shapeFont = null;
            Microsoft.Office.Core.FillFormat fillFormat = null;
            Microsoft.Office.Core.ColorFormat colorFormat = null;

            try
            {
                // Textrange in HEX
                String sRange = String.Empty;
                // xml für gewählten Schrifttyp ermitteln
                XmlElement xType = (XmlElement)this.Timeline.Layout.CalendarElements[item.ShapeType].SelectSingleNode("font");

                // Bei gestrichelten Formen Farbe aus dem color-Attribut lesen
                if (item.ShapeType == ShapeType.BarDashed || item.ShapeType == ShapeType.ArrowDashed || item.ShapeType == ShapeType.ChevronDashed)
                {
                    // Dashed shapes take their text color from the color attribute of the font
                    // element in the layout entry for their shape type.
                    sRange = xType.GetAttribute("color");
                }
                // Farbe laden und bei Bedarf setzen
                else
                {
                    // Other shapes scan the layout colors for values shaped "A!B". If A equals
                    // item.Color.ToString(), B becomes the color string. Values without '!' are
                    // skipped, and the first match wins.
                    foreach (TimelineColor t in this.Timeline.Layout.Colors)
                    {
                        string value = t.Value;
                        if (value.Contains("!"))
                        {
                            // Color ID and item ID are splitted
                            string[] ss = value.Split('!');

                            // Check if selected item color is found
                            if (ss[0] == item.Color.ToString())
                            {
                                sRange = ss[1];
                                break;
                            }
                        }
                    }
                }

                // HEX-Code an Textrange dranhängen
                shapeFont = tr.Font;
                // The chain Font, Fill, ForeColor is held in separate variables so that each COM
                // wrapper can be released in the finally block.
                fillFormat = shapeFont.Fill;
                colorFormat = fillFormat.ForeColor;

                if (!String.IsNullOrEmpty(sRange))
                {
                    // The color is assigned only when the range's RGB differs from the parsed
                    // layout color.
                    if (colorFormat.RGB != ColorHelpers.ToRgb(ColorHelpers.FromHtml(sRange)))
                    {
                        FormatHelpers.AssignColor(colorFormat, sRange, null, false);
                    }
                }
                else if (String.IsNullOrEmpty(sRange))
                {
                    // With no layout color, black or white is chosen by contrast with the item's
                    // own color.
                    String color = ColorHelpers.ToHtml(ContrastColor(item.Color.Color));
                   FormatHelpers.AssignColor(colorFormat, color, null, false);

                }

                // Color records the RGB actually present in the range after any assignment, so it
                // also reflects a color left unchanged.
                Color = ColorHelpers.FromRgb(colorFormat.RGB);

            }
            catch (Exception e)
            {
                // Errors are logged, and Color may then remain at its previous value.
                UiHelpers.LogError(e);
            }
            finally
            {
                if (colorFormat != null) Marshal.ReleaseComObject(colorFormat);
                if (fillFormat != null) Marshal.ReleaseComObject(fillFormat);
                if (shapeFont != null) Marshal.ReleaseComObject(shapeFont);
            }
        }

        private Color ContrastColor(Color iColor)
        {
            // Weighted brightness using the Rec. 601 luma weights, scaled to 0..1. Red (255,0,0)
            // gives 0.299, which chooses white; yellow (255,255,0) gives 0.886, which chooses
            // black.
            double intensity = (0.299 * iColor.R + 0.587 * iColor.G + 0.114 * iColor.B) / 255;
            return intensity > 0.5 ? Color.Black : Color.White;
        }

        private bool FitText(TextRange2 tr)
        {

            // Text fits inside the shape only for timespan items, with one font size of horizontal
            // slack. Font 10, text width 85 and shape width 100: 95 ≤ 100 fits, provided the
            // height also fits.
            return item.Timespan && tr.BoundWidth + Timeline.Settings.LabelFontSize <= Shape.Width && tr.BoundHeight <= Shape.Height;
        }

        private bool FitTextH(TextRange2 tr)
        {
            // This is the width-only version of FitText. It decides whether slot placements above
            // and below the shape are offered.
            return item.Timespan && tr.BoundWidth + Timeline.Settings.LabelFontSize <= Shape.Width;
        }

        /// <summary>
        /// Rebuilds TextRect from the frame's current bounds and recomputes every candidate
        /// placement for this label.
        /// </summary>
        public void UpdateRects()
        {
            if (item.Shape == null) return;

            // Everything is reset first, so a placement that is not recomputed below, or is lost
            // to an exception, reads as empty.
            TextRect = new RectangleF();
            RectTop = new RectangleF();
            RectBottom = new RectangleF();
            RectLeft = new RectangleF();
            RectRight = new RectangleF();

            RectCenterLeft = new RectangleF();
            RectCenterCenter = new RectangleF();
            RectCenterRight = new RectangleF();
            RectTopLeft = new RectangleF();
            RectTopCenter = new RectangleF();
            RectTopRight = new RectangleF();
            RectBottomLeft = new RectangleF();
            RectBottomCenter = new RectangleF();
            RectBottomRight = new RectangleF();

            TextFrame2 textframe = null;
            TextRange2 textrange = null;
            try
            {
                textframe = Shape.TextFrame2;
                textrange = textframe.TextRange;

                TextRect = new RectangleF(textrange.BoundLeft, textrange.BoundTop, textrange.BoundWidth, textrange.BoundHeight);

                // Global milestone lines and braces get no candidates, only TextRect.
                if (!item.MilestoneLineGlobal && item.ShapeType != ShapeType.Brace)
                {
                    // Text containing "[...]" is passed as short text, which suppresses the Left
                    // and Right side candidates.
                    this.CalculatePossibleRects(this.FitText(textrange), this.FitTextH(textrange), (textrange.Text.Contains("[...]")));
                }
            }
            catch(Exception e) {
                UiHelpers.LogError(e);
            }
            finally
            {
                if (textrange != null) Marshal.ReleaseComObject(textrange);
                if (textframe != null) Marshal.ReleaseComObject(textframe);
            }
        }

        /// <summary>
        /// Derives candidate rectangles from TextRect and the item shape. Exceptions are swallowed,
        /// which can leave only some rects set.
        /// </summary>
        public void CalculatePossibleRects(bool fitText, bool fitTextH, bool shortText = false)
        {
            try
            {
                float defaultFontSize = Timeline.Settings.LabelFontSize;

                // Textgröße
                float iTWidth = TextRect.Width;
                // Both sizes come from TextRect, so UpdateRects or UpdateMilestoneGlobalLayer must
                // have set it first.
                float iTHeight = TextRect.Height;

                // insgesamt benötigter Platz
                SizeF sizeTotal = new SizeF(iTWidth, iTHeight);

                // zentriert über der Form
                float iTop = this.TimelineItem.Shape.Top + (this.TimelineItem.Shape.Height - iTHeight) / 2;
                // iTop centers the text vertically on the shape, and iHoL centers it horizontally.
                // Shape left 50, width 100 and text width 40 give iHoL 80.
                float iHoL = this.TimelineItem.Shape.Left + (this.TimelineItem.Shape.Width - iTWidth) / 2;

                // relativ verteilter Platz horizontal
                float offset = (this.TimelineItem.Shape.Width - defaultFontSize) / 3;

                // The shape width minus one font size is split into three equal slots. Width 100
                // and font 10 give offset 30.
                float iDiffL = offset;
                float iDiffC = offset;
                float iDiffR = offset;

                // Werte für die Y-Position
                float iOben = this.TimelineItem.Shape.Top - TextRect.Height - 1;
                // iOben places the text 1 unit above the shape, and iUnten places it 1 unit below.
                float iUnten = this.TimelineItem.Shape.Top + this.TimelineItem.Shape.Height + 1;

                if (this.TextPosition == TextPosition.Center)
                {
                    // The slot matching the current alignment is as wide as the text, and the
                    // other two share the rest. Width 100, font 10 and text 40 give offsetC 25;
                    // with Left alignment the slots are 40, 25, 25, totalling 90.
                    float offsetC = (Shape.Width - defaultFontSize - TextRect.Width) / 2;
                    iDiffL = this.TextAlignment == Modules.TimelineWizard.TextAlignment.Left ? iTWidth : offsetC;
                    iDiffC = this.TextAlignment == Modules.TimelineWizard.TextAlignment.Center ? iTWidth : offsetC;
                    iDiffR = this.TextAlignment == Modules.TimelineWizard.TextAlignment.Right ? iTWidth : offsetC;
                }

                // Slots start at iAnf (shape left plus half a font size) and follow one another at
                // iAnf, iAnf+iDiffL and iAnf+iDiffL+iDiffC, on the rows iTop, iOben and iUnten.
                SizeF sizeL = new SizeF(iDiffL, iTHeight);
                SizeF sizeC = new SizeF(iDiffC, iTHeight);
                SizeF sizeR = new SizeF(iDiffR, iTHeight);

                // linke Position der Laufleiste
                float iAnf = Shape.Left + (defaultFontSize / 2);

                // Position links
                PointF pLeft = new PointF(iAnf, iTop);

                // Position zentriert links
                PointF pZL = new PointF(iAnf + iDiffL, iTop);

                // Position zentriert mitte
                PointF pZM = new PointF(iAnf + iDiffL + iDiffC, iTop);

                // Position oberhalb
                PointF pTL = new PointF(iAnf, iOben);

                // Position oberhalb zentriert links
                PointF pTZL = new PointF(iAnf + iDiffL, iOben);

                // Position oberhalb zentriert mitte
                PointF pTZM = new PointF(iAnf + iDiffL + iDiffC, iOben);

                // Position unterhalb
                PointF pBL = new PointF(iAnf, iUnten);

                // Position unterhalb zentriert links
                PointF pBZL = new PointF(iAnf + iDiffL, iUnten);

                // Position unterhalb zentriert mitte
                PointF pBZM = new PointF(iAnf + iDiffL + iDiffC, iUnten);

                // Side placements are offered only for full text, not for shortened text.
                if (!shortText)
                {
                    // linke Textpositionierung (left, top, center, bottom)
                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Left)
                    {
                        // The text goes 2 units left of the shape, vertically centered. It is
                        // dropped entirely, not moved, when it leaves the calendar column.
                        RectLeft = new RectangleF(new PointF(this.TimelineItem.Shape.Left - TextRect.Width - 2, iTop), sizeTotal);

                        if (this.NoFitPossibleRectInCalendar(RectLeft))
                        {


                            RectLeft = new RectangleF();
                        }


                    }

                    // rechte Textpositionierung (left, top, center, bottom)
                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Right)
                    {
                        // The text goes 2 units right of the shape, and is dropped when it leaves
                        // the calendar column.
                        RectRight = new RectangleF(new PointF(this.TimelineItem.Shape.Left + this.TimelineItem.Shape.Width + 2, iTop), sizeTotal);
                        if (this.NoFitPossibleRectInCalendar(RectRight))
                        {

                            RectRight = new RectangleF();
                        }
                    }
                }

                // When the width fits, the shape is offered as three slots on each row. Otherwise
                // one whole-width rect is offered above and one below.
                if (fitTextH)
                {
                    // Textpositionierung ThinCenter
                    if (fitText)
                    {
                        // Slots inside the shape also require the height to fit. The slot matching
                        // the current position and alignment is skipped.
                        if (this.TextPosition != Modules.TimelineWizard.TextPosition.Center ||
                            this.TextAlignment != Modules.TimelineWizard.TextAlignment.Left)
                        {
                            RectCenterLeft = new RectangleF(pLeft, sizeL);
                        }

                        if (this.TextPosition != Modules.TimelineWizard.TextPosition.Center ||
                            this.TextAlignment != Modules.TimelineWizard.TextAlignment.Center)
                        {
                            RectCenterCenter = new RectangleF(pZL, sizeC);
                        }

                        if (this.TextPosition != Modules.TimelineWizard.TextPosition.Center ||
                            this.TextAlignment != Modules.TimelineWizard.TextAlignment.Right)
                        {
                            RectCenterRight = new RectangleF(pZM, sizeR);
                        }
                    }

                    // Slots above and below need only the horizontal fit. The current Top or
                    // Bottom slot is skipped in the same way.
                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Top ||
                        this.TextAlignment != Modules.TimelineWizard.TextAlignment.Left)
                    {
                        RectTopLeft = new RectangleF(pTL, sizeL);
                    }

                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Top ||
                        this.TextAlignment != Modules.TimelineWizard.TextAlignment.Center)
                    {
                        RectTopCenter = new RectangleF(pTZL, sizeC);
                    }

                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Top ||
                        this.TextAlignment != Modules.TimelineWizard.TextAlignment.Right)
                    {
                        RectTopRight = new RectangleF(pTZM, sizeR);
                    }

                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Bottom ||
                        this.TextAlignment != Modules.TimelineWizard.TextAlignment.Left)
                    {
                        RectBottomLeft = new RectangleF(pBL, sizeL);
                    }

                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Bottom ||
                        this.TextAlignment != Modules.TimelineWizard.TextAlignment.Center)
                    {
                        RectBottomCenter = new RectangleF(pBZL, sizeC);
                    }

                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Bottom ||
                        this.TextAlignment != Modules.TimelineWizard.TextAlignment.Right)
                    {
                        RectBottomRight = new RectangleF(pBZM, sizeR);
                    }
                }
                else
                {
                    // Textpositionierung Top
                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Top)
                    {
                        // Unlike the side rects, this one is moved to fit inside the calendar
                        // instead of being discarded.
                        RectTop = new RectangleF(new PointF(iHoL, iOben), sizeTotal);
                        RectTop = GetPossibleRectInCalendar(RectTop);
                    }

                    // Textpositionierung Bottom
                    if (this.TextPosition != Modules.TimelineWizard.TextPosition.Bottom)
                    {
                        RectBottom = new RectangleF(new PointF(iHoL, iUnten), sizeTotal);
                        RectBottom = GetPossibleRectInCalendar(RectBottom);

                    }
                }
            }
            catch { }
        }



        /// <summary>
        /// Right overflow is checked first. Column right 500, rect left 480 and width 40 give left
        /// 460. A rect wider than the column ends up starting left of the column.
        /// </summary>
        private RectangleF GetPossibleRectInCalendar(RectangleF rect)
        {
            if(rect.Left + rect.Width > Timeline.CalendarColumn.Right)
            {
                return new RectangleF(Timeline.CalendarColumn.Right - rect.Width, rect.Top, rect.Width, rect.Height);
            } else if(rect.Left < Timeline.CalendarColumn.Left)
            {
                return new RectangleF(Timeline.CalendarColumn.Left, rect.Top, rect.Width, rect.Height);
            }
            return rect;
        }

        private bool NoFitPossibleRectInCalendar(RectangleF rect)
        {
            // True when any part of the rect lies horizontally outside the calendar column.
            // Vertical position is not checked.
            return rect.Left + rect.Width > Timeline.CalendarColumn.Right || rect.Left < Timeline.CalendarColumn.Left;
        }
        

        /// <summary>
        /// Textrectangle des globalen Meilensteinlabels aktualisieren
        /// </summary>
        public void UpdateMilestoneGlobalLayer()
        {
            // Global milestone labels are laid out here instead of in Update. Shape is refreshed
            // from the item first.
            if (item.Shape == null) return;

            Shape = item.Shape;

            TextFrame2 textframe = null;
            TextRange2 textrange = null;
            try
            {
                textframe = Shape.TextFrame2;
                textrange = textframe.TextRange;

                // Responsive offset
                if (item.HasText)
                {
                    // The text is pushed below the shape by its height plus twice LabelTop. Height
                    // 20 and LabelTop 5 give 30, or 20 with a milestone triangle.
                    textframe.MarginTop = Shape.Height + item.LabelTop * 2;
                    if (item.MilestoneTriangle)
                    {
                        textframe.MarginTop -= Shape.Height * 0.5f;
                    }
                }

                // TextRect is captured after the margin change, so it reflects the new vertical
                // position.
                TextRect = new RectangleF(textrange.BoundLeft, textrange.BoundTop, textrange.BoundWidth, textrange.BoundHeight);

                if (item.LabelBottomLine != null)
                {
                    // The bottom line is placed under the last timeline row, offset by the item
                    // height, LabelTop and LabelHeight. Any error in this method is silently
                    // ignored.
                    item.LabelBottomLine.Top = Timeline.Rows.Last().Bottom + item.Height + item.LabelTop + item.LabelHeight;
                }
            }
            catch
            {
            }
            finally
            {
                // The range is released before the frame it came from, as in the other methods.
                if (textrange != null) Marshal.ReleaseComObject(textrange);
                if (textframe != null) Marshal.ReleaseComObject(textframe);
            }
        }

        #region Drag & Drop
        public Boolean IsMove { get; set; }
        public DestRect Dest { get; set; }
        #endregion
    }
}
