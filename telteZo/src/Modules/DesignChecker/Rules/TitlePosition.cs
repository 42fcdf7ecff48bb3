/*
 * Flags slides whose title shape has moved or been resized relative to the title on its layout,
 * and offers a fix that restores the layout's geometry. Check compares the left, top, width and
 * height of both titles. It reports a finding when any difference exceeds the sensitivity read
 * from the rule XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PptShape = Microsoft.Office.Interop.PowerPoint.Shape;
using PptRange = Microsoft.Office.Interop.PowerPoint.TextRange;

namespace telteZo.Modules.DesignChecker.Rules {
    public class TitlePosition : Rule {

        private float sensitivity;

        public TitlePosition(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) {
            // Sensitivity uses the same units as shape geometry, which the finding text labels as
            // points.
            sensitivity = FileHelpers.ParseFloat(xRule.GetAttribute("sensitivity"), 0.25f);
        }

        public override List<Findings.Finding> Check(PowerPointPresentation model) {
            List<Findings.Finding> findings = new List<Findings.Finding>();
            foreach (PowerPointSlide slide in model.Slides) {
                PowerPointShape slideTitle = slide.Title;
                PowerPointShape layoutTitle = slide.LayoutTitle;
                // Slides that lack either title are skipped without a finding.
                if (slideTitle != null && layoutTitle != null) {
                    float dx = slideTitle.Left - layoutTitle.Left;
                    float dy = slideTitle.Top - layoutTitle.Top;
                    float dw = slideTitle.Width - layoutTitle.Width;
                    float dh = slideTitle.Height - layoutTitle.Height;
                    // The comparison is strict. With sensitivity 0.25, a title 0.5 pt right of the
                    // layout's gives dx = 0.5 and a finding, while a difference of exactly 0.25
                    // gives none. The message rounds to one decimal, so 0.26 shows as 0.3.
                    if (Math.Abs(dx) > sensitivity || Math.Abs(dy) > sensitivity || Math.Abs(dw) > sensitivity || Math.Abs(dh) > sensitivity) {
                        ShapePositionFinding finding = new ShapePositionFinding(this, slide, slideTitle, String.Format("Δx={0:N1} pt, Δy={1:N1} pt, Δw={2:N1} pt, Δh={3:N1} pt", dx, dy, dw, dh), "");
                        ShapePositionFixOption option = new ShapePositionFixOption("", true, layoutTitle.Left, layoutTitle.Top, layoutTitle.Width, layoutTitle.Height, false);
                        finding.AddFixOption(option);
                        findings.Add(finding);
                    }
                }
            }
            return (findings);
        }

        /// <summary>
        /// Profile settings leave this rule unchanged; sensitivity is set only in the constructor.
        /// </summary>
        public override void Customize(XmlElement xProfileRule) {
        }

    }
}
