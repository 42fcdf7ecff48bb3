/*
 * Fix option carrying a FontInfo whose own ToString supplies the display text; the third base
 * argument is always false.
 */
using telteZo.Modules.DesignChecker.Rules;

namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class FontFixOption : FixOption
    {
        public FontInfo FontInfo
        {
            get;
            private set;
        }

        public FontFixOption(string label, bool autoFix, FontInfo info) : base(label, autoFix, false)
        {
            this.FontInfo = info;
        }

        public override string ToString()
        {
            return this.FontInfo.ToString();
        }
    }
}
