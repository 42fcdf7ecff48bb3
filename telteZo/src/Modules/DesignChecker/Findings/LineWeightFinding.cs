/*
 * A finding for line weight. The weight is recorded at construction, Fix sets the weight from the
 * option, and Undo writes back the recorded weight.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class LineWeightFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }

        /// <summary>
        /// The weight read in the constructor. Undo restores it.
        /// </summary>
        private float weight;

        public LineWeightFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description)
            : base(rule, sld, label, description)
        {
            Shape = shp;
            weight = shp.Line.Weight;
        }

        /// <summary>
        /// Only a LineWeightFixOption changes the line and calls base.Fix.
        /// </summary>
        public override void Fix(FixOption option)
        {
            LineWeightFixOption opt = option as LineWeightFixOption;
            if (opt != null)
            {
                Shape.Line.Weight = opt.Weight;
                base.Fix(option);
            }
        }

        /// <summary>
        /// Writes back the weight from construction, then calls base.Undo.
        /// </summary>
        public override void Undo()
        {
            Shape.Line.Weight = weight;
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
