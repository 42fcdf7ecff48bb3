/*
 * Reports every stretch of bold text in non-title text frames. Consecutive runs with the same Bold
 * state form a segment. Each segment whose state is msoTrue becomes a FontBoldFinding labelled
 * with the localized 'Bold' prefix and its text, and all findings share one fix option.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
	public class FontBold : Rule
	{
		public FontBold(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
		{
		}

		public override List<Finding> Check(PowerPointPresentation model)
		{
			var findings = new List<Finding>();

			var fixes = new FixOption("", true, false);

			var names = Resources.GetString("Bold") + ": {0}";

			foreach (var slide in model.Slides)
			{
				foreach (var tx in slide.TextFrames.Where(t => t.TextRange != null && !t.IsTitle))
				{
					// Group by weight
					var weight = Microsoft.Office.Core.MsoTriState.msoTriStateMixed;
					var position = -1;
					var xText = "";

					foreach (var par in tx.Paragraphs)
					{
						foreach (var run in par.Runs)
						{
							if (run.MathZones.Count > 0)
								continue;

							var currentWeight = run.Font.Bold;
							var currentPosition = run.TextRange.Start;
							var currentText = run.Text;

							if (currentWeight != weight)
							{
								// A segment is emitted when the state changes and covers the
								// characters from its start up to the current run's start.
								if (position > -1 && weight == Microsoft.Office.Core.MsoTriState.msoTrue)
								{
									var subrun = new OfficeTextRange(tx.TextRange.TextRange.get_Characters(position, currentPosition - position), tx.IsTitle, tx.TableShape, true);

									var finding = new FontBoldFinding(this, slide, subrun, string.Format(names, xText), "");
									finding.AddFixOption(fixes);

									findings.Add(finding);
								}

								weight = currentWeight;
								position = currentPosition;
								xText = "";
							}

							xText += currentText;
						}
					}

					if (position > -1 && weight == Microsoft.Office.Core.MsoTriState.msoTrue)
					{
						// The final bold segment extends to the end of the frame's text, since
						// positions are 1-based.
						var run = new OfficeTextRange(tx.TextRange.TextRange.get_Characters(position, tx.TextRange.TextRange.Length - position + 1), tx.IsTitle, tx.TableShape, true);

						var finding = new FontBoldFinding(this, slide, run, string.Format(names, xText), "");
						finding.AddFixOption(fixes);

						findings.Add(finding);
					}
				}
			}

			return findings;
		}
	}
}
