/*
 * Checks that body text on each slide uses a font size allowed for the slide's layout, and groups
 * text that doesn't into findings per layout and size. Check first builds per-layout lists of
 * allowed sizes and fix options from the rule's XML elements. It then walks every non-title text
 * frame run by run, merges neighbouring runs of equal size into one span, and records an
 * occurrence when a span's size is not allowed. Finally it bundles occurrences by layout and size
 * into sorted FindingGroup objects. Customize opens a modal settings dialog for the profile rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Settings;
using telteZo.Styles;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class FontSizes : Rule
	{
        public FontSizes(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) {}

		public override List<Finding> Check(PowerPointPresentation model)
		{
			// Both dictionaries are keyed by layout id and filled side by side, so each layout's
			// size list and option list grow together; an empty layoutId key matches slides that
			// have no layout.
			Helpers.OrderedDictionary<string, List<decimal>> allowedSizes = new Helpers.OrderedDictionary<string, List<decimal>>();
			Helpers.OrderedDictionary<string, List<FixOption>> allOptions = new Helpers.OrderedDictionary<string, List<FixOption>>();

			foreach (XmlElement element in XmlValues)
			{
				string sLayoutId = element.GetAttribute("layoutId");
				List<decimal> layoutSizes;
				List<FixOption> layoutOptions;

				// Get/create layout sizes and options
				if (!allowedSizes.ContainsKey(sLayoutId))
				{
					layoutSizes = new List<decimal>();
					layoutOptions = new List<FixOption>();
				}
				else
				{
					layoutSizes = allowedSizes[sLayoutId];
					layoutOptions = allOptions[sLayoutId];
				}

				// Create size/options
				decimal size = FileHelpers.ParseDecimal(element.GetAttribute("size"), 0);
				bool autofix = FileHelpers.ParseBool(element.GetAttribute("autofix"), false);

				// Missing or unparseable sizes parse to 0 and are skipped, so a layout whose
				// elements have no positive size never gets an entry.
				if (size > 0)
				{
					layoutSizes.Add(size);
					layoutOptions.Add(new FontSizeFixOption("", autofix, (float)size));
				}

				// Add sizes/options to list
				if (!allowedSizes.ContainsKey(sLayoutId) && layoutSizes.Count > 0)
				{
					allowedSizes.Add(sLayoutId, layoutSizes);
					allOptions.Add(sLayoutId, layoutOptions);
				}
			}
			// Make Fix mandatory if only one setting
			foreach (List<FixOption> opts in allOptions.Values)
			{
				// With only one allowed size there is no choice to make, so that option is always
				// applied automatically.
				if (opts.Count == 1) { opts[0].AutoFix = true; }
			}

			// Check slides
			List<Finding> findings = new List<Finding>();
			// Without any setting there is nothing to compare against, and the catch-all lookups
			// below would have no first entry.
			if (allowedSizes.Count == 0) { return findings; }

			List<FixOptionOccurrence> occurrences = new List<FixOptionOccurrence>();

			foreach (PowerPointSlide slide in model.Slides)
			{
				string sLayoutId = slide.Layout != null ? slide.Layout.Id : "";
				List<decimal> sizes;
				// TryGetValue leaves the list null for unknown layouts, which triggers the
				// fallback below.
				allowedSizes.TryGetValue(sLayoutId, out sizes);
				// Layout not included in setting? use the first setting as catch-all
				if (sizes == null) { sizes = allowedSizes.First().Value; }

				List<FixOption> fixOptions;
				allOptions.TryGetValue(sLayoutId, out fixOptions);
				// Layout not included in setting? use the first setting as catch-all
				if (fixOptions == null) { fixOptions = allOptions.First().Value; }

				// Check text shapes on slide
				foreach (PowerPointTextFrame frame in slide.TextFrames.Where(t => t.TextRange != null && !t.IsTitle))
				{
					string currentText = "";
					// The -1 size makes the first run always count as a size change; iStart -1
					// means no span is open yet, so nothing is reported before it.
					float currentSize = -1;
					int iStart = -1;

					foreach (OfficeParagraph para in frame.Paragraphs)
					{
						foreach (OfficeTextRange part in para.Runs)
						{
							// Skipped equation runs neither end nor extend the span text, but
							// their characters still fall inside the reported range.
							if (part.MathZones.Count > 0) { continue; } // skip equation pieces

							float size = part.Font.Size;
							int start = part.TextRange.Start;
							string text = part.Text;

							// Size changed?
							if (Math.Abs(size - currentSize) > 0.01)
							{
								// Check if previous size was off-spec; if so -> add it to findings.
								if (iStart > -1 && !sizes.Contains(currentSize.FloatToDecimal()))
								{
									// The span runs from its start up to the new run's start, e.g.
									// iStart 1 and start 15 select 14 characters.
									OfficeTextRange range = new OfficeTextRange(frame.TextRange.TextRange.get_Characters(iStart, start - iStart), frame.IsTitle, frame.TableShape, true);

									FontSizeFinding finding = new FontSizeFinding(this, slide, range, string.Format("{0} pt: {1}", currentSize, currentText), "", true);
									finding.FixOptions = fixOptions;

									occurrences.Add(new FixOptionOccurrence(finding, -1, currentSize, slide.Layout));
								}

								// Remember current values
								currentSize = size;
								iStart = start;
								currentText = "";
							}

							// Attach text to current runs
							currentText += text;
						}
					}

					// Check if last text also is offspec
					if (iStart > -1 && !sizes.Contains(currentSize.FloatToDecimal()))
					{
						// The last span reaches the frame's end; with positions counted from 1, a
						// length of 20 and iStart 15 give 6 characters (15 to 20).
						OfficeTextRange range = new OfficeTextRange(frame.TextRange.TextRange.get_Characters(iStart, frame.TextRange.TextRange.Length - iStart + 1), frame.IsTitle, frame.TableShape, true);

						FontSizeFinding finding = new FontSizeFinding(this, slide, range, string.Format("{0} pt: {1}", currentSize, currentText), "", true);
						finding.FixOptions = fixOptions;

						occurrences.Add(new FixOptionOccurrence(finding, -1, currentSize, slide.Layout));
					}
				}
			}

			// Add grouped finding per Layout and font size
			foreach (var groupedOccurrences in occurrences
				.GroupBy(f => new { f.Layout, f.Value })
				.OrderBy(g => g.Key.Layout == null ? "" : g.Key.Layout.Name)
				.ThenBy(g => g.Key.Value)
				.Select(g => new { g.Key.Layout, Size = g.Key.Value, Findings = g.Select(a => a.Finding).ToList(), Count = g.Count() }))
			{
				FindingGroup groupFinding = new FindingGroup(this);

				List<FixOption> fixOptions;
				string sLayoutId = groupedOccurrences.Layout != null ? groupedOccurrences.Layout.Id : "";
				string layoutInfo = groupedOccurrences.Layout != null ? string.Format(" [{0}]", groupedOccurrences.Layout.Name) : "";
				allOptions.TryGetValue(sLayoutId, out fixOptions);
				// Layout not included in setting? use the first setting as catch-all
				if (fixOptions == null) { fixOptions = allOptions.First().Value; }

				groupFinding.FixOptions = fixOptions;
				// The doubled braces leave a literal {0} in the label, e.g. "{0}x 14 pt [Title]".
				groupFinding.Label = string.Format("{{0}}x {0} pt{1}", groupedOccurrences.Size, layoutInfo);
				groupFinding.AddFindings(groupedOccurrences.Findings);

				findings.Add(groupFinding);
			}

			return findings;
		}

		public override void Customize(XmlElement xProfileRule)
		{
			// The using block disposes the form once the modal dialog closes.
			using (FontSizeSettingsForm form = new FontSizeSettingsForm(xRule, xProfileRule))
			{
                PowerPointHelpers.CenterForm(form);
                form.ShowDialog();
            }
		}
    }
}
