using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Findings
{
    /// <summary>
    /// Finding of Footer inconsistency.
    /// </summary>
    public class FooterTextFinding : Finding
    {
        /// <summary>
        /// True when the last fix hid the footer, so Undo can show it again.
        /// </summary>
        private bool deleted;

        /// <summary>
        /// Footer object with inconsistency.
        /// </summary>
        public PowerPointHeaderFooter Footer
        {
            get;
            private set;
        }

        /// <summary>
        /// The Footer Shape of PowerPoint Layout.
        /// </summary>
        public PowerPointShape FooterLayoutShape
        {
            get;
            private set;
        }

        /// <summary>
        /// The Footer Text.
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FooterTextFinding"/> class.
        /// </summary>
        /// <param name="rule">Rule which triggered the finding.</param>
        /// <param name="sld">Slide belonging to finding.</param>
        /// <param name="footer">Footer object with inconsistency.</param>
        /// <param name="footerShape">The Footer shape if exists, null if not.</param>
        /// <param name="footerLayoutShape">PowerPoint Layout Footer Shape.</param>
        /// <param name="label">Short description of inconsistency.</param>
        /// <param name="description">Long description of inconsistency.</param>
        public FooterTextFinding(Rule rule, PowerPointSlide sld, PowerPointHeaderFooter footer, PowerPointShape footerShape, PowerPointShape footerLayoutShape, string label, string description) : base(rule, sld, label, description)
        {
            Footer = footer;
            FooterLayoutShape = footerLayoutShape;
            // Null when the slide has no footer shape; Undo then hides the footer again.
            Text = footerShape?.TextRange.Text;
        }

        /// <summary>
        /// Calls the fix handler of the fix option, if provided.
        /// </summary>
        /// <param name="option">The fix option.</param>
        public override void Fix(FixOption option)
        {
            if (option is TextRangeFixOption tro)
            {
                // A null text means the chosen fix removes the footer.
                deleted = tro.Text == null;

                if (deleted)
                {
                    Footer.Visible = MsoTriState.msoFalse;
                }
                else
                {
                    // The footer is shown first so the new text can be seen.
                    if (Footer.Visible == MsoTriState.msoFalse)
                    {
                        Footer.Visible = MsoTriState.msoTrue;
                    }

                    Footer.Text = tro.Text;
                }

                base.Fix(option);
            }
        }

        /// <summary>
        /// Undoes any changes made by the fix handler of the fix option, if provided.
        /// </summary>
        public override void Undo()
        {
            // This runs before the text check so a footer that was only hidden is shown again with
            // its old text.
            if (deleted)
            {
                Footer.Visible = MsoTriState.msoTrue;
            }

            if (Text == null)
            {
                Footer.Visible = MsoTriState.msoFalse;
            }
            else
            {
                // Restores the text saved at construction.
                Footer.Text = Text;
            }

            base.Undo();
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            Microsoft.Office.Interop.PowerPoint.Shape shp = null;
            try
            {
                // Highlights the slide's own footer if there is one, else the layout's footer
                // shape.
                shp = GetFooterShape();
                if (shp != null)
                {
                    highlight.Update(shp);
                }
                else
                {
                    highlight.Update(FooterLayoutShape);
                }
            }
            finally
            {
                if (shp != null)
                {
                    Marshal.ReleaseComObject(shp);
                }
            }
        }

        /// <summary>
        /// Returns the slide's footer placeholder or null. The caller owns the result and must
        /// release it.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Shape GetFooterShape()
        {
            Microsoft.Office.Interop.PowerPoint.Shape ftr = null;
            Microsoft.Office.Interop.PowerPoint.Shapes shps = null;
            
            try
            {
                shps = Slide.Slide.Shapes;
                // Walks backwards from the last shape, so the topmost footer placeholder is found
                // first.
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
                            if (fmt.Type == PpPlaceholderType.ppPlaceholderFooter)
                            {
                                ftr = shape;
                                break;
                            }
                        }
                    }
                    catch
                    {   
                        // Shapes that fail to read are skipped; the finally block still releases
                        // them.
                        continue;
                    }
                    finally
                    {
                        if (fmt != null)
                        {
                            Marshal.ReleaseComObject(fmt);
                        }

                        // The found shape is kept alive for the caller; every other shape is
                        // released.
                        if (shape != null && shape != ftr)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }
            }
            catch
            {
                // If the collection fails, returns whatever was found so far, possibly null.
                return ftr;
            }
            finally
            {
                if (shps != null)
                {
                    Marshal.ReleaseComObject(shps);
                }
            }

            return ftr;
        }
    }
}
