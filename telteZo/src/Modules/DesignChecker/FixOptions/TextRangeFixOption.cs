/*
 * Fix option carrying replacement text and flags; a user-set CustomText overrides the text, and
 * the Delete flag becomes the third base argument.
 */
namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class TextRangeFixOption : FixOption
    {
        private string text;

        public string Text
        { 
            // A non-null CustomText wins even when it is empty; FooterTextFinding treats a null
            // result as hiding the footer.
            get => CustomText ?? text; 
        }

        public string CustomText
        {
            get;
            set;
        }

        public Flags Flags
        {
            get;
            private set;
        }

        public TextRangeFixOption(string label, bool autoFix, string text, Flags flags = Flags.None) : base(label, autoFix, flags.HasFlag(Flags.Delete))
        {
            this.text = text;
            this.Flags = flags;
        }

        public override string ToString()
        {
            // With any flag set, the label is shown instead of the raw text.
            return Flags == Flags.None ? text : Label;
        }
    }
}
