/*
 * Flags shapes whose visible line uses a dash style outside the rule's allowed list, and groups
 * the results by dash style. Check rebuilds the allowed styles and their fix options from
 * XmlValues and visits the visible shapes of every slide other than groups, charts and tables.
 * Each LineDashStyleFinding is wrapped in a FixOptionOccurrence keyed by its style, and Check
 * returns one FindingGroup per style. GetDashStyleName supplies the localized style names used in
 * labels and options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using telteZo.Resources.Modules.DesignChecker;
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class LineDashStyles : Rule
    {
        private List<MsoLineDashStyle> allowedDashStyles;
        private List<FixOption> options;
        private CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Model));
        public LineDashStyles(System.Xml.XmlElement xRule, System.Xml.XmlElement xCategory) : base(xRule, xCategory)
        {
       
        }
        public override List<Finding> Check(PowerPointPresentation model)
        {
            // Both lists are rebuilt on every Check from the current XML values.
            allowedDashStyles = new List<MsoLineDashStyle>();
            options = new List<FixOption>();
            foreach (XmlElement xVal in XmlValues)
            {
                var dashStyle = MsoLineDashStyle.msoLineDashStyleMixed;
             
                bool autofix = FileHelpers.ParseBool(xVal.GetAttribute("autofix"), false);
                // Mixed is never accepted as an allowed style, so a line that reports a mixed dash
                // style is always flagged; entries whose style fails to parse are skipped.
                if (Enum.TryParse(xVal.GetAttribute("style"), out dashStyle) && dashStyle != MsoLineDashStyle.msoLineDashStyleMixed)
                {
                    allowedDashStyles.Add(dashStyle);
                    options.Add(new LineDashStyleFixOption(GetDashStyleName(dashStyle), autofix, dashStyle));
                }
            }
            // With one allowed style, the only fix option is marked for automatic fixing
            // regardless of its autofix attribute.
            if (options.Count == 1)
            {
                options[0].AutoFix = true;
            }
            var findings = new List<Finding>();

           
            // An empty allowed list means no slide is examined and no findings are returned.
            if (allowedDashStyles.Count == 0)
            {
                return findings;
            }
            var occurrences = new List<FixOptionOccurrence>();
            foreach (var slide in model.Slides)
            {
                foreach (var shape in slide.VisibleShapesAndGroupShapes)
                {
                    if (shape.Type != Microsoft.Office.Core.MsoShapeType.msoGroup && shape.Type != Microsoft.Office.Core.MsoShapeType.msoChart && shape.HasTable == Microsoft.Office.Core.MsoTriState.msoFalse)
                    {
                        var line = shape.Line;
                        if (line.Visible == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            var dashStyle = line.DashStyle;
                            // An offending shape's finding is not returned on its own; it is
                            // stored with its dash style for grouping below.
                            if (!allowedDashStyles.Contains(dashStyle))
                            {
                                var finding = new LineDashStyleFinding(this, slide, shape,  GetDashStyleName(dashStyle));
                                finding.FixOptions = options;
                                occurrences.Add(new FixOptionOccurrence(finding, -1, dashStyle));
                            }
                        }
                        
                    }
                    
                       
                }
               
            }
            // Groups by the stored dash style, so two dashed shapes and one dotted shape yield two
            // groups, the dashed one holding two findings; only these groups are returned.
            foreach (var grp in occurrences.GroupBy(f => new { f.Value }).OrderBy(g => g.Key.Value).Select(g => new { DashStyle = g.Key.Value, Count = g.Count() , Findings = g.Select(a=>a.Finding).ToList() }))
            {
                var finding = new FindingGroup(this);
                var dashStyle = (MsoLineDashStyle)grp.DashStyle;
                finding.FixOptions = options;
                // Doubled braces in the interpolated string leave a literal '{0}' placeholder
                // before 'x', e.g. '{0}x' followed by the style name.
                finding.Label = $"{{0}}x {GetDashStyleName(dashStyle)}";
                finding.AddFindings(grp.Findings);
                findings.Add(finding);
            }

            return findings;
        }
        /// <summary>
        /// Looks up the localized name using the enum member name as the resource key.
        /// </summary>
        private string GetDashStyleName(MsoLineDashStyle dashStyle)
        {
            return modelResources.GetString(dashStyle.ToString());
        }
        public override void Customize(XmlElement xProfileRule)
        {
            var form = new telteZo.Modules.DesignChecker.Settings.LineDashStyleSettingsForm(this.xRule, xProfileRule);
            telteZo.Helpers.PowerPointHelpers.CenterForm(form);
            form.ShowDialog();
        }

    }
}
