/*
 * Reports animation effects on each slide whose type is not in the rule's allowed list. On every
 * call, Check rebuilds the allowed effect types and the matching fix options from the rule's XML
 * values. It then walks the main sequence and every interactive sequence of each slide through
 * AddFinding, which reads those fields.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class Animations : Rule
    {
        /// <summary>
        /// Filled by Check before AddFinding reads it; each effect's EffectType, cast to int, is
        /// compared against this list.
        /// </summary>
        private List<int> allowedAnimEffects;
        private List<FixOption> options = new List<FixOption>();
        private static CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(Resources.Modules.DesignChecker.Model)); 

        public Animations(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
        }
        public override List<Finding> Check(PowerPointPresentation model)
        {
            // Bestimme Liste der erlaubten Animationseffecttypen (XmlValues)
            this.allowedAnimEffects = new List<int>();
            this.options = new List<FixOption>(); 
            foreach (XmlElement xVal in this.XmlValues)
            {
                int et = FileHelpers.ParseInt(xVal.GetAttribute("effectType"), 0);
                // Entries whose effectType parses to 0, the fallback passed to ParseInt, are
                // skipped.
                if (et != 0)
                {
                    bool af = FileHelpers.ParseBool(xVal.GetAttribute("autofix"), false);
                    
                    this.allowedAnimEffects.Add(et);
                    this.options.Add(new AnimationFixOption("", af, et)); 
                }
            }
            // With no allowed types, -1 becomes the only allowed value and its option is
            // auto-fixed, so every effect whose type differs from -1 is reported. A single
            // configured option is always made AutoFix.
            if(this.options.Count == 0)
            {
                this.allowedAnimEffects.Add(-1);
                this.options.Add(new AnimationFixOption("", true, -1));
            }
            else if(this.options.Count == 1)
            {
                this.options[0].AutoFix = true; 
            }
            List<Finding> findings = new List<Finding>();

            foreach (PowerPointSlide sld in model.Slides)
            {
                AddFinding(sld, sld.TimeLine.MainSequence, findings);
                Sequences seqIs = sld.TimeLine.InteractiveSequences;
                foreach (Sequence seqI in seqIs)
                {
                    AddFinding(sld, seqI, findings);
                    // Each interactive sequence is released once scanned, and the collection is
                    // released after the loop.
                    Marshal.ReleaseComObject(seqI); 
                }
                Marshal.ReleaseComObject(seqIs);
            }

            return findings;
        }        
        private void AddFinding(PowerPointSlide sld, Sequence sequence, List<Finding> findings)
        {
            foreach (Effect a in sequence)
            {
                if (!this.allowedAnimEffects.Contains((int)a.EffectType))
                {
                    // The description is the resource string looked up by the effect type's enum
                    // name, and the detail is the effect's DisplayName.
                    AnimationFinding fnd = new AnimationFinding(this, sld, a, modelResources.GetString(a.EffectType.ToString()), a.DisplayName);
                    // All findings share the one options list built in this Check call.
                    fnd.FixOptions = this.options; 
                    findings.Add(fnd);
                }
                else
                {
                    // Only allowed effects are released here; reported effects stay referenced by
                    // their finding.
                    Marshal.ReleaseComObject(a); 
                }
            }
        }
    }
}
