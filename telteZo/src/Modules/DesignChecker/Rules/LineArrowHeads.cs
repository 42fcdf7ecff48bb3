/*
 * Flags shapes whose visible line carries a begin or end arrowhead that is not in the rule's
 * allowed formats, and offers each allowed format as a fix. Check first rebuilds the allowed
 * formats and fix options from the rule's XmlValues. It then visits the visible shapes and group
 * shapes of every slide, skips groups, charts and tables, and creates one LineArrowHeadFinding per
 * offending shape. Customize opens a modal settings dialog built from the rule and profile XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using telteZo.Resources.Modules.DesignChecker;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class LineArrowHeads : Rule
    {
        private List<OfficeArrowHeadFormat> allowedFormats;
        private List<FixOption> options;
        private CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Model));
        public LineArrowHeads(System.Xml.XmlElement xRule, System.Xml.XmlElement xCategory) : base(xRule, xCategory)
        {
       
          
        }
        public override List<Finding> Check(PowerPointPresentation model)
        {
            // Both lists are rebuilt on every Check, so they reflect the XML values at the time of
            // the call.
            allowedFormats = new List<OfficeArrowHeadFormat>();
            options = new List<FixOption>();
            foreach (XmlElement xVal in XmlValues)
            {
            
                var len = Microsoft.Office.Core.MsoArrowheadLength.msoArrowheadLengthMixed;
                var sty = Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadStyleMixed;
                var wid = Microsoft.Office.Core.MsoArrowheadWidth.msoArrowheadWidthMixed;
                // Enum.TryParse accepts member names or numeric values and returns false when the
                // text parses as neither.
                bool alen = Enum.TryParse(xVal.GetAttribute("length"), out len);
                bool asty = Enum.TryParse(xVal.GetAttribute("style"), out sty);
                bool awid = Enum.TryParse(xVal.GetAttribute("width"), out wid);
                bool autofix = Helpers.FileHelpers.ParseBool(xVal.GetAttribute("autofix"), false);
                // An entry becomes an allowed format and a fix option only when all three
                // attributes parse; one failing attribute drops the whole entry.
                if (alen && asty && awid)
                {
                    var format = new OfficeArrowHeadFormat(len, sty, wid);
                    allowedFormats.Add(format);
                    // The option is labelled with the format's ToString text and carries the
                    // format to apply.
                    options.Add(new LineArrowHeadFixOption(format.ToString(), autofix, format));

                }
            }
            // With exactly one allowed format there is no choice to make, so that option is marked
            // for automatic fixing whatever its autofix attribute says.
            if (options.Count == 1)
            {
                options[0].AutoFix = true;
            }
            var findings = new List<Finding>();

          
            // With no valid allowed format the slides are not examined at all and no findings are
            // returned.
            if (allowedFormats.Count == 0)
            {
                return findings;
            }
            var occurrences = new List<FixOptionOccurrence>();
            foreach (var slide in model.Slides)
            {
                foreach (var shape in slide.VisibleShapesAndGroupShapes)
                {
                    // Group, chart and table shapes are skipped, so only the line of an ordinary
                    // shape is examined.
                    if (shape.Type != Microsoft.Office.Core.MsoShapeType.msoGroup && shape.Type != Microsoft.Office.Core.MsoShapeType.msoChart && shape.HasTable == Microsoft.Office.Core.MsoTriState.msoFalse)
                    {
                    
                        var line = shape.Line;
                        // Lines that are not visible never produce a finding, whatever their
                        // arrowhead settings.
                        if (line.Visible == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            OfficeArrowHeadFormat beginArrowHead = null;
                            OfficeArrowHeadFormat endArrowHead = null;
                            // An end without an arrowhead stays null and is not checked, so a line
                            // with no arrowheads always passes.
                            if (line.BeginArrowheadStyle != Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadNone)
                            {
                                beginArrowHead = new OfficeArrowHeadFormat(line.BeginArrowheadLength, line.BeginArrowheadStyle, line.BeginArrowheadWidth);
                            }
                            if (line.EndArrowheadStyle != Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadNone)
                            {
                                endArrowHead = new OfficeArrowHeadFormat(line.EndArrowheadLength, line.EndArrowheadStyle, line.EndArrowheadWidth);
                            }
                            // A shape is reported once even when both ends break the rule; whether
                            // a format counts as allowed depends on how OfficeArrowHeadFormat
                            // compares in Contains.
                            if ((beginArrowHead != null && !allowedFormats.Contains(beginArrowHead)) || (endArrowHead != null && !allowedFormats.Contains(endArrowHead)))
                            {
                                // The label lists every end that has an arrowhead, joined by ' / '
                                // when both exist, e.g. '<Begin> X / <End> Y' with localized
                                // words; an allowed begin is still listed when only the end is
                                // disallowed.
                                string formatName = (beginArrowHead != null) ? $"{modelResources.GetString("Begin")} {beginArrowHead}" : "";
                                string formatName2 = (endArrowHead != null) ? $"{modelResources.GetString("End")} {endArrowHead}" : "";
                                string formatNames = formatName + ((formatName != "" && formatName2 != "") ? " / " : "") + formatName2;
                                var finding = new LineArrowHeadFinding(this, slide, shape, formatNames);
                                // All findings from one Check share the same options list
                                // instance.
                                finding.FixOptions = options;
                                findings.Add(finding);
                            }

                        }
                        
                    }
                    
                       
                }
               
            }
            return findings;
        }
        public override void Customize(XmlElement xProfileRule)
        {
            // The using block disposes the form once the modal dialog closes.
            using (var form = new telteZo.Modules.DesignChecker.Settings.LineArrowHeadSettingsForm(this.xRule, xProfileRule))
            {
                telteZo.Helpers.PowerPointHelpers.CenterForm(form);
                form.ShowDialog();
            }

        }

    }
}
