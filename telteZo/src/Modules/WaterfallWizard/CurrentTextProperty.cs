/*
 * Holds one label's text and font size with its numeric settings (Plus, a value, a sum total, and
 * decimal counts for absolute and percent output) as a single copyable value type.
 */
namespace telteZo.Modules.WaterfallWizard
{
    public struct CurrentTextProperty
    {
        public string Text;
        public float FontSize;
        public int Plus;
        public double Value;
        public double SumTotal;
        public int DecimalsAbsolute;
        public int DecimalsPercent;

        /// <summary>
        /// Only the text and font size are required; the rest default to 1, 1.0, 1.0, 2 and 2.
        /// </summary>
        public CurrentTextProperty(
            string text,
            float fontSize,
            int plus = 1,
            double val = 1.0,
            double sumTotal = 1.0,
            int decimalsAbsolute = 2,
            int decimalsPercent = 2)
        {
            this.Text = text;
            this.FontSize = fontSize;
            this.Plus = plus;
            this.Value = val;
            this.SumTotal = sumTotal;
            this.DecimalsAbsolute = decimalsAbsolute;
            this.DecimalsPercent = decimalsPercent;
        }
    }
}
