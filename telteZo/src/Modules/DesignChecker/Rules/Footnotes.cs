/*
 * Checks each slide for footnote numbers in body text and matching superscript markers (flags),
 * and reports numbers that lack a counterpart, gaps in a sequence, and repeats. Check walks every
 * run of every paragraph and skips runs that contain math. A superscript run goes to the flag
 * list; any other run goes to the footnote list when its size and vertical position qualify. Each
 * regex match is recorded with its number and a PowerPoint text range. Both lists are then sorted
 * and scanned the same way, one after the other, and each scan produces FootnoteFinding objects
 * for that slide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class Footnotes : Rule
    {
        /// <summary>
        /// Default footnote pattern: a digit run preceded by a space, carriage return, vertical tab
        /// or the start of the text, and followed by ')' and a space, so '1) Source' yields 1 while
        /// a bare '1)' at the end of a run does not match.
        /// </summary>
        private string pattern = @"(?<=[ \r\v]|^)(\d+)(?=[)] )";
        /// <summary>
        /// Default flag pattern: matches only when the whole run holds optional whitespace, one
        /// digit run and an optional ')', such as '3' or ' 3)'; any other text in the superscript
        /// run prevents a match.
        /// </summary>
        private string flagPattern = @"(?<=^[ \r\v]*)(\d+)(?=[)]?[ \r\v]*$)";
        /// <summary>
        /// A run counts as a footnote only if its BoundTop is strictly greater than this value,
        /// i.e. it starts lower on the slide.
        /// </summary>
        private float below;
        /// <summary>
        /// Runs with a larger font size are not treated as footnotes; float.MaxValue is the value
        /// given to ParseFloat alongside the attribute.
        /// </summary>
        private float maxFontSize;

        public Footnotes(System.Xml.XmlElement xRule, System.Xml.XmlElement xCategory) : base(xRule, xCategory)
        {
            // GetAttribute returns an empty string for a missing attribute, so absent or empty
            // attributes keep the default patterns above.
            string p = xRule.GetAttribute("pattern");
            string f = xRule.GetAttribute("flagPattern");
            if (!String.IsNullOrEmpty(p))
            {
                this.pattern = p;
            }
            if (!String.IsNullOrEmpty(f))
            {
                this.flagPattern = f;
            }
            this.below = FileHelpers.ParseFloat(xRule.GetAttribute("below"), 0);
            this.maxFontSize = FileHelpers.ParseFloat(xRule.GetAttribute("maxFontSize"), float.MaxValue);
        }

        public override List<telteZo.Modules.DesignChecker.Findings.Finding> Check(PowerPointPresentation model)
        {
            var findings = new List<telteZo.Modules.DesignChecker.Findings.Finding>();
            // Both regexes are built once per call and reused for every run of every slide.
            var regex = new Regex(pattern);
            var regexFlag = new Regex(flagPattern);
            foreach (var slide in model.Slides)
            {
                // store all footnote and flag occurrences in list
                List<FootnoteOccurrence> footnotes = new List<FootnoteOccurrence>();
                // The lists are recreated per slide, so numbering, gaps and pairing are judged
                // within one slide only.
                List<FootnoteOccurrence> flags = new List<FootnoteOccurrence>();
                foreach (var textFrame in slide.TextFrames)
                {
                    foreach (var paragraph in textFrame.Paragraphs)
                    {
                        foreach (var textrange in paragraph.Runs)
                        {
                            // exclude formulas
                            if (textrange.MathZones.Count == 0)
                            {
                                // we consider runs with superscript as flags, other runs under `below` as potential footnotes
                                if (textrange.Font.Superscript == MsoTriState.msoTrue)
                                {
                                    // Regex.Matches yields only successful matches, so the Success
                                    // test holds for each; group 1 holds the digits.
                                    foreach (Match m in regexFlag.Matches(textrange.Text))
                                    {
                                        if (m.Success)
                                        {
                                            // The pattern captures only digits, so int.Parse sees
                                            // a plain decimal number; '07' gives 7.
                                            int footnoteNumber = int.Parse(m.Groups[1].Value);
                                            // PowerPoint's Characters takes a 1-based start, hence
                                            // m.Index + 1; for run text ' 2' the match is at index
                                            // 1, so Characters[2, 1] selects the digit.
                                            OfficeTextRange tr = new OfficeTextRange(textrange.TextRange.Characters[m.Index + 1, m.Length]);
                                            flags.Add(new FootnoteOccurrence(footnoteNumber, tr));
                                        }
                                    }
                                }
                                else if (textrange.Font.Size <= maxFontSize && textrange.TextRange.BoundTop > below)
                                {
                                    foreach (Match m in regex.Matches(textrange.Text))
                                    {
                                        if (m.Success)
                                        {
                                            int footnoteNumber = int.Parse(m.Groups[1].Value);
                                            // Same 1-based conversion: in 'See 1) text' the digit
                                            // is at index 4, so Characters[5, 1] covers it.
                                            OfficeTextRange tr = new OfficeTextRange(textrange.TextRange.Characters[m.Index + 1, m.Length]);
                                            footnotes.Add(new FootnoteOccurrence(footnoteNumber, tr));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Slides with neither footnotes nor flags produce no findings; a slide with only
                // one kind still runs both scans, so every entry it has gets a missing-counterpart
                // finding.
                if (footnotes.Count > 0 || flags.Count > 0)
                {
                    // sort 
                    footnotes = footnotes.OrderBy(o => o.Number).ToList();
                    // Sorting places equal numbers side by side and leaves gaps between
                    // neighbours, which the scans below rely on; OrderBy is stable, so repeats
                    // keep their discovery order.
                    flags = flags.OrderBy(o => o.Number).ToList();
                    // check for duplicate or missing footnote numbers
                    var missingFootnotes = new List<int>();
                    // Holds every occurrence of a repeated number, including the first, without
                    // adding any object twice.
                    var duplicateFootnotes = new List<FootnoteOccurrence>();
                    for (int i = 0; i < footnotes.Count; i++)
                    {
                        var current = footnotes[i];
                        if (i > 0)
                        {
                            var last = footnotes[i - 1];
                            if (last.Number == current.Number)
                            {
                                // Contains compares references, since FootnoteOccurrence does not
                                // override Equals; for three entries numbered 2, step 1 adds the
                                // first and second, step 2 finds the second already present and
                                // adds only the third.
                                if (!duplicateFootnotes.Contains(last))
                                {
                                    duplicateFootnotes.Add(last);
                                }
                                duplicateFootnotes.Add(current);
                            }
                            else if (last.Number + 1 != current.Number)
                            {
                                // sequence
                                for (int j = last.Number + 1; j < current.Number; j++)
                                {
                                    // Every number strictly between two neighbours is recorded:
                                    // neighbours 2 and 5 add 3 and 4. Numbers below the smallest
                                    // one found are never reported.
                                    missingFootnotes.Add(j);
                                }
                            }
                        }
                        // Each occurrence, repeats included, is matched by number against all
                        // flags; a footnote 4 with no flag 4 gets its own finding.
                        if (flags.Count(o => o.Number == current.Number) == 0)
                        {
                            // flag missing
                            var finding = new FootnoteFinding(this, slide, new List<FootnoteOccurrence> { current }, string.Format(Resources.GetString("Footnotes_CorrespondingFlagMissing"), current.Number));
                            findings.Add(finding);
                        }
                    }
                    if (missingFootnotes.Count > 0)
                    {
                        // Singular or plural wording is chosen by how many numbers are missing,
                        // and the numbers are joined as '3, 4'; the finding attaches every
                        // footnote on the slide.
                        string label = (missingFootnotes.Count > 1) ? Resources.GetString("Footnotes_FootnotesMissingInSequence") : Resources.GetString("Footnotes_FootnoteMissingInSequence");
                        var finding = new FootnoteFinding(this, slide, footnotes, string.Format(label, string.Join(", ", missingFootnotes)));
                        findings.Add(finding);
                    }
                    if (duplicateFootnotes.Count > 0)
                    {
                        // The anonymous-type key compares Number by value, so each repeated number
                        // yields one finding listing all its occurrences, in ascending number
                        // order.
                        foreach (var grp in duplicateFootnotes.GroupBy(d => new { d.Number }).OrderBy(g => g.Key.Number).Select(g => new { g.Key.Number, Occurrences = g.ToList() }))
                        {
                            var finding = new FootnoteFinding(this, slide, grp.Occurrences, string.Format(Resources.GetString("Footnotes_DuplicateFootnote"), grp.Number));
                            findings.Add(finding);
                        }
                    }
                    // check for duplicate or missing flags
                    var missingFlags = new List<int>();
                    var duplicateFlags = new List<FootnoteOccurrence>();
                    // The flag scan mirrors the footnote scan with the roles swapped: repeats and
                    // gaps among flags, and flags with no footnote of the same number.
                    for (int i = 0; i < flags.Count; i++)
                    {
                        var current = flags[i];
                        if (i > 0)
                        {
                            var last = flags[i - 1];
                            if (last.Number == current.Number)
                            {
                                if (!duplicateFlags.Contains(last))
                                {
                                    duplicateFlags.Add(last);
                                }
                                duplicateFlags.Add(current);
                            }
                            else if (last.Number + 1 != current.Number)
                            {
                                // sequence
                                for (int j = last.Number + 1; j < current.Number; j++)
                                {
                                    missingFlags.Add(j);
                                }
                            }
                        }
                        if (footnotes.Count(o => o.Number == current.Number) == 0)
                        {
                            // footnote missing
                            var finding = new FootnoteFinding(this, slide, new List<FootnoteOccurrence> { current }, string.Format(Resources.GetString("Footnotes_CorrespondingFootnoteMissing"), current.Number));
                            findings.Add(finding);
                        }
                    }
                    if (missingFlags.Count > 0)
                    {
                        string label = (missingFlags.Count > 1) ? Resources.GetString("Footnotes_FlagsMissingInSequence") : Resources.GetString("Footnotes_FlagMissingInSequence");
                        // As with footnotes, the gap finding attaches every flag on the slide.
                        var finding = new FootnoteFinding(this, slide, flags, string.Format(label, string.Join(", ", missingFlags)));
                        findings.Add(finding);
                    }
                    if (duplicateFlags.Count > 0)
                    {
                        foreach (var grp in duplicateFlags.GroupBy(d => new { d.Number }).OrderBy(g => g.Key.Number).Select(g => new { g.Key.Number, Occurrences = g.ToList() }))
                        {
                            var finding = new FootnoteFinding(this, slide, grp.Occurrences, string.Format(Resources.GetString("Footnotes_DuplicateFlag"), grp.Number));
                            findings.Add(finding);
                        }
                    }


                }

            }
            // Findings come back in slide order; within a slide, the footnote scan's findings
            // precede the flag scan's.
            return findings;
        }
    }

    /// <summary>
    /// Pairs a parsed footnote or flag number with the text range where it was found; disposing it
    /// disposes that range, and a null range is skipped.
    /// </summary>
    public class FootnoteOccurrence : IDisposable
    {
        public int Number { get; set; }
        public OfficeTextRange TextRange { get; set; }

        public FootnoteOccurrence(int number, OfficeTextRange tr)
        {
            Number = number;
            TextRange = tr;
        }

        public void Dispose()
        {
            if (TextRange != null)
            {
                TextRange.Dispose();
            }
        }
    }
}
