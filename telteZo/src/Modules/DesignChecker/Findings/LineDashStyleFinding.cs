/*
 * A finding for a line's dash style. The style is recorded at construction, Fix sets the style
 * from the option, and Undo puts back the recorded style.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class LineDashStyleFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }

        /// <summary>
        /// The dash style read in the constructor, before any fix. Undo writes it back.
        /// </summary>
        private Office.MsoLineDashStyle dashStyle;

        public LineDashStyleFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description = null)
            : base(rule, sld, label, description)
        {
            Shape = shp;
            dashStyle = shp.Line.DashStyle;
        }

        /// <summary>
        /// Options of any other type do nothing, and base.Fix is not called for them.
        /// </summary>
        public override void Fix(FixOption option)
        {
            LineDashStyleFixOption opt = option as LineDashStyleFixOption;
            if (opt != null)
            {
                Shape.Line.DashStyle = opt.DashStyle;
                base.Fix(option);
            }
        }

        public override void Undo()
        {
            // Restores the recorded style even if Fix was never applied.
            Shape.Line.DashStyle = dashStyle;
            base.Undo();
        }

        /// <summary>
        /// Activates the slide pane, then fits the highlight to the shape.
        /// </summary>
        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(Shape);
        }

        public override void Dispose()
        {
        }
    }
}
