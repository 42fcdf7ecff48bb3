/*
 * Fix option holding an OfficeArrowHeadFormat, set once in the constructor, whose own ToString
 * supplies the displayed text; the third base argument is always false.
 */
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class LineArrowHeadFixOption : FixOption
    {
        public OfficeArrowHeadFormat Format
        {
            get;
            private set;
        }

        public LineArrowHeadFixOption(string label, bool autoFix, OfficeArrowHeadFormat format) : base(label, autoFix, false)
        {
            this.Format = format;
        }

        public override string ToString()
        {
            return this.Format.ToString();
        }
    }
}
