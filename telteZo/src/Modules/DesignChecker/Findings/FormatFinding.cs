/*
 * Reports a shape whose formatting differs from a preset and fixes it by applying the
 * FormatFixOption's XML through FormatWizard.ApplyPreset. No earlier formatting is stored.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using telteZo.Modules.FormatWizard;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class FormatFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }

        public FormatFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description)
            : base(rule, sld, label, description)
        {
            Shape = shp;

            // Undo is inherited from Finding and does nothing; NoUndo records that this finding
            // cannot be undone.
            NoUndo = true;
        }

        public override void Fix(FixOption option)
        {
            var formatOption = option as FormatFixOption;
            if (formatOption != null)
            {
                FormatWizard.FormatWizard.ApplyPreset(Shape.Shape, formatOption.Xml, false);

                base.Fix(option);
            }
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(Shape);
        }

        public override void Dispose()
        {
            //No action on purpose 
        }
    }
}
