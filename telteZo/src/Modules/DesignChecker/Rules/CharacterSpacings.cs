/*
 * Reports text segments with non-zero character spacing in every text frame, titles included.
 * Consecutive runs whose spacing stays within 0.01 form one segment. Each non-zero segment becomes
 * a CharacterSpacingFinding labelled with its spacing and text, and all findings share one fix
 * option.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
	public class CharacterSpacings : Rule
	{
		public CharacterSpacings(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
		{
		}

		public override List<Finding> Check(PowerPointPresentation model)
		{
			var findings = new List<Finding>();

			var standard = new FixOption("", true, false);

			foreach (var slide in model.Slides)
			{
				foreach (var tx in slide.TextFrames.Where(t => t.TextRange != null))
				{
					// Group by spacing/position
					var spacing = -1f;
					// Spacing starts at -1 so the first run always opens a segment; position holds
					// the 1-based start of the current segment.
					var position = -1;
					var xText = "";

					foreach (var par in tx.Paragraphs)
					{
						foreach (var run in par.Runs)
						{
							if (run.MathZones.Count > 0)
								continue;

							var currentSpacing = run.Font.Spacing;
							var currentPosition = run.TextRange.Start;
							var currentText = run.Text;

							if (Math.Abs(currentSpacing - spacing) > 0.01)
							{
								if (position > -1 && spacing != 0)
								{
									// A segment closes when the spacing changes and covers the
									// characters from its start up to the current run's start.
									var subrun = new OfficeTextRange(tx.TextRange.TextRange.get_Characters(position, currentPosition - position), tx.IsTitle, tx.TableShape, true);

									var finding = new CharacterSpacingFinding(this, slide, subrun, String.Format("{0:F1} pt: {1}", spacing, xText), "");
									finding.AddFixOption(standard);

									findings.Add(finding);
								}

								spacing = currentSpacing;
								position = currentPosition;
								xText = "";
							}

							xText += currentText;
						}
					}

					if (position > -1 && spacing != 0)
					{
						// The last segment runs to the end of the text: with length 11 and a
						// segment starting at 7, get_Characters(7, 11 - 7 + 1 = 5).
						var run = new OfficeTextRange(tx.TextRange.TextRange.get_Characters(position, tx.TextRange.TextRange.Length - position + 1), tx.IsTitle, tx.TableShape, true);

						var finding = new CharacterSpacingFinding(this, slide, run, String.Format("{0:F1} pt: {1}", spacing, xText), "");
						finding.AddFixOption(standard);

						findings.Add(finding);
					}
				}
			}

			return findings;
		}
	}
}
