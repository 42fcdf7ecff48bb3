using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;

namespace telteZo.Modules.DesignChecker.Findings
{
    /// <summary>
    /// Finding of a text range in a font size that is not allowed.
    /// </summary>
    public class FontSizeFinding : Finding
    {
        public OfficeTextRange TextRange
        {
            get;
            private set;
        }

        /// <summary>
        /// The size found, written back by the undo.
        /// </summary>
        public float Size
        {
            get;
            private set;
        }

        private bool disposeTextRange;

        public FontSizeFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, string label, string description, bool disposeTextRange) : base(rule, msld, label, description)
        {
            TextRange = tr;
            Size = tr.Font.Size;
            this.disposeTextRange = disposeTextRange;
        }

        public override void Fix(FixOption option)
        {
            if (option is FontSizeFixOption opt)
            {
                TextRange.Font.Size = opt.Size;
                base.Fix(option);
            }
        }

        public override void Undo()
        {
            TextRange.Font.Size = Size;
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
        /// A range the rule made for the finding is disposed here; a shape's own range is not.
        /// </summary>
        public override void Dispose()
        {
            if (disposeTextRange && TextRange != null)
            {
                TextRange.Dispose();
            }
        }
    }
}
