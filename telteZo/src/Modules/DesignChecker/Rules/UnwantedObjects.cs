/*
 * Finds visible, non-title shapes that match any configured unwanted-object entry and offers to
 * delete them, grouped by label. Check tests every such shape on every slide against each XML
 * entry and creates a ShapeDeleteFinding with an auto-fix delete option for each match. It then
 * wraps the findings into one FindingGroup per distinct label, sorted by label.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class UnwantedObjects : Rule
    {
        public UnwantedObjects(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> findings = new List<Finding>();

            foreach (PowerPointSlide slide in model.Slides)
            {
                foreach (PowerPointShape shape in slide.Shapes.Where(s => s.Visible && !s.IsTitle))
                {
                    // A shape that matches several entries yields one finding per matching entry.
                    foreach (XmlElement xUnwantedObject in XmlValues)
                    {
                        string label = XmlHelpers.GetAttributeInCurrentCulture(xUnwantedObject, "label");
                        string description = XmlHelpers.GetAttributeInCurrentCulture(xUnwantedObject, "description");
                        bool isFinding = false;
                        // Only one criterion per entry is tested, in this order: type,
                        // autoShapeType, name, then tag plus value. An entry with a type attribute
                        // never falls through to the others, even when its value does not parse.
                        if (xUnwantedObject.HasAttribute("type"))
                        {
                            // Enum.TryParse accepts either a member name such as msoPicture or its
                            // numeric value.
                            if (System.Enum.TryParse(xUnwantedObject.GetAttribute("type"), out MsoShapeType type) && shape.Type == type)
                            {
                                isFinding = true;
                            }
                        }
                        else if (shape.Type == MsoShapeType.msoAutoShape && xUnwantedObject.HasAttribute("autoShapeType"))
                        {
                            // This branch is reached only for AutoShapes; for any other shape, an
                            // autoShapeType entry falls through to the name and tag checks.
                            if (System.Enum.TryParse(xUnwantedObject.GetAttribute("autoShapeType"), out MsoAutoShapeType autoShapeType) && shape.AutoShapeType == autoShapeType)
                            {
                                isFinding = true;
                            }
                        }
                        else if (xUnwantedObject.HasAttribute("name") && Regex.IsMatch(shape.Name, xUnwantedObject.GetAttribute("name")))
                        {
                            isFinding = true;
                        }
                        else if (xUnwantedObject.HasAttribute("tag") && xUnwantedObject.HasAttribute("value"))
                        {
                            string tag = xUnwantedObject.GetAttribute("tag");
                            string value = xUnwantedObject.GetAttribute("value");
                            // The value attribute is a regular expression that may match anywhere
                            // in the shape's tag text, like the name pattern above.
                            isFinding = Regex.IsMatch(PowerPointHelpers.GetTag(shape.Shape, tag), value);
                        }

                        if (isFinding)
                        {
                            ShapeDeleteFinding finding = new ShapeDeleteFinding(this, slide, shape, label, description);
                            ShapeDeleteFixOption option = new ShapeDeleteFixOption(Resources.GetString("ShapeDeleteFixOption_Label"), true);
                            finding.AddFixOption(option);
                            findings.Add(finding);
                        }
                    }
                }
            }

            List<Finding> superFindings = new List<Finding>();
            // Grouping by label alone merges findings from different entries that share a label,
            // and each group takes the fix options of its first finding.
            foreach (var group in findings.GroupBy(f => new { f.Label }).OrderBy(g => g.Key.Label).Select(g => new { g.Key.Label, Findings = g.ToList(), Count = g.Count() }))
            {
                FindingGroup superFinding = new FindingGroup(this)
                {
                    Label = group.Label,
                    FixOptions = group.Findings.First().FixOptions
                };
                superFinding.AddFindings(group.Findings);
                superFindings.Add(superFinding);
            }

            // Callers receive the label groups rather than the individual findings.
            return superFindings;
        }
    }
}
