using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;

namespace telteZo.Modules.DesignChecker.Findings
{
    /// <summary>
    /// Finding of an object inconsistency.
    /// </summary>
    public class CharacterSpacingFinding : Finding
    {
        /// <summary>
        /// Text range found to have non-zero character spacing; its font is kept for the fix and
        /// undo.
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

        public float Spacing
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CharacterSpacingFinding"/> class.
        /// </summary>
        /// <param name="rule">Rule which triggered the finding.</param>
        /// <param name="msld">Slide belonging to finding.</param>
        /// <param name="tr">PowerPoint TextRange object with inconsistency.</param>
        /// <param name="label">Short description of inconsistency.</param>
        /// <param name="description">Long description of inconsistency.</param>
        public CharacterSpacingFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, string label, string description) : base(rule, msld, label, description)
        {
            TextRange = tr;
            Font = tr.Font;
            // Original spacing, saved so Undo can restore it.
            Spacing = Font.Spacing;
        }

        /// <summary>
        /// Calls the fix handler of the fix option, if provided.
        /// </summary>
        /// <param name="option">The fix option.</param>
        public override void Fix(FixOption option)
        {
            // The fix always resets spacing to 0, whatever option is chosen.
            Font.Spacing = 0;
            base.Fix(option);
        }

        /// <summary>
        /// Undoes any changes made by the fix handler of the fix option, if provided.
        /// </summary>
        public override void Undo()
        {
            // Writes back the spacing read when the finding was made.
            Font.Spacing = Spacing;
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
        /// The finding owns the text range and releases it on dispose.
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
