/*
 * Lays out the text under a timeline shade's brace, placing the label in the brace shape's own
 * text frame. Update formats the font, replaces the text only when it changed, and pushes it below
 * the brace using the top margin. Asymmetric side margins then shift centered text back inside the
 * calendar. TextRect records the resulting bounds, and the shade's bottom text line is moved under
 * the text.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Highlights;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineShadeLabel : TimelineDynamicObjectLabel
    {
        public TimelineShade TimelineShade { get; private set; }

        /// <summary>
        /// Keeps a typed reference to the shade besides the base owner, so Update can reach Shape,
        /// ShapeBrace, the font and the current text.
        /// </summary>
        public TimelineShadeLabel(XmlElement xLabel, TimelineShade shade) : base(xLabel, shade)
        {
            TimelineShade = shade;
            Highlight = new TimelineShadeLabelHighlight(this);
        }

        /// <summary>
        /// Update label position, size and text.
        /// </summary>
        public override void Update()
        {
            // Both the shade body and its brace are needed; without either, the label is left as
            // it was.
            if (TimelineShade.Shape == null || TimelineShade.ShapeBrace == null) return;

            // The label's Shape is the shade body, while the text itself is written into
            // ShapeBrace's text frame.
            Shape = TimelineShade.Shape;

            TextFrame2 tf2 = null;
            TextRange2 tr2 = null;
            ParagraphFormat2 pF2 = null;
            BulletFormat2 bF2 = null;

            try
            {
                tf2 = TimelineShade.ShapeBrace.TextFrame2;
                tr2 = tf2.TextRange;
                pF2 = tr2.ParagraphFormat;
                bF2 = pF2.Bullet;

                if (bF2.Visible != MsoTriState.msoFalse) bF2.Visible = MsoTriState.msoFalse;
                TimelineFormatHelpers.FormatFont(tr2, TimelineShade.xFont, Timeline.Settings.LabelFontSize);

                // set Text
                var text = TimelineShade.CurrentText;
                // Text is replaced only when it differs, which avoids resetting run formatting on
                // every update.
                if (tr2.Text != text)
                {
                    tr2.Delete();
                    tr2.Text = text;
                }

                if (!string.IsNullOrWhiteSpace(tr2.Text))
                {
                    // TimelineText.UpdateLabelText is given the brace shape and the text range to
                    // process the label text.
                    var tlText = new TimelineText(text) { Shape = TimelineShade.ShapeBrace };
                    tlText.UpdateLabelText(tr2);

                    // set up textframe and paragraph format
                    if (pF2.FirstLineIndent != 0) pF2.FirstLineIndent = 0;
                    if (pF2.LeftIndent != 0) pF2.LeftIndent = 0;

                    if (tf2.HorizontalAnchor != MsoHorizontalAnchor.msoAnchorNone)
                        tf2.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;

                    if (tf2.VerticalAnchor != MsoVerticalAnchor.msoAnchorTop)
                        tf2.VerticalAnchor = MsoVerticalAnchor.msoAnchorTop;

                    // A top margin equal to the brace height puts the text just below the brace
                    // drawing. The 0.1 tolerance skips writes for float noise.
                    if (Math.Abs(tf2.MarginTop - TimelineShade.ShapeBrace.Height) > 0.1)
                        tf2.MarginTop = TimelineShade.ShapeBrace.Height;
                    if (tf2.MarginBottom != 0) tf2.MarginBottom = 0;

                    // set margins to center short texts
                    var alignment = MsoParagraphAlignment.msoAlignCenter;
                    float left = 0;
                    float right = 0;

                    // measure outside text for left and right margin
                    float sideWidth = FitTextRectInCalendar(tr2.BoundWidth, TextPosition);

                    // Centered text moves by half of any one-sided margin. Example: sideWidth 6
                    // sets a right margin of 12, so the text center shifts 6 points left;
                    // sideWidth -6 sets a left margin of 12 and shifts it right. A value of 0
                    // leaves both margins at 0.
                    if (sideWidth > 0)
                    {
                        left = 0;
                        alignment = MsoParagraphAlignment.msoAlignCenter;
                        right = (sideWidth * 2);
                    }
                    else if(sideWidth < 0)
                    {
                        right = 0;
                        alignment = MsoParagraphAlignment.msoAlignCenter;
                        left = -1 * (sideWidth * 2);
                    }

                    if (pF2.Alignment != alignment) pF2.Alignment = alignment;

                    if(Math.Abs(tf2.MarginLeft - left) > 0.1) tf2.MarginLeft = left;
                    if(Math.Abs(tf2.MarginRight - right) > 0.1) tf2.MarginRight = right;

                    // Measured after the margins are applied, so the bounds reflect the shifted
                    // text.
                    TextRect = new RectangleF(tr2.BoundLeft, tr2.BoundTop, tr2.BoundWidth, tr2.BoundHeight);
                    SetShortText(tr2, sideWidth);

                    // move milestone text line
                    if(TimelineShade.LabelBottomLine != null)
                        TimelineShade.LabelBottomLine.Top = TimelineShade.ShapeBrace.Top + TimelineShade.ShapeBrace.Height + tr2.BoundHeight;
                }
                else
                {
                    // An empty or whitespace-only label gets an empty rectangle, and its margins
                    // are left unchanged.
                    TextRect = new RectangleF();
                }

            }
            catch(Exception ex)
            {
                // Errors are logged and not rethrown; the finally block still releases the COM
                // objects, in reverse order of acquisition.
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (bF2 != null) Marshal.ReleaseComObject(bF2);
                if (pF2 != null) Marshal.ReleaseComObject(pF2);
                if (tr2 != null) Marshal.ReleaseComObject(tr2);
                if (tf2 != null) Marshal.ReleaseComObject(tf2);
            }
        }
    }
}
