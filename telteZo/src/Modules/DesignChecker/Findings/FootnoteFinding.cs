/*
 * A design-checker finding that only marks footnote occurrences on one slide. Fix and Undo change
 * nothing, and the finding owns the occurrences and disposes them with itself.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using System;
using System.Collections.Generic;
using System.Linq;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class FootnoteFinding : Finding
    {
        /// <summary>
        /// The caller passes this list in. Dispose later calls Dispose on each item in it.
        /// </summary>
        public List<FootnoteOccurrence> FootnoteOccurrences { get; private set; }

        public FootnoteFinding(Rule rule, PowerPointSlide msld, List<FootnoteOccurrence> footnoteOccurrences, string label, string description = null)
            : base(rule, msld, label, description)
        {
            FootnoteOccurrences = footnoteOccurrences;
        }

        /// <summary>
        /// Leaves the slide unchanged and does not call base.Fix.
        /// </summary>
        public override void Fix(FixOption option)
        {
        }

        public override void Undo()
        {
        }

        /// <summary>
        /// Makes one visible highlight per occurrence, but only when asked for this finding's own
        /// slide and NoHighlight is off. Otherwise it returns an empty list. The test inside the
        /// loop does not depend on the occurrence.
        /// </summary>
        public override List<Highlight> Highlight(PowerPointSlide msld, FixOption option = null)
        {
            List<Highlight> highlights = new List<Highlight>();
            foreach (FootnoteOccurrence occurrence in FootnoteOccurrences)
                if (Slide == msld && !NoHighlight)
                {
                    Highlight highlight = new Highlight(this, occurrence);
                    highlight.Visible = true;
                    highlights.Add(highlight);
                }
            return highlights;
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            // Looks up the occurrence this highlight was made for. If none matches, the highlight
            // is left unchanged.
            FootnoteOccurrence occ = FootnoteOccurrences.FirstOrDefault(o => o == highlight.Object);
            if (occ != null)
                highlight.Update(occ.TextRange);
        }

        public override void Dispose()
        {
            foreach (FootnoteOccurrence o in FootnoteOccurrences)
                o.Dispose();
        }
    }
}
