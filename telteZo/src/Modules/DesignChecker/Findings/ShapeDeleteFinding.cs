/*
 * A finding that marks a shape for deletion. Fix sets the wrapper's Deleted flag and Undo clears
 * it again.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class ShapeDeleteFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }

        /// <summary>
        /// The shape wrapper is kept as given. No state is recorded, because Undo only clears the
        /// flag.
        /// </summary>
        public ShapeDeleteFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description)
            : base(rule, sld, label, description)
        {
            Shape = shp;
        }

        /// <summary>
        /// The option's type alone selects the action. The option carries no values that are used
        /// here.
        /// </summary>
        public override void Fix(FixOption option)
        {
            if (option is ShapeDeleteFixOption)
            {
                Shape.Deleted = true;
                base.Fix(option);
            }
        }

        public override void Undo()
        {
            // Clears the flag whether or not Fix ran.
            Shape.Deleted = false;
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
