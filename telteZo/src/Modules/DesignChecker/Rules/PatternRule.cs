/*
 * Finds text on slides that matches the regular expressions listed under the rule's "patterns"
 * element, and turns each hit into a finding. Check compiles each pattern and filters text ranges
 * by language. It skips hits that overlap URLs, e-mail addresses or the pattern's ignore
 * expression, then cuts out the hit's own text range. Patterns with a fixed replacement give
 * standalone findings with one fix option. The others collect their hits in a FindingGroup per
 * pattern, which ProcessFindingGroups turns into shared fix options, dropping groups that offer no
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.Rules
{
    /// <summary>
    /// Derived rules pass the rule and category XML; passing titles as true limits the search to
    /// slide titles.
    /// </summary>
    public abstract class PatternRule : Rule
    {
        #region Properties

        /// <summary>
        /// When the rule has no "patterns" child this stays null, and Check returns null rather
        /// than an empty list.
        /// </summary>
        private XmlElement xPatterns;
        private bool titles;

        #endregion

        public PatternRule(XmlElement xRule, XmlElement xCategory, bool titles = false) : base(xRule, xCategory) {
            this.xPatterns = (XmlElement)xRule.SelectSingleNode("patterns");
            this.titles = titles;
        }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            if (xPatterns == null) { return null; }

            List<Finding> findings = new List<Finding>();
            Regex regexUrl = new Regex(@"(((ftp|https?):\/\/)|www\.)([a-z][\da-z\.-]+)\.([a-z]{2,6})([\/\w\.-?&]*)|(?<=[\s\v]|^)(mailto:)?[\w\d\.-]+@([a-z-]+\.)+[a-z]+(?=[\s\v]|$)");

            // check for languageIDs per pattern
            List<string> patterns2languageIDs = new List<string>();
            // Several pattern elements may share an id, so this collects "id_lcid" keys that let a
            // same-id pattern without languageIds skip languages a sibling already handles.
            // RemoveEmptyEntries drops blanks from doubled or trailing bars.
            foreach (XmlElement xPattern in xPatterns.SelectNodes("pattern[@languageIds!='']"))
            {
                string patternID = xPattern.GetAttribute("id");
                foreach (string lcid in xPattern.GetAttribute("languageIds").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    patterns2languageIDs.Add(patternID + "_" + lcid);
                }
            }

            foreach (XmlElement xPattern in xPatterns.SelectNodes("pattern"))
            {
                string pattern = xPattern.InnerText;
                if (string.IsNullOrWhiteSpace(pattern)) { continue; }
                // An invalid expression throws here, which ends the whole check.
                Regex regexPattern = new Regex(pattern);
                string patternID = xPattern.GetAttribute("id");
                string[] languageIDs = xPattern.GetAttribute("languageIds").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                string replace = xPattern.HasAttribute("replace") ? xPattern.GetAttribute("replace") : null;
                string ignore = xPattern.HasAttribute("ignore") ? xPattern.GetAttribute("ignore") : null;
                Regex regexIgnore = null;
                if (ignore != null)
                {
                    regexIgnore = new Regex(ignore);
                }
                // autofix names a 1-based alternative of the pattern that counts as correct; 0, a
                // missing value or an unparsable value means none.
                int autofix = FileHelpers.ParseInt(xPattern.GetAttribute("autofix"), 0);
                if (autofix > 0) {
                    string[] replacements = pattern.Split(new char[] { '|' });
                    if (autofix <= replacements.Length) { 
                        // The chosen alternative becomes the replacement after every "(?...)"
                        // construct and the outer parentheses are removed. For "(colour)|(color)"
                        // with autofix 2 the split gives "(colour)" and "(color)", and the second
                        // trims to "color". A bar inside an alternative also splits it, and an
                        // index beyond the count leaves replace as it was.
                        replace = Regex.Replace(replacements[autofix - 1], @"\(\?[^)]*\)", "").Trim(new char[] { '(', ')' });
                    }
                }
                // A group is only made when no single replacement is known; its hits are compared
                // with each other later to derive fix options.
                FindingGroup findingGroup = replace == null ? new FindingGroup(this) : null;

                foreach (PowerPointSlide slide in model.Slides)
                {
                    List<OfficeTextRange> otrs = slide.TextRanges;
                    // In title mode only a non-empty title range is searched and body text is
                    // ignored.
                    if (titles)
                    {
                        otrs = new List<OfficeTextRange>();
                        if (slide.Title != null && slide.Title.TextRange != null && slide.Title.TextRange.Text.Length>0) { otrs.Add(slide.Title.TextRange); }
                    }
                    foreach (OfficeTextRange otr in otrs)
                    {
                        if (string.IsNullOrWhiteSpace(otr.Text)) { continue; }
                        // The pattern applies when the range's language is in its list, or when
                        // its list is empty and no same-id pattern lists that language. With id
                        // "x" once with languageIds "1031" and once without, a range in 1031 is
                        // checked only by the first.
                        if (languageIDs.Contains(((int)otr.LanguageID).ToString()) || (languageIDs.Length == 0 && !patterns2languageIDs.Contains(patternID + "_" + ((int)otr.LanguageID).ToString())))
                        {
                            var matchesUrl = regexUrl.Matches(otr.Text);
                            MatchCollection matchesIgnore = null;
                            if (regexIgnore != null)
                            {
                                matchesIgnore = regexIgnore.Matches(otr.Text);
                            }
                            foreach (Match match in regexPattern.Matches(otr.Text))
                            {
                                // A hit is dropped when its first or last character lies inside
                                // any URL match or ignore match.
                                if (IsOverlappingMatch(match, matchesUrl) || matchesIgnore != null && IsOverlappingMatch(match, matchesIgnore)) { continue; }
                                Microsoft.Office.Core.TextRange2 tr = null;
                                int groupIndex = 0;
                                Group successfulGroup = null;
                                // With no capture groups the whole match is used, and
                                // get_Characters is 1-based, hence the +1. Otherwise the first
                                // group that took part in the match is used and its number becomes
                                // groupIndex, so in "(colour)|(color)" a hit on "color" gets 2.
                                if (match.Groups.Count == 1)
                                {
                                    // get textrange of entire match (groupnames)
                                    tr = otr.TextRange.get_Characters(match.Index + 1, match.Length);
                                    successfulGroup = match.Groups[0];
                                }
                                else
                                {
                                    // find named textrange (starting with group 1)
                                    for (int g = 1; g < match.Groups.Count; g++)
                                    {
                                        Group group = match.Groups[g];
                                        if (group.Success)
                                        {
                                            groupIndex = g;
                                            tr = otr.TextRange.get_Characters(group.Index + 1, group.Length);
                                            successfulGroup = group;
                                            break;
                                        }
                                    }
                                }
                                // Hits of the variant chosen by autofix are already correct and
                                // produce no finding. For a whole-match hit, groupIndex stays 0,
                                // and autofix 0 means no variant is chosen, so it is kept.
                                if (tr != null && (autofix == 0 || groupIndex!=autofix))
                                {
                                    // Context per side: a 4-character hit gets (20 - 4) / 2 = 8
                                    // characters, and hits of 10 or more characters get the
                                    // minimum of 5.
                                    int characters = Math.Max(5, (20 - successfulGroup.Length) / 2);
                                    // Start and end are clamped to the text bounds. An ellipsis is
                                    // added only where text was cut, and zero-width spaces mark
                                    // the hit's bounds inside the snippet.
                                    int start = Math.Max(successfulGroup.Index - characters, 0);
                                    int end = Math.Min(successfulGroup.Index + successfulGroup.Length + characters, otr.Text.Length);
                                    string textAfter = string.Format("{0}{1}\u200B{2}\u200B{3}{4}",
                                        start == 0 ? "" : "...",
                                        otr.Text.Substring(start, successfulGroup.Index - start),
                                        successfulGroup.Value,
                                        otr.Text.Substring(successfulGroup.Index + successfulGroup.Length, end - successfulGroup.Index - successfulGroup.Length),
                                        end == otr.Text.Length ? "" : "...");
                                    // The description comes from the resource key "{rule
                                    // id}_{pattern id}_Description", and the finding's range is
                                    // narrowed to the hit's characters.
                                    TextRangeFinding f = new TextRangeFinding(this, slide, new OfficeTextRange(tr, otr.IsTitle, otr.TableShape, true), textAfter, Resources.GetString($"{Id}_{patternID}_Description"));
                                    if (replace != null)
                                    {
                                        // Each hit becomes its own finding, carrying the
                                        // configured or autofix-derived replacement.
                                        TextRangeFixOption fixOption = new TextRangeFixOption("", true, replace);
                                        f.AddFixOption(fixOption);
                                        findings.Add(f);
                                    }
                                    else if (findingGroup != null)
                                    {
                                        // The occurrence records the group number and matched
                                        // text, so identical variants can be counted across the
                                        // whole presentation.
                                        f.GroupLabel = successfulGroup.Value;
                                        findingGroup.FixOptionOccurrences.Add(new FixOptionOccurrence(f, groupIndex, successfulGroup.Value));
                                        findingGroup.AddFinding(f);
                                    }
                                }
                            }
                        }
                    }
                }
                // Empty groups are not returned; non-empty ones stay in the list until
                // ProcessFindingGroups filters them.
                if (findingGroup != null && findingGroup.Findings.Count > 0)
                {
                    findings.Add(findingGroup);
                }
            }
            ProcessFindingGroups(findings);
            return findings;
        }

        private bool IsOverlappingMatch(Match match, MatchCollection matches)
        {
            foreach (Match m in matches)
            {
                int startTitleAppearance = match.Index;
                int endTitleAppearance = match.Index + match.Length - 1;
                int startUrl = m.Index;
                int endUrl = m.Index + m.Length - 1;

                if ((startTitleAppearance >= startUrl && startTitleAppearance <= endUrl)
                    || (endTitleAppearance >= startUrl && endTitleAppearance <= endUrl))
                {
                    return true;
                }
            }
            return false;
        }

        private void ProcessFindingGroups(List<Finding> findings)
        {
            List<FindingGroup> remove = new List<FindingGroup>();
            foreach (FindingGroup findingGroup in findings.OfType<FindingGroup>())
            {
                // A group with fewer than two hits cannot show alternative variants, so it is
                // dropped.
                if (findingGroup.FixOptionOccurrences.Count < 2)
                {
                    remove.Add(findingGroup);
                    continue;
                }

                // Hits are bucketed by group number and matched text and ordered by group number,
                // so "Color" and "color" in the same group are separate variants.
                var arr = from f in findingGroup.FixOptionOccurrences
                          group f by new { f.Index, f.Value } into g
                          orderby g.Key.Index
                          select new { Findings = g.Select(a => a.Finding).ToList(), g.Key.Index, g.Key.Value, Count = g.Count() };
                // Finds the highest and second-highest counts. A tie for the top sets secondMax equal
                // to max.
                int max = 0;
                int secondMax = 0;
                // With variant counts 5 and 2, max ends at 5 and secondMax at 2.
                foreach (var a in arr)
                {
                    if (a.Count > max)
                    {
                        secondMax = max;
                        max = a.Count;
                    }
                    else if (a.Count > secondMax && a.Count <= max)  // check second-largest group - if one match is clearly more frequent than all other matches
                    {
                        secondMax =  a.Count;
                    }
                }
                var arrList = new List<FixOption>();
                foreach (var a in arr)
                {
                    string replacement = (string)a.Value;
                    // Only a variant that outnumbers every other one is marked as automatic.
                    // Counts 5 and 2 mark the 5-variant, counts 3 and 3 mark none, and a lone
                    // variant has secondMax 0 and is not marked.
                    bool autoFix = a.Count == max && secondMax<max && secondMax>0;
                    var f = new TextRangeFixOption(replacement, autoFix, replacement);
                    // Each option keeps only its own variant's findings, while every finding in
                    // the group receives the full option list below.
                    f.Findings = a.Findings;
                    arrList.Add(f);
                };
                // if a match was found not only once or multiple times in the same text range
                if (arrList.Count > 1)
                {
                    foreach (TextRangeFinding f in findingGroup.Findings)
                    {
                        f.FixOptions = arrList;
                    }
                    findingGroup.FixOptions = arrList;
                    findingGroup.Label = string.Join(", ", arrList.Select(o => o.Label));
                    findingGroup.FixOptions = arrList;
                }
                else
                {
                    // One variant means all hits share the same group and text, so there is
                    // nothing to choose and the group is removed.
                    remove.Add(findingGroup);
                }
            }
            // Groups are removed after the loop because findings is being enumerated through
            // OfType above.
            foreach (FindingGroup findingGroup in remove)
            {
                findings.Remove(findingGroup);
            }
        }
    }
}
