/*
 * Flags autoshapes whose adjustment handles match none of the configured alternatives and offers
 * each alternative as a fix. Check parses each XML value into an AdjustmentValue, dropping any
 * that throw. It then tests each non-title, non-group shape from every slide's
 * VisibleShapesAndGroupShapes against each value that lists the shape's type. CheckAdjustments
 * compares the shape's live COM adjustments; a mismatch becomes an AdjustmentFinding, and the
 * findings are merged into one FindingGroup per label.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
	public class Adjustments : Rule
	{
		public Adjustments(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
		{
		}

		/// <summary>
		/// One configured check: the shape types it applies to, their labels at the same indexes,
		/// the alternative adjustment sets and the comparison tolerance.
		/// </summary>
		private class AdjustmentValue
		{
			public List<Microsoft.Office.Core.MsoAutoShapeType> AutoShapeTypes { get; private set; }

			public List<string> SearchLabels { get; private set; }

			public List<string> Adjustments { get; private set; }

			public float Epsilon { get; private set; }

			public bool AutoFix { get; private set; }

			public AdjustmentValue(XmlElement xValue)
			{
				AutoShapeTypes = new List<Microsoft.Office.Core.MsoAutoShapeType>();
				SearchLabels = new List<string>();
				Adjustments = new List<string>();

				var xSearch = xValue.GetAttribute("search");
				var xAdjustments = xValue.GetAttribute("adjustments");
				var xEpsilon = xValue.GetAttribute("epsilon");

				// A name that fails to parse or is not a defined enum member is skipped together
				// with its label, which keeps both lists index-aligned; if no type remains, the
				// constructor throws and Check discards the value.
				foreach (var sSearch in xSearch.Split('|'))
				{
					if (Enum.TryParse(sSearch, out Microsoft.Office.Core.MsoAutoShapeType searchType)
						&& Enum.IsDefined(typeof(Microsoft.Office.Core.MsoAutoShapeType), searchType))
					{
						AutoShapeTypes.Add(searchType);
						SearchLabels.Add(PowerPointShape.GetAutoShapeLabel(searchType));
					}
				}

				if (AutoShapeTypes.Count == 0)
					throw new ArgumentException();

				// Each pipe-separated entry is one alternative, itself a semicolon-separated list
				// of handle values; when there is only one alternative, autofix is forced on.
				Adjustments = xAdjustments.Split('|').ToList();
				if (Adjustments.Count == 1)
					AutoFix = true;
				else
					AutoFix = FileHelpers.ParseBool(xValue.GetAttribute("autofix"), true);

				Epsilon = FileHelpers.ParseFloat(xEpsilon, 0.001f);
			}
		}

		public override List<Finding> Check(PowerPointPresentation model)
		{
			var findings = new List<Finding>();
			var values = new List<AdjustmentValue>();

			foreach (var xValue in XmlValues)
			{
				try
				{
					values.Add(new AdjustmentValue(xValue));
				}
				catch
				{
					continue;
				}
			}

			foreach (var slide in model.Slides)
			{
				foreach (var shape in slide.VisibleShapesAndGroupShapes.Where(s => !s.IsTitle && (s.Type != Microsoft.Office.Core.MsoShapeType.msoGroup)))
				{
					foreach (var value in values)
					{
						var index = value.AutoShapeTypes.IndexOf(shape.AutoShapeType);
						// IndexOf also selects the label, since SearchLabels is aligned with
						// AutoShapeTypes.
						if (index <= -1)
							continue;

						if (!CheckAdjustments(shape.Shape, value))
						{
							var finding = new AdjustmentFinding(this, slide, shape, value.SearchLabels[index], "");

							for (int i = 0; i < value.Adjustments.Count; i++)
							{
								var xAdjustments = value.Adjustments[i];
								// Only the first alternative can be the autofix option.
								var autofix = value.AutoFix ? (i == 0) : false;

								finding.AddFixOption(new AdjustmentFixOption(xAdjustments, autofix));
							}

							findings.Add(finding);
						}
					}
				}
			}

			var results = new List<Finding>();

			var groups = from f in findings
						 group f by new { f.Label } into grp
						 orderby grp.Key.Label
						 select new { Label = grp.Key.Label, Findings = grp.ToList(), Count = grp.Count() };

			foreach (var grp in groups)
			{
				var finding = new FindingGroup(this);
				finding.Label = grp.Label;
				// The group reuses the first finding's fix options, so values that share a label
				// offer only the first value's alternatives.
				finding.FixOptions = grp.Findings.First().FixOptions;
				finding.AddFindings(grp.Findings);

				results.Add(finding);
			}

			return results;
		}

		private bool CheckAdjustments(Microsoft.Office.Interop.PowerPoint.Shape shp, AdjustmentValue value)
		{
			Microsoft.Office.Interop.PowerPoint.Adjustments adj = null;

			try
			{
				adj = shp.Adjustments;

				foreach (var xAdjusts in value.Adjustments)
				{
					var split = xAdjusts.Split(';');
					// An alternative whose entry count differs from the shape's handle count is
					// skipped.
					if (split.Length != adj.Count)
						continue;

					var match = true;

					for (int i = 0; i < split.Length; i++)
					{
						var xAdjust = split[i];
						// COM Adjustments are indexed from 1.
						var adjust = adj[i + 1];

						// A '!' entry is an absolute size taken over the shorter side. For a
						// rounded rectangle 100 high and 200 wide, '!10' gives 10 / 100 = 0.1,
						// which is checked against the handle within Epsilon. Other shape types,
						// or a parse yielding float.MinValue, leave the match unchanged.
						if (xAdjust.StartsWith("!"))
						{
							var size = FileHelpers.ParseFloat(xAdjust.TrimStart('!'), float.MinValue);

							if (size != float.MinValue)
							{
								switch (shp.AutoShapeType)
								{
									// Expected values: Above [0 .. 1] in regards to the shorter of width and height
									case Microsoft.Office.Core.MsoAutoShapeType.msoShapeRoundedRectangle:
									case Microsoft.Office.Core.MsoAutoShapeType.msoShapeRound1Rectangle:
									case Microsoft.Office.Core.MsoAutoShapeType.msoShapeRound2SameRectangle:
									case Microsoft.Office.Core.MsoAutoShapeType.msoShapeRound2DiagRectangle:
									case Microsoft.Office.Core.MsoAutoShapeType.msoShapeSnipRoundRectangle:
									case Microsoft.Office.Core.MsoAutoShapeType.msoShapeSnip1Rectangle:
									case Microsoft.Office.Core.MsoAutoShapeType.msoShapeSnip2SameRectangle:
									case Microsoft.Office.Core.MsoAutoShapeType.msoShapeSnip2DiagRectangle:
										var length = (shp.Height < shp.Width ? (size / shp.Height) : (size / shp.Width));
										if (Math.Abs(length - adjust) > value.Epsilon)
											match = false;
										break;
									default:
										break;
								}
							}
						}
						else
						{
							var val = FileHelpers.ParseFloat(xAdjust, float.MinValue);
							// A plain entry that parses to float.MinValue differs from any
							// ordinary handle value by more than Epsilon, so the alternative
							// fails.
							if (Math.Abs(val - adjust) > value.Epsilon)
								match = false;
						}

						if (!match)
							break;
					}

					if (match)
						return true;
				}

				return false;
			}
			catch
			{
				return false;
			}
			finally
			{
				// The COM wrapper is released on every exit, including the early return on a
				// match.
				if (adj != null)
					Marshal.ReleaseComObject(adj);
			}
		}
	}
}
