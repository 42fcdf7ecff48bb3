/*
 * Implements a design-checker rule that reports text set in fonts outside a profile's allowed
 * list. Check reads allowed fonts and their fix options from the rule XML, keeping separate lists
 * for title text. When no regular fix option results, it falls back to the current style font and
 * the presentation's theme fonts. It then walks each slide's text frames run by run, merges
 * consecutive runs with equal FontInfo into sequences, and makes a finding for each sequence whose
 * font is not allowed. Finally it groups the findings by font label. Customize opens the settings
 * dialog for the rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Settings;
using telteZo.Styles;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class Fonts : Rule
    {
        #region Constructors

        public Fonts(XmlElement xRule, XmlElement xCategory)
            : base(xRule, xCategory)
        {

        }

        #endregion

        #region Methods

        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> findings = new List<Finding>();

            List<FontInfo> profileFonts = new List<FontInfo>();
            List<FontInfo> profileFontsTitle = new List<FontInfo>();
            List<FixOption> profileFixOptions = new List<FixOption>();
            List<FixOption> profileFixOptionsTitle = new List<FixOption>();

            // When false, title text frames are skipped entirely rather than checked against the
            // title fonts.
            bool includeTitle = FileHelpers.ParseBool(Xml.GetAttribute("includeTitle"));

            FontDisplayFormat format = FontDisplayFormat.Default;

            // The East Asian names are shown in labels as soon as any configured value carries a
            // nameFarEast attribute, even an empty one; complex-script names work the same way
            // below.
            if (Xml.SelectSingleNode("./values/value[@nameFarEast]") != null)
            {
                format |= FontDisplayFormat.ShowFarEast;
            }

            if (Xml.SelectSingleNode("./values/value[@nameComplexScript]") != null)
            {
                format |= FontDisplayFormat.ShowComplexScript;
            }

            // profile macro fonts
            foreach (XmlElement xValue in XmlValues)
            {
                // A missing attribute reads as an empty string, which FontInfo.Equals treats as a
                // wildcard for the alternate names.
                string name = xValue.GetAttribute("name").Trim();
                string nameFarEast = xValue.GetAttribute("nameFarEast").Trim();
                string nameComplexScript = xValue.GetAttribute("nameComplexScript").Trim();
                // Leaving out the bold attribute gives null, so that profile font accepts both
                // bold and non-bold text.
                MsoTriState? bold = xValue.HasAttribute("bold") ? (MsoTriState?)FileHelpers.ParseMsoTriState(xValue.GetAttribute("bold")) : null;
                MsoTriState? italic = xValue.HasAttribute("italic") ? (MsoTriState?)FileHelpers.ParseMsoTriState(xValue.GetAttribute("italic")) : null;
                // The attribute is parsed as an integer, with 0 as the fallback, and cast straight
                // to the underline enum.
                MsoTextUnderlineType? underlineStyle = xValue.HasAttribute("underlineStyle") ? (MsoTextUnderlineType?)FileHelpers.ParseInt(xValue.GetAttribute("underlineStyle"), 0) : null;

                FontInfo font = new FontInfo(name, nameFarEast, nameComplexScript, bold, italic, underlineStyle, format);

                // Values with an empty name are ignored, so they neither allow a font nor offer a
                // fix.
                if (name.Length > 0)
                {
                    // Title fonts go to a separate list, which title frames use only when it is
                    // not empty.
                    bool fontIsTitle = FileHelpers.ParseBool(xValue.GetAttribute("title"));

                    if (fontIsTitle)
                    {
                        profileFontsTitle.Add(font);
                    }
                    else
                    {
                        profileFonts.Add(font);
                    }

                    // Symbol fonts still count as allowed because they were added to the font
                    // lists above.
                    if (!FileHelpers.ParseBool(xValue.GetAttribute("symbol")))
                    {
                        // only make fonts that are not flagged as 'symbol' fonts available in the suggested fonts
                        bool autoFix = FileHelpers.ParseBool(xValue.GetAttribute("autofix"));

                        FixOption fixOption = new FontFixOption("", autoFix, font);

                        if (fontIsTitle)
                        {
                            profileFixOptionsTitle.Add(fixOption);
                        }
                        else
                        {
                            profileFixOptions.Add(fixOption);
                        }
                    }
                }
            }

            if (profileFixOptions.Count == 1) // if there is only one suggested font, it should be replaced automatically
            {
                profileFixOptions[0].AutoFix = true;
            }

            if (profileFixOptionsTitle.Count == 1) // if there is only one suggested title font, it should be replaced automatically
            {
                profileFixOptionsTitle[0].AutoFix = true;
            }

            if (profileFixOptions.Count == 0) // no profile fonts available
            {
                // include the current rendavo font in the profile setup, so it shows as an authorized font
                Style eeStyle = StyleManager.GetStyle();

                if (eeStyle != null && !String.IsNullOrWhiteSpace(eeStyle.Font))
                {
                    // Style and theme fonts carry no bold, italic or underline values, so they
                    // allow any styling of those fonts.
                    FontInfo eeFont = new FontInfo(eeStyle.Font, eeStyle.FontFarEast, eeStyle.FontComplexScript, null, null, null, format);
                    profileFonts.Add(eeFont);
                    profileFixOptions.Add(new FontFixOption("", true, eeFont));
                }

                // add theme fonts
                Master slideMaster = null;
                // These are declared outside the try so that the finally block can release
                // whichever COM objects were obtained before a failure.
                OfficeTheme theme = null;
                ThemeFontScheme fontScheme = null;
                ThemeFonts majorFonts = null;
                ThemeFonts minorFonts = null;
                ThemeFont majorLatin = null;
                ThemeFont majorEastAsian = null;
                ThemeFont majorComplexScript = null;
                ThemeFont minorLatin = null;
                ThemeFont minorEastAsian = null;
                ThemeFont minorComplexScript = null;

                try
                {
                    slideMaster = model.Presentation.SlideMaster;
                    theme = slideMaster.Theme;
                    fontScheme = theme.ThemeFontScheme;
                    majorFonts = fontScheme.MajorFont;
                    minorFonts = fontScheme.MinorFont;
                    majorLatin = majorFonts.Item(MsoFontLanguageIndex.msoThemeLatin);
                    majorEastAsian = majorFonts.Item(MsoFontLanguageIndex.msoThemeEastAsian);
                    majorComplexScript = majorFonts.Item(MsoFontLanguageIndex.msoThemeComplexScript);
                    minorLatin = minorFonts.Item(MsoFontLanguageIndex.msoThemeLatin);
                    minorEastAsian = minorFonts.Item(MsoFontLanguageIndex.msoThemeEastAsian);
                    minorComplexScript = minorFonts.Item(MsoFontLanguageIndex.msoThemeComplexScript);

                    // The minor (body) theme font is added before the major one, and its fix
                    // option is auto-fix only when no style font was added first. Contains uses
                    // the wildcard Equals, so a theme font that matches an existing entry is not
                    // added twice.
                    FontInfo themeFont2 = new FontInfo(minorLatin.Name, minorEastAsian.Name, minorComplexScript.Name, null, null, null, format);
                    if (!profileFonts.Contains(themeFont2))
                    {
                        profileFonts.Add(themeFont2);
                        profileFixOptions.Add(new FontFixOption("", profileFixOptions.Count == 0, themeFont2));
                    }

                    // The major (heading) theme font is never offered as an automatic fix.
                    FontInfo themeFont1 = new FontInfo(majorLatin.Name, majorEastAsian.Name, majorComplexScript.Name, null, null, null, format);
                    if (!profileFonts.Contains(themeFont1))
                    {
                        profileFonts.Add(themeFont1);
                        profileFixOptions.Add(new FontFixOption("", false, themeFont1));
                    }
                }
                catch (Exception ex)
                {
                    // ignore errors in theme fonts
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    // The COM objects are released in reverse order of acquisition, and each null
                    // check covers a failure partway through the chain above.
                    if (minorComplexScript != null)
                    {
                        Marshal.ReleaseComObject(minorComplexScript);
                    }
                    if (minorEastAsian != null)
                    {
                        Marshal.ReleaseComObject(minorEastAsian);
                    }
                    if (minorLatin != null)
                    {
                        Marshal.ReleaseComObject(minorLatin);
                    }
                    if (majorComplexScript != null)
                    {
                        Marshal.ReleaseComObject(majorComplexScript);
                    }
                    if (majorEastAsian != null)
                    {
                        Marshal.ReleaseComObject(majorEastAsian);
                    }
                    if (majorLatin != null)
                    {
                        Marshal.ReleaseComObject(majorLatin);
                    }
                    if (minorFonts != null)
                    {
                        Marshal.ReleaseComObject(minorFonts);
                    }
                    if (majorFonts != null)
                    {
                        Marshal.ReleaseComObject(majorFonts);
                    }
                    if (fontScheme != null)
                    {
                        Marshal.ReleaseComObject(fontScheme);
                    }
                    if (theme != null)
                    {
                        Marshal.ReleaseComObject(theme);
                    }
                    if (slideMaster != null)
                    {
                        Marshal.ReleaseComObject(slideMaster);
                    }
                }
            }

            // check the fonts used in the presentation
            List<FixOptionOccurrence> usedFixOptions = new List<FixOptionOccurrence>();

            foreach (PowerPointSlide slide in model.Slides)
            {
                // Frames without a text range are skipped, and title frames are included only when
                // includeTitle is set.
                foreach (PowerPointTextFrame textFrame in slide.TextFrames.Where(t => t.TextRange != null && (includeTitle || !t.IsTitle)))
                {
                    // A start position of -1 means no sequence is open yet for this frame.
                    FontInfo lastFont = null;
                    int currentSequenceStartChar = -1;
                    string currentSequenceText = "";
                    // Title frames use the title lists only when title fonts are configured, and
                    // otherwise fall back to the regular fonts. The flag also becomes
                    // FontInfo.Title, so title findings get their own label.
                    bool titleFont = textFrame.IsTitle && profileFixOptionsTitle.Count > 0;

                    // group the text frame based on sequences using the same font
                    foreach (OfficeParagraph paragraph in textFrame.Paragraphs)
                    {
                        // Runs containing math zones are skipped, but their characters still fall
                        // inside the surrounding sequence's range, because ranges are cut from
                        // start positions; their text is not added to the sequence text.
                        foreach (OfficeTextRange run in paragraph.Runs.Where(r => r.MathZones.Count == 0))
                        {
                            FontInfo font = new FontInfo(run.Font.Name, run.Font.NameFarEast, run.Font.NameComplexScript, run.Font.Bold, run.Font.Italic, run.Font.UnderlineStyle, format, titleFont);
                            
                            // Positions are 1-based in PowerPoint text ranges, which is what the
                            // Characters calls below expect.
                            int charPos = run.TextRange.Start;
                            string text = run.Text;

                            // Equals(null) is false, so the first run of a frame always opens a
                            // sequence. A change in any compared attribute closes the previous
                            // sequence.
                            if (!font.Equals(lastFont))
                            {
                                // font changed, log current sequence if it has any of the forbidden properties set
                                if (currentSequenceStartChar > -1)
                                {
                                    // properties have changed
                                    if (titleFont && !profileFontsTitle.Contains(lastFont) || !titleFont && !profileFonts.Contains(lastFont))
                                    {
                                        // the font is not one of the profile fonts
                                        OfficeTextRange textRange = new OfficeTextRange(textFrame.TextRange.TextRange.Characters[currentSequenceStartChar, charPos - currentSequenceStartChar], textFrame.IsTitle, textFrame.TableShape, true);

                                        FontFinding finding = new FontFinding(this, slide, textRange, lastFont.ToString() + ": " + currentSequenceText);
                                        // Every finding shares the same list instance of fix
                                        // options rather than a copy.
                                        finding.FixOptions = titleFont ? profileFixOptionsTitle : profileFixOptions;

                                        // The font label is the grouping key used after the scan;
                                        // -1 is passed as the occurrence index.
                                        usedFixOptions.Add(new FixOptionOccurrence(finding, -1, lastFont.ToString()));
                                    }
                                }

                                lastFont = font;
                                currentSequenceStartChar = charPos;
                                currentSequenceText = "";
                            }

                            // Text is appended for each run in the sequence, so the finding shows
                            // everything written in that font.
                            currentSequenceText += text;
                        }
                    }

                    // add the last found character sequence
                    if (currentSequenceStartChar > -1)
                    {
                        // The last sequence has no following font change to close it, so it is
                        // flushed here. Its length runs to the end of the frame: for a
                        // 20-character frame with a sequence starting at 15, Characters[15, 6]
                        // covers characters 15 to 20. The && binds tighter than ||.
                        if (titleFont && !profileFontsTitle.Contains(lastFont) || !titleFont && !profileFonts.Contains(lastFont))
                        {
                            // the font is not one of the profile fonts
                            OfficeTextRange textRange = new OfficeTextRange(textFrame.TextRange.TextRange.Characters[currentSequenceStartChar, textFrame.TextRange.TextRange.Length - currentSequenceStartChar + 1], textFrame.IsTitle, textFrame.TableShape, true);

                            FontFinding finding = new FontFinding(this, slide, textRange, lastFont.ToString() + ": " + currentSequenceText);
                            finding.FixOptions = titleFont ? profileFixOptionsTitle :  profileFixOptions;
                            
                            usedFixOptions.Add(new FixOptionOccurrence(finding, -1, lastFont.ToString()));
                        }
                    }
                }
            }

            // group the results by fontInfo
            foreach (var grp in usedFixOptions.GroupBy(f => f.Value).OrderBy(g => g.Key).Select(g => new { Name = g.Key, Findings = g.Select(a => a.Finding).ToList(), count = g.Count() }))
            {
                // There is one group per distinct font label, ordered by the label string. Fonts
                // that are equal under the wildcard Equals but have different labels form separate
                // groups.
                FindingGroup findingGroup = new FindingGroup(this);
                // All findings with one label share the title flag, because the label includes the
                // title suffix, so they share one fix-option list and the first finding's list
                // stands for all of them.
                findingGroup.FixOptions = grp.Findings.First().FixOptions;

                // The doubled braces leave a literal {0} placeholder in front of the font label,
                // so "Arial Bold" becomes "{0}x Arial Bold".
                findingGroup.Label = String.Format("{{0}}x {0}", grp.Name);
                findingGroup.AddFindings(grp.Findings);

                findings.Add(findingGroup);
            }

            return findings;
        }

        public override void Customize(XmlElement xProfileRule)
        {
            // The dialog receives both the rule definition and the profile's rule element. It is
            // shown modally and disposed when it closes.
            using (FontSettingsForm form = new FontSettingsForm(xRule, xProfileRule))
            {
                PowerPointHelpers.CenterForm(form);
                form.ShowDialog();
            }
        }

        #endregion
    }
}
