using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    /// <summary>
    /// Finding of a text range that is underlined.
    /// </summary>
    public class FontUnderlineFinding : Finding
    {
        public OfficeTextRange TextRange
        {
            get;
            private set;
        }

        /// <summary>
        /// The underline found, written back by the undo.
        /// </summary>
        public MsoTextUnderlineType UnderlineStyle
        {
            get;
            private set;
        }

        public FontUnderlineFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, string label) : base(rule, msld, label, null)
        {
            TextRange = tr;
            // Read before any fix runs, so Undo writes back the original style rather than
            // msoNoUnderline.
            UnderlineStyle = tr.Font.UnderlineStyle;
        }

        /// <summary>
        /// Every option removes the underline the same way.
        /// </summary>
        public override void Fix(FixOption option)
        {
            TextRange.Font.UnderlineStyle = MsoTextUnderlineType.msoNoUnderline;
            base.Fix(option);
        }

        public override void Undo()
        {
            // Restores the style captured at construction, whatever the range holds at the time of
            // the undo.
            TextRange.Font.UnderlineStyle = UnderlineStyle;
            base.Undo();
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(TextRange);
        }

        public override string ToString()
        {
            return TextRange.Text;
        }

        public override void Dispose()
        {
            // A null TextRange is skipped, so Dispose does nothing in that case.
            if (TextRange != null)
            {
                TextRange.Dispose();
            }
        }
    }
}
