/*
 * Flags inconsistent title font sizes across slides. A slide is considered when it has a title
 * with a text range and, if the rule's layoutPattern attribute is set, a matching layout name.
 * Each such slide yields a FontSizeFinding keyed by the title's font size. Findings are grouped by
 * size in ascending order. Only when two or more sizes occur is a FindingGroup produced for each
 * size, with every size seen offered as a fix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using telteZo.Modules.DesignChecker.Findings;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.FixOptions;

namespace telteZo.Modules.DesignChecker.Rules
{
	public class TitleFontSizes : Rule
	{
		public TitleFontSizes(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

		public override List<Finding> Check(PowerPointPresentation model)
		{
			HashSet<float> fontSizes = new HashSet<float>();
			List<Finding> findings = new List<Finding>();
			List<FixOptionOccurrence> occurrences = new List<FixOptionOccurrence>();

			string layoutPatternString = xRule.GetAttribute("layoutPattern");
			// An empty or whitespace attribute means no filter, so every layout passes.
			Regex layoutPattern = !string.IsNullOrWhiteSpace(layoutPatternString) ? new Regex(layoutPatternString) : null;

			foreach (PowerPointSlide slide in model.Slides)
			{
				if (slide.Title != null)
				{
					if (layoutPattern == null || layoutPattern.IsMatch(slide.CustomLayoutName))
					{
						PowerPointShape shape = slide.Title;

						if (shape.TextRange != null)
						{
							float fontSize = shape.TextRange.Font.Size;
							if (fontSizes.Contains(fontSize) == false)
							{
								fontSizes.Add(fontSize);
							}

							FontSizeFinding finding = new FontSizeFinding(this, slide, shape.TextRange, shape.TextRange.Text, "", false);

							occurrences.Add(new FixOptionOccurrence(finding, -1, fontSize, null));
						}
					}
				}
			}

			var groupedOccurrences = occurrences.GroupBy(f => new { f.Value }).OrderBy(g => g.Key.Value).Select(g => new { Size = g.Key.Value, Findings = g.Select(a => a.Finding).ToList(), Count = g.Count() });
			// A single list instance is shared by every group and finding. For example, sizes 32
			// and 28 give options 28 pt then 32 pt.
			var options = fontSizes.OrderBy(s => s).Select(s => (FixOption)new FontSizeFixOption(string.Format("{0} pt", s), false, s)).ToList();

			if (groupedOccurrences.Count() > 1)
			{
				foreach (var group in groupedOccurrences)
				{
					FindingGroup findingGroup = new FindingGroup(this);
					findingGroup.FixOptions = options;
					// Doubled braces produce a literal placeholder, so size 28 gives {0}x 28 pt
					// and the count slot stays unformatted here.
					findingGroup.Label = string.Format("{{0}}x {0} pt", group.Size);

					findingGroup.AddFindings(group.Findings);
					foreach (var finding in findingGroup.Findings)
					{
						finding.FixOptions = options;
					}

					findings.Add(findingGroup);
				}
			}

			return findings;
		}
	}
}
