using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    /// <summary>
    /// Finding of a colour that is not allowed: a shape's fill or line, a text range's font or a
    /// bullet. The fix writes the chosen allowed colour, the undo the colour found.
    /// </summary>
    public class ColorFinding : Finding
    {
        public int RGB { get; private set; }
        public FillLineFont FillLineFont { get; private set; }
        public PowerPointShape Shape { get; private set; }
        public OfficeTextRange TextRange { get; private set; }

        private PowerPointColorFormat shapeColor;
        private OfficeColorFormat textColor;
        private OfficeColorFormat original;
        private bool disposeTextRange;

        public ColorFinding(Rule rule, PowerPointSlide msld, PowerPointShape shape, PowerPointColorFormat color, FillLineFont fillLineFont, string label)
            : base(rule, msld, label, "")
        {
            Shape = shape;
            shapeColor = color;
            FillLineFont = fillLineFont;
            RGB = color.RGB;
            original = Copy(color.Type, color.RGB, color.ObjectThemeColor);
        }

        /// <summary>
        /// A text range (or a paragraph, for its bullet) in the given colour; the colour written
        /// is that of the range's font, or the given one when the range is a paragraph.
        /// </summary>
        public ColorFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, OfficeColorFormat color, FillLineFont fillLineFont, string label, string description, bool disposeTextRange)
            : base(rule, msld, label, description)
        {
            TextRange = tr;
            textColor = tr is OfficeParagraph ? color : tr.Font.Fill.ForeColor;
            FillLineFont = fillLineFont;
            RGB = color.RGB;
            original = Copy(color.Type, color.RGB, color.ObjectThemeColor);
            this.disposeTextRange = disposeTextRange;
        }

        private static OfficeColorFormat Copy(MsoColorType type, int rgb, MsoThemeColorIndex theme)
        {
            return type == MsoColorType.msoColorTypeScheme ? new OfficeColorFormat(theme, FillLineFont.All, false) : new OfficeColorFormat(rgb, FillLineFont.All, false, "");
        }

        private void Write(OfficeColorFormat color)
        {
            if (shapeColor != null) color.Apply(shapeColor);
            else color.Apply(textColor);
        }

        public override void Fix(FixOption option)
        {
            if (option is ColorFixOption opt)
            {
                Write(opt.ColorFormat);
                base.Fix(option);
            }
        }

        public override void Undo()
        {
            Write(original);
            base.Undo();
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            if (Shape != null) highlight.Update(Shape);
            else highlight.Update(TextRange);
        }

        public override string ToString()
        {
            return TextRange != null ? TextRange.Text : Label;
        }

        public override void Dispose()
        {
            if (disposeTextRange && TextRange != null)
            {
                TextRange.Dispose();
            }
        }
    }
}
