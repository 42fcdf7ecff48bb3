/*
 * Reports every visible shape or group shape on each slide that has a non-blank title or
 * alternative text. The finding's description is the title and the alternative text, joined by " |
 * " when both are present.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class AlternativeTexts : Rule
    {
        public AlternativeTexts(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
        }
        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> fnds = new List<Finding>(); 
            foreach(PowerPointSlide sld in model.Slides)
            {
                foreach(PowerPointShape shp in sld.VisibleShapesAndGroupShapes)
                {
                    // Trimming makes whitespace-only text count as empty. Example: title "Chart"
                    // with alt text "Sales by month" gives "Chart | Sales by month", and a title
                    // alone gives "Chart".
                    string aText = shp.Shape.AlternativeText.Trim(); 
                    string title = shp.Shape.Title.Trim(); 
                    string desc = string.Format("{0}{1}{2}", title, (title.Length > 0 && aText.Length > 0) ? " | " : "", aText); 

                    if (aText.Length > 0 || title.Length > 0)
                    {
                        AlternativeTextFinding fnd = new AlternativeTextFinding(this, sld, shp, desc, ""); 
                        fnd.AddFixOption(new FixOption("", true, true)); 
                        fnds.Add(fnd); 
                    }
                }
            }
            return fnds; 
        }
    }
}
