/*
 * Flags each slide whose slide-show entry transition is not in a configured allowed list. Check
 * rebuilds the allowed effects, with one TransitionFixOption per effect, from the rule's XML
 * values on every call. It then compares each slide's EntryEffect against that list and attaches
 * the same options list to every TransitionFinding.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class Transitions : Rule
    {
        public Transitions(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

        private List<PpEntryEffect> allowedTransitions;
        private CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Model));
        private List<FixOption> options = new List<FixOption>();

        public override List<Finding> Check(PowerPointPresentation model)
        {
            allowedTransitions = new List<PpEntryEffect>();
            options = new List<FixOption>();
            foreach (XmlElement x in XmlValues)
            {
                // -2 marks a missing or unparsable entryEffect attribute; any other parsed integer
                // is cast to PpEntryEffect as it stands.
                int intParseResult = FileHelpers.ParseInt(x.GetAttribute("entryEffect"), -2);
                if (intParseResult != -2)
                {
                    bool autoFix = FileHelpers.ParseBool(x.GetAttribute("autofix"), false);
                    PpEntryEffect effect = (PpEntryEffect)intParseResult;
                    allowedTransitions.Add(effect);
                    options.Add(new TransitionFixOption("", autoFix, effect));
                }
            }
            // If nothing usable is configured, only ppEffectNone is allowed, with auto-fix on, so
            // every slide that has a transition is reported; a single configured effect is
            // likewise forced to auto-fix.
            if (options.Count == 0)
            {
                PpEntryEffect effect = PpEntryEffect.ppEffectNone;
                allowedTransitions.Add(effect);
                options.Add(new TransitionFixOption("", true, effect));
            }
            else if (options.Count == 1)
            {
                options[0].AutoFix = true;
            }
            List<Finding> findings = new List<Finding>();
            foreach (PowerPointSlide slide in model.Slides)
            {
                PpEntryEffect effect = slide.SlideShowTransition.EntryEffect;
                if (!allowedTransitions.Contains(effect))
                {
                    // The description joins two localized strings with ": ", the one keyed
                    // "Transition" and the one keyed by the effect's enum name, such as
                    // "ppEffectFade".
                    string resultDescription = string.Format("{0}: {1}", modelResources.GetString("Transition"), modelResources.GetString(effect.ToString()));
                    TransitionFinding finding = new TransitionFinding(this, slide, resultDescription, "")
                    {
                        FixOptions = options
                    };
                    findings.Add(finding);
                }
            }
            return findings;
        }
    }
}
