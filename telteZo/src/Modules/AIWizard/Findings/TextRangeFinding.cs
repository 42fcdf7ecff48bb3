/*
 * Wraps a PowerPoint text range as a finding and carries the strings a translation pass keeps
 * around it. To place its overlay, UpdateHighlight activates the slide pane and chooses a frame
 * from the range length. A non-empty range uses its own bounds. An empty range inside the text
 * gets a zero-width bar at the character at its start, and one whose start lies past the frame's
 * text gets the containing shape. Any other outcome marks the overlay as failed.
 */
using Microsoft.Office.Core;
using telteZo.Helpers;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AIWizard.Findings
{
    public class TextRangeFinding : Finding
    {
        private Model.OfficeTextRange textRange;
        /// <summary>
        /// Assigning a new range also refreshes Text from the range's cached text.
        /// </summary>
        public Model.OfficeTextRange TextRange
        {
            get
            {
                return textRange;
            }
            set
            {
                textRange = value;
                Text = textRange.Text;
            }
        }

        public string Text { get; set; }

        public string SourceTextHtml { get; set; }

        public string TranslationHtml { get; set; }

        public string StartingWhiteSpaces { get; set; }

        public string TrailingWhiteSpaces { get; set; }

        public string ShapeName { get; set; }
        public bool DoTranslation { get; set; }

        public TextRangeFinding(int slideIndex, Model.OfficeTextRange tr)
            : base(slideIndex)
        {
            textRange = tr;
            Text = tr.Text;
            // Blank or whitespace-only text starts out excluded from translation.
            DoTranslation = !string.IsNullOrWhiteSpace(Text);
            TranslationHtml = string.Empty;
            StartingWhiteSpaces = string.Empty;
            TrailingWhiteSpaces = string.Empty;
            ShapeName = string.Empty;
        }

        public TextRangeFinding(int slideIndex, string shapeName, Model.OfficeTextRange tr)
            : this(slideIndex, tr)
        {
            ShapeName = shapeName;
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();

            // Stays -1 when reading the length throws, which skips both branches and ends in
            // Error.
            int textrangeLength = -1;

            try
            {
                textrangeLength = TextRange.TextRange.Length;
            }
            catch { }

            if (textrangeLength > 0)
            {
                highlight.Update(TextRange);
                return;
            }
            else if (textrangeLength == 0)
            {
                PPT.TextFrame2 parentFrame = null;
                TextRange2 frameRange = null;
                try
                {
                    parentFrame = TextRange.TextRange.Parent;
                    frameRange = parentFrame.TextRange;
                    // TextRange2 positions are one-based: in a frame holding "abc", an empty range
                    // at Start 2 takes character "b" and draws a bar at its left edge, while one
                    // at Start 4 lies past the text and falls to the shape branch.
                    if (TextRange.TextRange.Start <= frameRange.Length)
                    {
                        // The temporary wrapper keeps the title flag and table offset so its
                        // bounds shift like the original's, and it is disposed right after to
                        // release the character range.
                        var mtr = new Model.OfficeTextRange(frameRange.Characters[TextRange.TextRange.Start, 1], TextRange.IsTitle, TextRange.TableOffset);
                        highlight.Update(mtr.BoundLeft, mtr.BoundTop, 0, mtr.BoundHeight);
                        mtr.Dispose();
                        return;

                    }
                    else
                    {
                        PPT.Shape shp = null;
                        PPT.ShapeRange shpRa = null;
                        object parent = null;
                        try
                        {
                            parent = parentFrame.Parent;
                            // A text frame's parent may be a single shape or a shape range; for a
                            // range, its first shape is framed.
                            if (parent is PPT.Shape)
                            {
                                shp = (PPT.Shape)parentFrame.Parent;
                                highlight.Update(shp);
                                return;
                            }
                            else if (parent is PPT.ShapeRange)
                            {
                                shpRa = (PPT.ShapeRange)parentFrame.Parent;
                                shp = shpRa[1];
                                highlight.Update(shp);
                                return;
                            }
                            else
                            {
                                highlight.Error = true;
                                return;
                            }
                        }
                        finally
                        {
                            if (parent != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(parent);
                            if (shpRa != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shpRa);
                            if (shp != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                        }
                    }
                }
                finally
                {
                    if (frameRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(frameRange);
                    if (parentFrame != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(parentFrame);
                }
            }
            highlight.Error = true;
        }

        public override string ToString()
        {
            // Returns the wrapped range's cached text, which can differ from Text if Text was
            // assigned on its own.
            return TextRange.Text;
        }

        public override void Dispose()
        {
            if (textRange != null) textRange.Dispose();
            base.Dispose();
        }
    }
}
