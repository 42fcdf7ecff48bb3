/*
 * Reports the text of a shape without tying it to a slide, so the base slide is null. Fix replaces
 * the whole text with the option's text and tags the shape. Undo writes back the text read at
 * construction.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class CopyrightTextFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }
        public OfficeTextRange TextRange { get; private set; }
        public string Text { get; private set; }

        public CopyrightTextFinding(Rule rule, Shape shp, string label, string description = null)
            : base(rule, null, label, description)
        {
            // Wraps the raw shape in a PowerPointShape with a false flag; Dispose below disposes
            // this wrapper.
            Shape = new PowerPointShape(shp, false);
            TextRange = Shape.TextFrame.TextRange;
            Text = TextRange.Text;
        }

        public override void Fix(FixOption option)
        {
            var textOption = option as TextRangeFixOption;
            if (textOption != null)
            {
                TextRange.Text = textOption.Text;
                // Records on the shape, as a tag set to "1", that its text was set by a fix; Undo
                // does not remove this tag.
                Tags tags = null;
                try
                {
                    tags = Shape.Shape.Tags;
                    tags.Add("RENDAVO_CHECK_COPYRIGHTTEXT", "1");
                }
                finally
                {
                    // Releases the Tags COM object even when adding the tag throws.
                    if (tags != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
                }
                base.Fix(option);
            }
        }

        public override void Undo()
        {
            TextRange.Text = Text;
            base.Undo();
        }

        public override string ToString()
        {
            return TextRange.Text;
        }

        public override void Dispose()
        {
            Shape.Dispose();
        }
    }
}
