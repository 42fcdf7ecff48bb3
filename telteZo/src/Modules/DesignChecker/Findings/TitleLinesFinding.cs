/*
 * Reports a shape for its rule without a change of its own, since Fix and Undo are the empty base
 * versions. Only highlighting acts: it switches to the slide pane and outlines the shape.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class TitleLinesFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }

        public TitleLinesFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description)
            : base(rule, sld, label, description)
        {
            Shape = shp;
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
