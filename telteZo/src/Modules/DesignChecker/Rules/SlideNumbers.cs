/*
 * Sorts slides by the state of their slide number into three finding groups: shown with text,
 * shown but empty, and hidden. Only slides whose custom layout has a slide-number placeholder and
 * whose slide-number header/footer is non-null take part. Each finding gets the fix options of its
 * group. Only non-empty groups are returned, in the order existing, empty, missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;

using modelResources = telteZo.Resources.Modules.DesignChecker.Model;
using telteZo.Resources;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class SlideNumbers : Rule
    {
        //needed for translation of logging results
        private static CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(modelResources));

        public SlideNumbers(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            //init
            List<Finding> findings = new List<Finding>();
            // Each option is one instance, shared by every group and finding. Both also become the
            // rule's own FixOptions at the end.
            FixOption fixInsert = new FixOption(Resources.GetString("Insert"), false);
            FixOption fixDelete = new FixOption(Resources.GetString("Delete"), false, true);
            FindingGroup findingGroup1 = new FindingGroup(this);
            findingGroup1.AddFixOption(fixDelete);
            findingGroup1.Label = Resources.GetString("Existing");
            FindingGroup findingGroup2 = new FindingGroup(this);
            findingGroup2.AddFixOption(fixInsert);
            findingGroup2.AddFixOption(fixDelete);
            findingGroup2.Label = Resources.GetString("Empty");
            FindingGroup findingGroup3 = new FindingGroup(this);
            findingGroup3.AddFixOption(fixInsert);
            findingGroup3.Label = Resources.GetString("Missing");

            foreach (PowerPointSlide slide in model.Slides)
            {
                // A slide whose layout has no slide-number placeholder is skipped entirely and
                // yields no finding.
                PowerPointShape slideNumberPlaceholder = slide.CustomLayout.Shapes.FirstOrDefault(s => s.PlaceholderFormat?.Type ==
                    Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderSlideNumber);

                if (slideNumberPlaceholder != null)
                {
                    PowerPointHeaderFooter footer = slide.HeadersFooters.SlideNumber;
                    if (footer != null)
                    {
                        // The slide itself may lack the placeholder shape; slideNumberShape is
                        // then null and is passed to the finding as is.
                        PowerPointShape slideNumberShape = slide.Shapes.FirstOrDefault(s => s.PlaceholderFormat?.Type ==
                            Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderSlideNumber);

                        SlideNumberFinding sf = new SlideNumberFinding(this, slide, footer, slideNumberShape, slideNumberPlaceholder, $"{modelResources.GetString("Slide")} {slide.SlideNumber}");

                        if (footer.Visible == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            // When the shape is missing this comparison is false, so a visible
                            // number with no shape goes to the Existing group. Only a present
                            // shape with empty text counts as Empty.
                            if (slideNumberShape?.TextRange.Text == "")
                            {
                                //Fund: Existiert, aber leer
                                sf.AddFixOption(fixInsert);
                                sf.AddFixOption(fixDelete);
                                findingGroup2.AddFinding(sf);
                            }
                            else
                            {
                                //Fund: Existiert, kann gelöscht werden
                                sf.AddFixOption(fixDelete);
                                findingGroup1.AddFinding(sf);
                            }
                        }
                        else
                        {
                            //Fund: Existiert nicht
                            sf.AddFixOption(fixInsert);
                            // A hidden slide number can only be inserted, so this group offers
                            // Insert alone.
                            findingGroup3.AddFinding(sf);
                        }
                    }
                }
            }

            // Groups with no findings are left out, so the result lists only states that occur.
            if (findingGroup1.Findings.Count > 0) findings.Add(findingGroup1);
            if (findingGroup2.Findings.Count > 0) findings.Add(findingGroup2);
            if (findingGroup3.Findings.Count > 0) findings.Add(findingGroup3);

            this.FixOptions = new List<FixOption>
            {
                fixInsert, fixDelete
            };

            return findings;
        }
    }
}
