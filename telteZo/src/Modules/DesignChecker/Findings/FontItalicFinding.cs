using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    /// <summary>
    /// Finding of a text range font that is italic.
    /// </summary>
    public class FontItalicFinding : Finding
    {
        /// <summary>
        /// Text range found to be italic; its font is kept for the fix and undo.
        /// </summary>
        public OfficeTextRange TextRange
        {
            get;
            private set;
        }

        public OfficeFont Font
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FontItalicFinding"/> class.
        /// </summary>
        /// <param name="rule">Rule which triggered the finding.</param>
        /// <param name="msld">Slide belonging to finding.</param>
        /// <param name="tr">PowerPoint TextRange object with inconsistency.</param>
        /// <param name="label">Short description of inconsistency.</param>
        /// <param name="description">Long description of inconsistency.</param>
        public FontItalicFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, string label, string description) : base(rule, msld, label, description)
        {
            TextRange = tr;
            Font = tr.Font;
        }

        /// <summary>
        /// Calls the fix handler of the fix option, if provided.
        /// </summary>
        /// <param name="option">The fix option.</param>
        public override void Fix(FixOption option)
        {
            // Every option removes italic the same way; the option only reaches the base class.
            Font.Italic = MsoTriState.msoFalse;
            base.Fix(option);
        }

        /// <summary>
        /// Undoes any changes made by the fix handler of the fix option, if provided.
        /// </summary>
        public override void Undo()
        {
            // Sets italic back to true on the whole range, not to any mixed state it may have had.
            Font.Italic = MsoTriState.msoTrue;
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

        /// <summary>
        /// The finding owns the text range and disposes it.
        /// </summary>
        public override void Dispose()
        {
            if (TextRange != null)
            {
                TextRange.Dispose();
            }
        }
    }
}
