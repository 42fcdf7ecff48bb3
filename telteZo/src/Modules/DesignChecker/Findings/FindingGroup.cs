/*
 * Collects findings of one rule so they can be listed, fixed, undone and highlighted as one unit.
 * Adding a finding sets that finding's FindingGroup back-reference. Fix, Undo and their Try forms
 * forward to each member and then set the group's own Fixed and FixOption. The slide properties
 * are derived from the members rather than stored.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using DcSlide = telteZo.Modules.DesignChecker.Model.PowerPointSlide;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class FindingGroup : Finding
    {
        public List<Finding> Findings { get; set; }
        public List<FixOptionOccurrence> FixOptionOccurrences { get; private set; }

        public override List<DcSlide> Slides 
        {
            get
            {
                // Distinct non-null slides of the members; members that lie on two different
                // slides yield two entries.
                return Findings.Select(f => f.Slide).Distinct().Where(s => s != null).ToList();
            }
        }
        public override DcSlide Slide
        {
            get
            {
                var slds = this.Slides;
                // The group has a single Slide only when all its members share one slide; in any
                // other case it is null.
                if (slds.Count == 1)
                    return slds[0];
                else
                    return null;                
            }
        }

        public string GetLabel(List<Finding> findings)
        {
            // If any GroupLabel is set, members are counted per label with the most frequent
            // first: three "A" and one "B" give "3x A, 1x B", and members without a label form
            // their own group with a null key. Otherwise Label is used as a format string filled
            // with the count, so "{0} issues" with 4 findings gives "4 issues".
            if (findings.Exists(f => f.GroupLabel != null))
            {
                List<string> sgroup = new List<string>();
                foreach (var group in findings.GroupBy(f => f.GroupLabel).OrderByDescending(g => g.Count()))
                {
                    sgroup.Add(string.Format("{0}x {1}", group.Count(), group.Key));
                }
                return string.Join(", ", sgroup);
            }
            else
                return string.Format(Label, findings.Count);

        }

        public FindingGroup(Rule rule)
            : base(rule)
        {
            Findings = new List<Finding>();
            this.FixOptionOccurrences = new List<FixOptionOccurrence>();
        }

        public void AddFinding(Finding finding)
        {
            Findings.Add(finding);
            finding.FindingGroup = this;
        }

        public void AddFindings(List<Finding> findings)
        {
            foreach (var f in findings)
            {
                Findings.Add(f);
                f.FindingGroup = this;
            }
        }

        public override void TryFix(FixOption option)
        {
            foreach (var f in Findings)
            {
                f.TryFix(option);                
            }

            // Set unconditionally, so the group reads as fixed even when some members logged an
            // error.
            Fixed = true;
            FixOption = option;
        }

        public override void TryUndo()
        {
            foreach (var f in Findings)
            {
                f.TryUndo();                
            }

            Fixed = false;
            FixOption = null;
        }

        public override void Fix(FixOption option)
        {
            foreach (var f in Findings)
            {
                // Calls each member's Fix directly, so the members' own Fixed and Error flags are
                // not updated here.
                f.Fix(option);
            }

            Fixed = true;
            FixOption = option;
        }

        public override void Undo()
        {
            foreach (var f in Findings)
            {
                f.Undo();
            }

            Fixed = false;
            FixOption = null;
        }

        public override List<Highlight> Highlight(DcSlide msld, FixOption option = null)
        {
            List<Highlight> highlights = new List<Highlight>();

            // Only members whose Slides include the given slide contribute, and each member still
            // applies its own slide and NoHighlight checks.
            foreach (var f in Findings.Where(f => f.Slides.Contains(msld)) )
            {                 
                highlights.AddRange(f.Highlight(msld, option));
            }

            return highlights;
        }

        public override void Dispose()
        {
            foreach (var f in Findings)
            {
                f.Dispose();                
            }
        }

    }
}
