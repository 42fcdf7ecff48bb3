/*
 * Fix option holding a target font size; ToString shows it in points, so a size of 12 displays as
 * "12 pt".
 */
namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class FontSizeFixOption : FixOption
    {
        public float Size
        {
            get;
            private set;
        }

        public FontSizeFixOption(string label, bool autoFix, float size) : base(label, autoFix, false)
        {
            Size = size;
        }

        public override string ToString()
        {
            return $"{Size} pt";
        }
    }
}
