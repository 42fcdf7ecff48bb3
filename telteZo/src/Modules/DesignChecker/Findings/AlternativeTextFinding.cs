/*
 * Flags a shape by its alternative text and title. The constructor snapshots both values, Fix
 * clears them to empty strings, and Undo writes the snapshots back. Highlighting first switches to
 * the normal slide pane and then outlines the shape.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class AlternativeTextFinding : Finding
    {
        /// <summary>
        /// Read once at construction, so Undo returns to the state from before the first Fix, even
        /// after repeated fixes.
        /// </summary>
        private string alternativeText;
        private string title;

        public PowerPointShape Shape { get; private set; }

        public AlternativeTextFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description)
            : base(rule, sld, label, description)
        {
            Shape = shp;
            alternativeText = shp.Shape.AlternativeText;
            title = shp.Shape.Title;
        }

        public override void Fix(FixOption option)
        {
            Shape.Shape.AlternativeText = "";
            Shape.Shape.Title = "";

            base.Fix(option);
        }

        public override void Undo()
        {
            Shape.Shape.AlternativeText = alternativeText;
            Shape.Shape.Title = title;

            base.Undo();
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
