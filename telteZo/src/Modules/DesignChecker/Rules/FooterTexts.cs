/*
 * Flags inconsistent footer text across slides whose layout has a footer placeholder. Each such
 * slide that has a footer header/footer object becomes one FooterTextFinding, keyed by the text of
 * the slide's own footer shape. Findings are grouped by that text, largest group first. Groups and
 * fix options are built only when more than one distinct text exists. Each non-empty text becomes
 * a replacement option, and Edit, Clear and Delete are added alongside. The same options, with a
 * blank Edit, are also stored on the rule itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Resources.Modules.DesignChecker;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;

namespace telteZo.Modules.DesignChecker.Rules
{
	public class FooterTexts : Rule
	{
		private static CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.DesignChecker.Model));

		public FooterTexts(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

		public override List<Finding> Check(PowerPointPresentation model)
		{
			List<Finding> findings = new List<Finding>();

			List<FixOptionOccurrence> occurrences = new List<FixOptionOccurrence>();

			foreach (PowerPointSlide slide in model.Slides)
			{
				// Slides whose layout has no footer placeholder are skipped, so they never count
				// toward any group.
				PowerPointShape placeholder = slide.CustomLayout.Shapes.FirstOrDefault(s => s.PlaceholderFormat?.Type == PpPlaceholderType.ppPlaceholderFooter);

				if (placeholder != null)
				{
					PowerPointHeaderFooter headerFooter = slide.HeadersFooters.Footer;

					if (headerFooter != null)
					{
						PowerPointShape shape = slide.Shapes.FirstOrDefault(s => s.PlaceholderFormat?.Type == PpPlaceholderType.ppPlaceholderFooter);
						// Null when the slide has no footer placeholder shape, so all such slides
						// group together under the Missing label.
						string value = shape?.TextRange.Text;

						FooterTextFinding finding = new FooterTextFinding(this, slide, headerFooter, shape, placeholder, string.Format("{0} {1}", modelResources.GetString("Slide"), slide.SlideNumber), "");

						occurrences.Add(new FixOptionOccurrence(finding, -1, value, null));
					}
				}
			}

			// Grouping by an anonymous type compares by Value, so equal strings share a group, and
			// descending count order puts the most common text first.
			var groupedOccurrences = occurrences.GroupBy(f => new { f.Value }).OrderByDescending(g => g.Count()).Select(g => new { Text = (string)g.Key.Value, Findings = g.Select(a => a.Finding).ToList(), Count = g.Count() });

			if (groupedOccurrences.Count() > 1)
			{
				// Finds the largest group count and the largest count strictly below it. For
				// counts 5, 2, 2 this gives maxCount 5 and maxCount2 2. For counts 3, 3, maxCount2
				// stays 0, so nothing is recommended when the top counts tie.
				int maxCount = 0;
				int maxCount2 = 0;
				foreach (var group in groupedOccurrences)
				{
					if (group.Count > maxCount)
					{
						maxCount2 = maxCount;
						maxCount = group.Count;
					}
					else if (group.Count > maxCount2 && group.Count < maxCount)
					{
						maxCount2 = group.Count;
					}
				}

				List<FixOption> options = new List<FixOption>();
				foreach (var group in groupedOccurrences)
				{
					string text = group.Text;
					// Null and empty texts get no replacement option. Slides in those groups are
					// corrected through Edit, Clear or Delete instead.
					if (!string.IsNullOrEmpty(text))
					{
						bool recommended = group.Count == maxCount && maxCount2 > 0;
						FixOption option = new TextRangeFixOption(text == null ? Resources.GetString("Delete") : (text == "" ? Resources.GetString("Empty") : text), recommended, text, Flags.None);
						option.Findings = group.Findings;
						options.Add(option);
					}
				}
				var clearOption = new TextRangeFixOption(Resources.GetString("Clear"), false, "", Flags.Clear);
				var deleteOption = new TextRangeFixOption(Resources.GetString("Delete"), false, null, Flags.Delete);

				foreach (var group in groupedOccurrences)
				{
					string label = group.Text == null ? Resources.GetString("Missing") : (group.Text == "" ? Resources.GetString("Empty") : group.Text);
					FindingGroup findingGroup = new FindingGroup(this);
					// Each group gets its own copy of the list, so appending Edit, Clear or Delete
					// leaves the shared options untouched.
					findingGroup.FixOptions = options.ToList();
					findingGroup.FixOptions.Add(new TextRangeFixOption(Resources.GetString("Edit"), false, group.Text, Flags.Edit));
					// Clear is offered only where the text is not already empty, and Delete only
					// where a footer shape exists.
					if (group.Text != "")
						findingGroup.FixOptions.Add(clearOption);
					if (group.Text != null)
						findingGroup.FixOptions.Add(deleteOption);
					// For example, four slides whose footer reads Draft give the label 4x Draft.
					findingGroup.Label = string.Format("{0}x {1}", group.Count, label);
					findingGroup.AddFindings(group.Findings);
					foreach (var finding in findingGroup.Findings)
					{
						((FooterTextFinding)finding).FixOptions = findingGroup.FixOptions;
					}

					findings.Add(findingGroup);
				}

				this.FixOptions = options.ToList();
				this.FixOptions.Add(new TextRangeFixOption(Resources.GetString("Edit"), false, "", Flags.Edit));
				this.FixOptions.Add(clearOption);
				this.FixOptions.Add(deleteOption);
			}

			return findings;
		}
	}
}
