/*
 * Reports a slide's transition and fixes it by setting the slide's entry effect from a
 * TransitionFixOption. NoHighlight makes Finding.Highlight return an empty list. NoUndo is set
 * because the previous effect is not stored.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class TransitionFinding : Finding
    {
        public TransitionFinding(Rule rule, PowerPointSlide sld,  string label, string description)
            : base(rule, sld, label, description)
        {
            NoUndo = true;
            NoHighlight = true;
        }

        public override void Fix(FixOption option)
        {
            var transitionOption = option as TransitionFixOption;
            if (transitionOption != null)            
                Slide.SlideShowTransition.EntryEffect = transitionOption.EntryEffect;
        }

        public override void Undo()
        {
            base.Undo();
        }

        public override void Dispose()
        {
            //No action on purpose
        }
    }
}
