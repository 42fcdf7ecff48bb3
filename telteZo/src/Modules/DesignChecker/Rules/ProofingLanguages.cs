/*
 * Reports text whose proofing language is unwanted and offers to change it. Check reads the
 * allowed LCIDs, then walks every run of every text frame and cuts the runs into segments of one
 * language. Segments outside the allowed list, or every segment when the list is empty, become
 * findings keyed by language. These are merged into one FindingGroup whose fix options name target
 * languages, with a leading language preselected. GetLanguageName turns an LCID into the
 * upper-case two-letter code used in labels, and Customize opens the rule's settings dialog.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Settings;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class ProofingLanguages : Rule
    {
        #region Properties

        /// <summary>
        /// Rebuilt at the start of each Check from the "lcid" attributes of XmlValues; values that
        /// are missing, unparsable or not positive are skipped.
        /// </summary>
        private List<Microsoft.Office.Core.MsoLanguageID> allowedLanguages;

        #endregion

        public ProofingLanguages(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            allowedLanguages = new List<Microsoft.Office.Core.MsoLanguageID>();
            foreach (XmlElement xValue in XmlValues)
            {
                Microsoft.Office.Core.MsoLanguageID lcid = (Microsoft.Office.Core.MsoLanguageID)FileHelpers.ParseInt(xValue.GetAttribute("lcid"), -1);
                if (lcid > 0) {
                    allowedLanguages.Add(lcid);
                }
            }

            List<Finding> findings = new List<Finding>();

            // group by language
            List<FixOptionOccurrence> occurrences = new List<FixOptionOccurrence>();
            foreach (PowerPointSlide slide in model.Slides)
            {
                foreach (PowerPointTextFrame tf in slide.TextFrames)
                {
                    // ptl is the open segment's language and pts its 1-based start, with -1
                    // meaning no segment is open yet. Starting from the mixed-language value makes
                    // the first run with a concrete language open a segment.
                    Microsoft.Office.Core.MsoLanguageID ptl = Microsoft.Office.Core.MsoLanguageID.msoLanguageIDMixed;
                    int pts = -1;
                    // go through every text range (i.e. parts with a differnt format) of the current paragraph
                    string text = "";
                    foreach (OfficeParagraph para in tf.Paragraphs)
                    {
                        foreach (OfficeTextRange part in para.Runs)
                        {
                            // Math runs are skipped without closing the open segment, so they fall
                            // inside the neighbouring segment's character range.
                            if (part.MathZones.Count > 0)
                            {
                                continue;
                            }
                            Microsoft.Office.Core.MsoLanguageID curLanguageID = part.LanguageID;
                            int curStart = part.TextRange.Start;
                            string curText = part.Text;

                            // compare language of current text range with language of previous text range (and first text range of paragraph)
                            // if they are different, it's the start of a different language
                            if (curLanguageID != ptl)
                            {
                                // A language change closes the previous segment, whose range runs
                                // from pts up to the current run's start; pts 1 and curStart 12
                                // give characters 1 to 11.
                                if (pts > -1)
                                {
                                    // With no allowed list every segment is recorded, so the group
                                    // compares all languages found; otherwise only disallowed ones
                                    // are recorded.
                                    if (allowedLanguages.Count == 0 || !allowedLanguages.Contains(ptl))
                                    {
                                        OfficeTextRange otr = new OfficeTextRange(tf.TextRange.TextRange.get_Characters(pts, (curStart - pts)), tf.IsTitle, tf.TableShape, true);

                                        ProofingLanguageFinding f = new ProofingLanguageFinding(this, slide, otr, $"{GetLanguageName(ptl)}: {text}", "");
                                        f.GroupLabel = GetLanguageName(ptl);
                                        occurrences.Add(new FixOptionOccurrence(f, -1, ptl));
                                    }
                                }
                                ptl = curLanguageID;
                                pts = curStart;
                                text = "";
                            }
                            text += curText;
                        }
                    }
                    // create last finding of this text frame
                    if (pts > -1)
                    {
                        if (allowedLanguages.Count == 0 || !allowedLanguages.Contains(ptl))
                        {
                            // The last segment runs to the end of the frame: for a 30-character
                            // frame with pts 12 the length is 30 - 12 + 1 = 19.
                            OfficeTextRange otr = new OfficeTextRange(tf.TextRange.TextRange.get_Characters(pts, (tf.TextRange.TextRange.Length - pts + 1)), tf.IsTitle, tf.TableShape, true);
                            ProofingLanguageFinding f = new ProofingLanguageFinding(this, slide, otr, $"{GetLanguageName(ptl)}: {text}", "");
                            f.GroupLabel = GetLanguageName(ptl);
                            occurrences.Add(new FixOptionOccurrence(f, -1, ptl));
                        }
                    }
                }
            }
            // Findings are bucketed by language and ordered by its numeric ID.
            var arr = from f in occurrences
                      group f by new { f.Value } into g
                      orderby g.Key.Value
                      select new { Findings = g.Select(a => a.Finding).ToList(), Value = (Microsoft.Office.Core.MsoLanguageID)g.Key.Value, Count = g.Count() };
            // Without an allowed list, a single language across the presentation raises nothing;
            // with one, any disallowed segment does.
            if ((allowedLanguages.Count == 0 && arr.Count() > 1) || (allowedLanguages.Count > 0 && arr.Count() > 0))
            {
                // Without an allowed list, counts 1, 3 and 3 leave max 3 and secondMax 1, while 3
                // and 3 alone leave secondMax 0, because a tie for the top takes neither branch.
                int max = 0;
                int secondMax = 0;
                foreach (var a in arr)
                {
                    // With an allowed list every grouped segment is of a language outside it, so
                    // each entry is skipped and max stays 0.
                    if (allowedLanguages.Count > 0 && !allowedLanguages.Contains(a.Value))
                    {
                        continue;
                    }
                    if (a.Count > max)
                    {
                        secondMax = max;
                        max = a.Count;
                    }
                    else if (a.Count > secondMax && a.Count < max)  // check second-largest group - if one match is clearly more frequent than all other matches
                    {
                        secondMax = a.Count;
                    }
                }
                var arrList = new List<FixOption>();
                // With exactly one allowed language, that language is the only target and is
                // automatic, whatever languages were found.
                if (allowedLanguages.Count == 1)
                {
                    Microsoft.Office.Core.MsoLanguageID lcid = allowedLanguages[0];
                    arrList.Add(new ProofingLanguageFixOption(GetLanguageName(lcid), true, lcid));
                }
                else
                {
                    foreach (var a in arr)
                    {
                        Microsoft.Office.Core.MsoLanguageID lcid = (Microsoft.Office.Core.MsoLanguageID)a.Value;
                        if (allowedLanguages.Count == 0 || allowedLanguages.Contains(lcid))
                        {
                            // Unlike in PatternRule, secondMax is not required to be below max here, so
                            // tied leading languages are all marked auto-fix.
                            bool autoFix = a.Count == max && secondMax > 0;
                            var f = new ProofingLanguageFixOption(GetLanguageName(a.Value), autoFix, lcid);
                            f.Findings = a.Findings;
                            arrList.Add(f);
                        }
                    }
                    // Allowed languages not yet offered are appended as non-automatic choices.
                    foreach (Microsoft.Office.Core.MsoLanguageID lcid in allowedLanguages)
                    {
                        if (!arrList.Exists((o) => { return ((ProofingLanguageFixOption)o).LanguageID == lcid; }))
                        {
                            arrList.Add(new ProofingLanguageFixOption(GetLanguageName(lcid), false, lcid));
                        }
                    }
                    if(arrList.Count == 1)
                    {
                        arrList[0].AutoFix = true;
                    }
                }

                // All findings share one group and one option list, and the group label joins the
                // option labels with commas.
                FindingGroup group = new FindingGroup(this);
                group.FixOptions = arrList;
                group.Label = string.Join(", ", arrList.Select(o => o.Label));
                group.AddFindings(arr.SelectMany(s => s.Findings).ToList());

                foreach (Finding f in group.Findings)
                {
                    ((ProofingLanguageFinding)f).FixOptions = arrList;
                }
                if (group.Findings.Count > 0)
                {
                    findings.Add(group);
                }
            }
            
            return findings;
        }

        private string GetLanguageName(Microsoft.Office.Core.MsoLanguageID languageID)
        {
            try
            {
                // GetCultureInfo throws for an LCID that has no culture, such as the
                // mixed-language value; the error is logged and "???" is returned.
                var culture = CultureInfo.GetCultureInfo((int)languageID);
                return culture.TwoLetterISOLanguageName.ToUpper();
            }
            catch (System.Exception ex)
            {
                UiHelpers.LogError(ex);
                UiHelpers.LogError("languageID=" + languageID.ToString());
            }
            return "???";
        }

        public override void Customize(XmlElement xProfileRule)
        {
            // The form gets the rule definition and the profile's rule element, is shown modally
            // and centred, and is disposed once closed.
            using (ProofingLanguageSettingsForm frm = new ProofingLanguageSettingsForm(xRule, xProfileRule))
            {
                PowerPointHelpers.CenterForm(frm);
                frm.ShowDialog();
            }
        }
    }
}
