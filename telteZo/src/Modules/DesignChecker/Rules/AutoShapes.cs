/*
 * Reports every visible non-title shape whose autoshape type is in a configured search list and
 * offers replacement shape types as fixes. Check parses each XML value into an AutoShapeValue,
 * dropping any that throw. It then builds one AutoShapeFinding per matching shape and value, with
 * one fix option per replacement type. The findings are merged into one FindingGroup per label,
 * ordered by label.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
	// Various checks for matching AutoShapes
	public class AutoShapes : Rule
	{
		public AutoShapes(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
		{
		}

		/// <summary>
		/// One search-and-replace entry. The label lists stay index-aligned with their type lists
		/// because labels are added only for names that parse to defined enum members.
		/// </summary>
		private class AutoShapeValue
		{
			public List<Microsoft.Office.Core.MsoAutoShapeType> SearchTypes { get; private set; }

			public List<Microsoft.Office.Core.MsoAutoShapeType> ReplaceTypes { get; private set; }

			public List<string> SearchLabels { get; private set; }

			public List<string> ReplaceLabels { get; private set; }

			public List<string> Adjustments { get; private set; }

			public bool AutoFix { get; private set; }

			public AutoShapeValue(XmlElement xValue)
			{
				SearchTypes = new List<Microsoft.Office.Core.MsoAutoShapeType>();
				ReplaceTypes = new List<Microsoft.Office.Core.MsoAutoShapeType>();

				SearchLabels = new List<string>();
				ReplaceLabels = new List<string>();
				Adjustments = new List<string>();

				var xSearch = xValue.GetAttribute("search");
				var xReplace = xValue.GetAttribute("replace");
				var xAdjustments = xValue.GetAttribute("adjustments");

				foreach (var sSearch in xSearch.Split('|'))
				{
					if (Enum.TryParse(sSearch, out Microsoft.Office.Core.MsoAutoShapeType searchType)
						&& Enum.IsDefined(typeof(Microsoft.Office.Core.MsoAutoShapeType), searchType))
					{
						SearchTypes.Add(searchType);
						SearchLabels.Add(PowerPointShape.GetAutoShapeLabel(searchType));
					}
				}

				foreach (var sReplace in xReplace.Split('|'))
				{
					if (Enum.TryParse(sReplace, out Microsoft.Office.Core.MsoAutoShapeType replaceType)
						&& Enum.IsDefined(typeof(Microsoft.Office.Core.MsoAutoShapeType), replaceType))
					{
						ReplaceTypes.Add(replaceType);
						ReplaceLabels.Add(PowerPointShape.GetAutoShapeLabel(replaceType));
					}
				}

				// A value with no usable search or replace type throws, and Check skips it.
				if (SearchTypes.Count == 0 || ReplaceTypes.Count == 0)
					throw new ArgumentException();

				Adjustments = xAdjustments.Split('|').ToList();
				// With a single replacement type, autofix is always on; otherwise the autofix
				// attribute decides, defaulting to true.
				if (ReplaceTypes.Count == 1)
					AutoFix = true;
				else
					AutoFix = FileHelpers.ParseBool(xValue.GetAttribute("autofix"), true);
			}
		}

		public override List<Finding> Check(PowerPointPresentation model)
		{
			var findings = new List<Finding>();
			var values = new List<AutoShapeValue>();

			foreach (var xValue in XmlValues)
			{
				try
				{
					values.Add(new AutoShapeValue(xValue));
				}
				catch
				{
					continue;
				}
			}

			foreach (var slide in model.Slides)
			{
				foreach (var shape in slide.Shapes.Where(s => s.Visible && !s.IsTitle))
				{
					foreach (var value in values)
					{
						// The index found here also picks the matching search label.
						var index = value.SearchTypes.IndexOf(shape.AutoShapeType);
						if (index <= -1)
							continue;

						var finding = new AutoShapeFinding(this, slide, shape, value.SearchLabels[index], "");

						for (int i = 0; i < value.ReplaceTypes.Count; i++)
						{
							var replaceType = value.ReplaceTypes[i];
							// Only the first replacement can be the autofix option.
							var autofix = value.AutoFix ? (i == 0) : false;
							var adjustment = "";

							// Adjustments pair with replacements by index when the counts match,
							// or a single entry is shared. With replace 'A|B', adjustments 'x|y'
							// gives A x and B y, 'x' gives both x, and 'x|y|z' gives both an empty
							// string.
							if (value.Adjustments.Count == value.ReplaceTypes.Count)
								adjustment = value.Adjustments[i];
							else if (value.Adjustments.Count == 1)
								adjustment = value.Adjustments[0];

							finding.AddFixOption(new AutoShapeFixOption(value.ReplaceLabels[i], replaceType, adjustment, autofix));
						}

						findings.Add(finding);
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
				// The group reuses its first finding's fix options, so values that share a search
				// label offer only the first value's replacements.
				finding.FixOptions = grp.Findings.First().FixOptions;
				finding.AddFindings(grp.Findings);

				results.Add(finding);
			}

			return results;
		}
	}
}
