/*
 * Turns a slide's slide-number placeholder off or on according to a fix option, and restores the
 * prior state on Undo. The constructor records whether the number was visible and whether the
 * existing number shape's text was empty. Fix hides the number for a delete option; otherwise it
 * makes sure the number ends up visible, toggling it off first when it is already shown. Undo
 * restores the recorded visibility and, when the text was empty, clears the text of the
 * placeholder found again on the slide. GetSlideNumberShape searches the slide's shapes from the
 * last index down and hands the matching COM shape to its caller, which releases it.
 */
using System.Runtime.InteropServices;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace telteZo.Modules.DesignChecker.Findings
{
    /// <summary>
    /// Finding of SlideNumber inconsistency.
    /// </summary>
    public class SlideNumberFinding : Finding
    {
        /// <summary>
        /// True only when a slide-number shape existed at construction and its text was the empty
        /// string.
        /// </summary>
        private bool empty;
        /// <summary>
        /// Visibility captured at construction; Undo assigns it back unchanged, whether it was true
        /// or false.
        /// </summary>
        private MsoTriState visible;

        /// <summary>
        /// SlideNumber object with inconsistency.
        /// </summary>
        public PowerPointHeaderFooter SlideNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// The SlideNumber Shape of PowerPoint Layout.
        /// </summary>
        public PowerPointShape SlideNumberLayoutShape
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlideNumberFinding"/> class.
        /// </summary>
        /// <param name="rule">Rule which triggered the finding.</param>
        /// <param name="sld">Slide belonging to finding.</param>
        /// <param name="slideNumber">SlideNumber object with inconsistency.</param>
        /// <param name="slideNumberShape">The SlideNumber shape if exists, null if not.</param>
        /// <param name="slideNumberLayoutShape">PowerPoint Layout SlideNumber Shape.</param>
        /// <param name="label">Short description of inconsistency.</param>
        /// <param name="description">Long description of inconsistency.</param>
        public SlideNumberFinding(Rule rule, PowerPointSlide sld, PowerPointHeaderFooter slideNumber, PowerPointShape slideNumberShape, PowerPointShape slideNumberLayoutShape, string label, string description = null) : base(rule, sld, label, description)
        {
            SlideNumber = slideNumber;
            SlideNumberLayoutShape = slideNumberLayoutShape;
            // With a null shape the comparison is null == "", which is false, so empty is set only
            // for an existing shape whose text is exactly "".
            empty = slideNumberShape?.TextRange.Text == string.Empty;
            visible = SlideNumber.Visible;
        }

        /// <summary>
        /// Calls the fix handler of the fix option, if provided.
        /// </summary>
        /// <param name="option">The fix option.</param>
        public override void Fix(FixOption option)
        {
            // A null option makes no change and also skips base.Fix.
            if (option != null)
            {
                if (option.Delete)
                {
                    SlideNumber.Visible = MsoTriState.msoFalse;
                }
                else
                {
                    // When the number is already visible, it is hidden first, so the assignment to
                    // msoTrue below always follows a hidden state.
                    if (SlideNumber.Visible == MsoTriState.msoTrue)
                    {
                        SlideNumber.Visible = MsoTriState.msoFalse;
                    }

                    SlideNumber.Visible = MsoTriState.msoTrue;
                }

                base.Fix(option);
            }
        }

        /// <summary>
        /// Undoes any changes made by the fix handler of the fix option, if provided.
        /// </summary>
        public override void Undo()
        {
            // Visibility is restored before the text, so that the placeholder looked up below can
            // be found when it was visible originally.
            SlideNumber.Visible = visible;
            if (empty)
            {
                Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                TextFrame2 tf2 = null;
                Microsoft.Office.Core.TextRange2 tr2 = null;
                try
                {
                    // The shape is looked up again rather than kept, and a null result skips the
                    // text reset.
                    shp = GetSlideNumberShape();
                    if (shp != null)
                    {
                        tf2 = shp.TextFrame2;
                        tr2 = tf2.TextRange;
                        // Writes an empty string into the placeholder, matching the empty text
                        // recorded at construction.
                        tr2.Text = string.Empty;
                    }
                }
                catch
                {}
                finally
                {
                    // The references are released from the innermost object outward: text range,
                    // text frame, then shape.
                    if (tr2 != null)
                    {
                        Marshal.ReleaseComObject(tr2);
                    }

                    if (tf2 != null)
                    {
                        Marshal.ReleaseComObject(tf2);
                    }

                    if (shp != null)
                    {
                        Marshal.ReleaseComObject(shp);
                    }
                }
            }

            // base.Undo runs even when the text reset failed or was skipped.
            base.Undo();
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            Microsoft.Office.Interop.PowerPoint.Shape shp = null;
            try
            {
                // When the slide has no slide-number placeholder, the layout's shape is
                // highlighted instead.
                shp = GetSlideNumberShape();
                if (shp != null)
                {
                    highlight.Update(shp);
                }
                else
                {
                    highlight.Update(SlideNumberLayoutShape); 
                }
            }
            finally
            {
                if (shp != null)
                {
                    // GetSlideNumberShape leaves its result unreleased, so the caller releases it
                    // here.
                    Marshal.ReleaseComObject(shp);
                }
            }
        }

        /// <summary>
        /// Returns the highest-indexed slide-number placeholder with a text frame, or null when
        /// there is none; the caller must release the returned shape.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Shape GetSlideNumberShape()
        {
            Microsoft.Office.Interop.PowerPoint.Shape shld = null;
            Microsoft.Office.Interop.PowerPoint.Shapes shps = null;

            try
            {
                shps = Slide.Slide.Shapes;
                // Shapes is 1-based, so the loop counts down from Count to 1 and stops at the
                // first match from the end.
                for (int i = shps.Count; i > 0; i--)
                {
                    Microsoft.Office.Interop.PowerPoint.Shape shape = null;
                    PlaceholderFormat fmt = null;
                    try
                    {
                        shape = shps[i];
                        if (shape.Type == MsoShapeType.msoPlaceholder &&
                            shape.HasTextFrame == MsoTriState.msoTrue)
                        {
                            fmt = shape.PlaceholderFormat;
                            if (fmt.Type == PpPlaceholderType.ppPlaceholderSlideNumber)
                            {
                                shld = shape;
                                break;
                            }
                        }
                    }
                    catch
                    {
                        // A COM error on one shape skips it; the finally block still releases that
                        // shape's references.
                        continue;
                    }
                    finally
                    {
                        if (fmt != null)
                        {
                            Marshal.ReleaseComObject(fmt);
                        }

                        // Every shape except the returned match is released in each pass.
                        if (shape != null && shape != shld)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }
            }
            catch
            {
                // If the Shapes collection itself fails, any match already found is still
                // returned.
                return shld;
            }
            finally
            {
                if (shps != null)
                {
                    Marshal.ReleaseComObject(shps);
                }
            }

            return shld;
        }
    }
}
