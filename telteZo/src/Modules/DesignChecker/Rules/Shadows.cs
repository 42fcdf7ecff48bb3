/*
 * Reports visible shapes on each slide whose visible shadow has a type outside a configured
 * allowed set. Check first rebuilds the allowed shadow types and their fix options from the rule's
 * XML values, then walks the slides and flags each offending shape with a ShadowFinding, all of
 * which share one options list.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using Microsoft.Office.Core;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class Shadows : Rule
    {
        public Shadows(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

        private List<int> allowedShadows;
        private List<FixOption> options;
        private CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Model));

        public override List<Finding> Check(PowerPointPresentation model)
        {
            allowedShadows = new List<int>();
            options = new List<FixOption>();
            foreach (XmlElement x in XmlValues)
            {
                // -2 marks a missing or unparsable type attribute, so a value such as type="abc"
                // is skipped, as is any integer not defined in MsoShadowType.
                int intParseResult = FileHelpers.ParseInt(x.GetAttribute("type"), -2);
                if (intParseResult != -2 && System.Enum.IsDefined(typeof(MsoShadowType), intParseResult))
                {
                    bool autoFix = FileHelpers.ParseBool(x.GetAttribute("autofix"), false);
                    allowedShadows.Add(intParseResult);
                    options.Add(new ShadowFixOption("", autoFix, intParseResult));
                }
            }
            // With no usable entries, shadow type 0 becomes the only allowed type and is
            // auto-fixed; with exactly one entry, that option is auto-fixed whatever its autofix
            // attribute said.
            if (options.Count == 0)
            {
                allowedShadows.Add(0);
                options.Add(new ShadowFixOption("", true, 0));
            }
            else if (options.Count == 1)
            {
                options[0].AutoFix = true;
            }
            List<Finding> findings = new List<Finding>();
            foreach (PowerPointSlide slide in model.Slides)
            {
                foreach (PowerPointShape shape in slide.VisibleShapesAndGroupShapes)
                {
                    // Shapes without a shadow object, or whose shadow is hidden, are not reported.
                    if (shape.Shadow != null && shape.Shadow.Visible == MsoTriState.msoTrue && !allowedShadows.Contains((int)shape.Shadow.Type))
                    {
                        // The resource key is built from the numeric shadow type, e.g. type 3
                        // looks up "msoShadow3".
                        ShadowFinding finding = new ShadowFinding(this, slide, shape, modelResources.GetString("msoShadow" + ((int)shape.Shadow.Type).ToString()), "")
                        {
                            FixOptions = options
                        };
                        findings.Add(finding);
                    }
                }
            }
            return findings;
        }
    }
}
