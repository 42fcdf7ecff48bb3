/*
 * A finding whose fix replaces the text of a range. The original text is recorded at construction
 * and restored by Undo. The highlight handles empty ranges by marking a zero-width spot next to a
 * neighboring character, and flags an error when the range cannot be read.
 */
using System;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class TextRangeFinding : Finding
    {
        public OfficeTextRange TextRange { get; private set; }
        /// <summary>
        /// The text as found. Undo writes it back, and highlights compare an option's text against
        /// it.
        /// </summary>
        public string Text { get; private set; }

        public TextRangeFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, string label, string description)
            : base(rule, msld, label, description)
        {
            TextRange = tr;
            Text = tr.Text;
        }

        /// <summary>
        /// Only a TextRangeFixOption replaces the text and calls base.Fix.
        /// </summary>
        public override void Fix(FixOption option)
        {
            TextRangeFixOption opt = option as TextRangeFixOption;
            if (opt != null)
            {
                TextRange.Text = opt.Text;
                base.Fix(option);
            }
        }

        public override void Undo()
        {
            TextRange.Text = Text;
            base.Undo();
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            // -1 stays in place when reading the length throws, and that case leads to the error
            // branch below.
            int length = -1;
            try
            {
                length = TextRange.TextRange.Length;
            }
            catch { }
            if (length > 0)
                highlight.Update(TextRange);
            else if (length == 0)
            {
                // Instead of highlighting text range itself, highlight next (or previous) text range.
                PowerPoint.TextFrame2 tf = TextRange.TextRange.Parent;
                // The parent frame's whole text range is used to find a character next to the
                // empty range.
                Office.TextRange2 tr = tf.TextRange;
                // Uses the character at the empty range's start when that position lies within the
                // frame's text, and draws the marker at its left edge. Otherwise it uses the
                // previous character and draws the marker at its right edge. For a frame of length
                // 10 and Start 11, character 10 is used. In an empty frame with Start 1, neither
                // branch runs and nothing is drawn.
                if (TextRange.TextRange.Start <= tr.Length)
                {
                    OfficeTextRange otr = new OfficeTextRange(tr.Characters[TextRange.TextRange.Start, 1], TextRange.IsTitle, TextRange.TableShape, false);
                    highlight.Update(otr.BoundLeft, otr.BoundTop, 0, otr.BoundHeight, false);
                    otr.Dispose();
                }
                else if (TextRange.TextRange.Start > 1)
                {
                    OfficeTextRange otr = new OfficeTextRange(tr.Characters[TextRange.TextRange.Start - 1, 1], TextRange.IsTitle, TextRange.TableShape, false);
                    highlight.Update(otr.BoundLeft + otr.BoundWidth, otr.BoundTop, 0, otr.BoundHeight, false);
                    otr.Dispose();
                }
                // Releases the COM references obtained here. The temporary OfficeTextRange objects
                // are disposed above.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(tr);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
            }
            else
            {
                // Something seriously wrong -> error
                highlight.Error = true;
                // The error is marked on both the highlight and its finding.
                highlight.Finding.Error = true;
            }
            // The border is green when the option's text equals the original text, and red
            // otherwise. This comparison runs after every branch above.
            TextRangeFixOption option = highlight.Object as TextRangeFixOption;
            if (option != null)
                highlight.BorderColor = (option.Text == Text)
                    ? telteZo.Modules.DesignChecker.Highlight.BORDER_GREEN
                    : telteZo.Modules.DesignChecker.Highlight.BORDER_RED;
        }

        public override string ToString()
        {
            return TextRange.Text;
        }

        /// <summary>
        /// Disposes the owned range if it is set.
        /// </summary>
        public override void Dispose()
        {
            if (TextRange != null)
                TextRange.Dispose();
        }
    }
}
