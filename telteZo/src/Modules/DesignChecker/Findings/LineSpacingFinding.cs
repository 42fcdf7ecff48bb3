/*
 * A finding for line spacing on a text range. It keeps the range and the spacing format that was
 * found, applies an option's format on Fix, and reapplies the found format on Undo. Both the range
 * and the format are owned by the finding and disposed with it.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using System;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class LineSpacingFinding : Finding
    {
        public OfficeTextRange TextRange { get; private set; }
        /// <summary>
        /// The spacing found at detection time. Undo reapplies it, and UpdateHighlight compares
        /// options against it.
        /// </summary>
        public OfficeLineSpacingFormat Format { get; private set; }

        public LineSpacingFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, OfficeLineSpacingFormat format, string label, string description = null)
            : base(rule, msld, label, description)
        {
            TextRange = tr;
            Format = format;
        }

        /// <summary>
        /// Applies the option's format to the underlying Office range. Options of any other type
        /// are ignored.
        /// </summary>
        public override void Fix(FixOption option)
        {
            LineSpacingFixOption opt = option as LineSpacingFixOption;
            if (opt != null)
            {
                opt.Format.Apply(TextRange.TextRange);
                base.Fix(option);
            }
        }

        public override void Undo()
        {
            Format.Apply(TextRange.TextRange);
            base.Undo();
        }

        /// <summary>
        /// The border is green when the highlight's option format equals the recorded format under
        /// ==, and red otherwise. Highlights that carry no LineSpacingFixOption keep their border
        /// color.
        /// </summary>
        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(TextRange);
            LineSpacingFixOption option = highlight.Object as LineSpacingFixOption;
            if (option != null)
                highlight.BorderColor = (option.Format == Format)
                    ? telteZo.Modules.DesignChecker.Highlight.BORDER_GREEN
                    : telteZo.Modules.DesignChecker.Highlight.BORDER_RED;
        }

        /// <summary>
        /// Shows the range's text in lists of findings.
        /// </summary>
        public override string ToString()
        {
            return TextRange.Text;
        }

        /// <summary>
        /// Each owned object is disposed only if it is not null.
        /// </summary>
        public override void Dispose()
        {
            if (TextRange != null)
                TextRange.Dispose();
            if (Format != null)
                Format.Dispose();
        }
    }
}
