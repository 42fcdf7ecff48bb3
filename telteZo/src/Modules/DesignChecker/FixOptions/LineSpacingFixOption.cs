/*
 * Fix option holding an OfficeLineSpacingFormat, set once in the constructor, whose own ToString
 * supplies the displayed text; the third base argument is always false.
 */
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class LineSpacingFixOption : FixOption
    {
        public OfficeLineSpacingFormat Format
        {
            get;
            private set;
        }

        public LineSpacingFixOption(string label, bool autoFix, OfficeLineSpacingFormat format) : base(label, autoFix, false)
        {
            this.Format = format;
        }

        public override string ToString()
        {
            return this.Format.ToString();
        }
    }
}
