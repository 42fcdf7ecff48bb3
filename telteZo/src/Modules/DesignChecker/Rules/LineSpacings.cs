/*
 * Flags paragraph line spacings in non-title text frames that match none of the spacing formats
 * configured for the rule, and groups the results by offending format. Check first rebuilds the
 * allowed formats and their fix options from the rule's XML values. It then walks each slide's
 * paragraphs, merging consecutive paragraphs with the same format into one run so that each run
 * yields a single finding. The findings are bundled into one FindingGroup per distinct disallowed
 * format, and every finding and group shares the same fix option list. Customize opens a modal
 * settings dialog for editing the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Settings;
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class LineSpacings : Rule
    {
        /// <summary>
        /// Rebuilt at the start of every Check call; membership tests go through the format's
        /// Equals.
        /// </summary>
        private List<OfficeLineSpacingFormat> allowedFormats;
        /// <summary>
        /// Holds one fix option per allowed format, in the same order; the same list instance is
        /// attached to every finding and group.
        /// </summary>
        List<FixOption> options;

        public LineSpacings(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }
        
        public override List<Finding> Check(PowerPointPresentation model)
        {
            allowedFormats = new List<OfficeLineSpacingFormat>();
            options = new List<FixOption>();

            //Load allowed line spacings
            foreach (XmlElement xValue in XmlValues)
            {
                // The second arguments supply the defaults: no space before or after, single
                // spacing within, indent level 0, and autofix off.
                float spaceBefore = FileHelpers.ParseFloat(xValue.GetAttribute("spaceBefore"), 0);
                float spaceWithin = FileHelpers.ParseFloat(xValue.GetAttribute("spaceWithin"), 1);
                float spaceAfter = FileHelpers.ParseFloat(xValue.GetAttribute("spaceAfter"), 0);
                MsoTriState lineRuleBefore = FileHelpers.ParseMsoTriState(xValue.GetAttribute("lineRuleBefore"));
                MsoTriState lineRuleWithin = FileHelpers.ParseMsoTriState(xValue.GetAttribute("lineRuleWithin"));
                MsoTriState lineRuleAfter = FileHelpers.ParseMsoTriState(xValue.GetAttribute("lineRuleAfter"));
                int indentLevel = FileHelpers.ParseInt(xValue.GetAttribute("indentLevel"), 0);
                bool autoFix = FileHelpers.ParseBool(xValue.GetAttribute("autofix"), false);
                OfficeLineSpacingFormat allowedFormat = new OfficeLineSpacingFormat(spaceBefore, spaceWithin, spaceAfter, lineRuleBefore, lineRuleWithin, lineRuleAfter, indentLevel);
                allowedFormats.Add(allowedFormat);
                options.Add(new LineSpacingFixOption("", autoFix, allowedFormat));
            }
            // With a single allowed format there is only one possible fix, so it is made automatic
            // whatever its autofix attribute says.
            if (options.Count == 1)
            {
                options[0].AutoFix = true;
            }

            List<Finding> findings = new List<Finding>();
            // With no configured formats nothing can be judged, so no slides are scanned.
            if (allowedFormats.Count == 0) return findings;

            List<FixOptionOccurrence> findingsOccurrences = new List<FixOptionOccurrence>();
            foreach (PowerPointSlide slide in model.Slides)
            {
                // Title frames and frames without text are skipped.
                foreach (PowerPointTextFrame textFrame in slide.TextFrames.Where(t => t.TextRange != null && !t.IsTitle))
                {
                    // We are storing the combined format and text of consecutive paragraphs
                    // to merge them into one finding
                    OfficeLineSpacingFormat currentFormat = null;
                    // -1 means no run has started yet, so the first format change only opens a run
                    // instead of emitting a finding.
                    int currentStart = -1;
                    string currentText = "";
                    foreach (var paragraph in textFrame.Paragraphs)
                    {
                        var pf = paragraph.ParagraphFormat;
                        OfficeLineSpacingFormat spaceFormat = new OfficeLineSpacingFormat(pf.SpaceBefore, pf.SpaceWithin, pf.SpaceAfter, pf.LineRuleBefore, pf.LineRuleWithin, pf.LineRuleAfter, pf.IndentLevel);
                        int paragraphStart = paragraph.TextRange.Start;
                        string paragraphText = paragraph.Text;

                        // A change in format closes the current run; paragraphs with an identical
                        // format keep extending it.
                        if(!spaceFormat.Equals(currentFormat))
                        {
                            if (currentStart > -1 && !allowedFormats.Contains(currentFormat))
                            {
                                // The run spans from its first character up to, but not including,
                                // the first character of the current paragraph.
                                var to = new OfficeTextRange(textFrame.TextRange.TextRange.get_Characters(currentStart, paragraphStart - currentStart), textFrame.IsTitle, textFrame.TableShape, true);
                                var finding = new LineSpacingFinding(this, slide, to, currentFormat, string.Format("{0}: {1}", currentFormat, currentText));
                                finding.FixOptions = options;
                                findingsOccurrences.Add(new FixOptionOccurrence(finding, -1, currentFormat));
                            }

                            currentFormat = spaceFormat;
                            currentStart = paragraphStart;
                            currentText = "";
                        }
                        // Text accumulates for the finding message across every paragraph of the
                        // run, including the one that opened it.
                        currentText += paragraphText;
                        
                    }

                    // Finish up the last currently processed run
                    if (currentStart > -1 && !allowedFormats.Contains(currentFormat))
                    {
                        // Character positions are 1-based, so the final run reaches the end of the
                        // text: with a length of 10 and a run starting at 4, 10 - 4 + 1 = 7
                        // characters are taken.
                        var to = new OfficeTextRange(textFrame.TextRange.TextRange.get_Characters(currentStart, textFrame.TextRange.TextRange.Length - currentStart + 1), textFrame.IsTitle, textFrame.TableShape, true);
                        var finding = new LineSpacingFinding(this, slide, to, currentFormat, string.Format("{0}: {1}", currentFormat, currentText));
                        finding.FixOptions = options;
                        findingsOccurrences.Add(new FixOptionOccurrence(finding, -1, currentFormat));
                    }
                }
            }

            // Add a FindingGroup for each unallowed spaceformat
            foreach(var group in findingsOccurrences.GroupBy(f => new { f.Value }).Select(g => new { Format = g.Key.Value, Findings = g.Select(a => a.Finding).ToList(), Count = g.Count() })) {
                // Occurrences are grouped by format value, so three runs with the same disallowed
                // spacing, even on different slides, end up in one group.
                FindingGroup group1 = new FindingGroup(this);
                group1.FixOptions = options;
                // The doubled braces leave a literal {0} placeholder in the label, in front of the
                // format text.
                group1.Label = string.Format("{{0}}x {0}", group.Format);
                group1.AddFindings(group.Findings);
                findings.Add(group1);
            }

            return findings;
        }

        public override void Customize(XmlElement xProfileRule)
        {
            // The dialog is modal and is disposed when it closes; it receives both the rule
            // element and the profile's rule element.
            using (LineSpacingSettingsForm sf = new LineSpacingSettingsForm(xRule, xProfileRule))
            {
                PowerPointHelpers.CenterForm(sf);
                sf.ShowDialog();
            }
        }
    }
}
