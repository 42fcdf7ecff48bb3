/*
 * Reports each stretch of underlined body text on the slides and skips title frames. For every
 * text frame it walks paragraphs and runs in order, tracking the start and text of the current
 * stretch of equal underline style. It emits a finding with that character range when the style
 * changes, or when the frame ends while the style is anything other than no underline. Paragraph
 * breaks do not end a stretch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.Office.Core;
using DevExpress.XtraLayout;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using DevExpress.XtraEditors;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Modules.DesignChecker.FixOptions;
using System.Data;
using telteZo.Resources.Modules.DesignChecker;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class FontUnderline : Rule
    {

        public FontUnderline(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
        }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> findings = new List<Finding>();
            FixOption fixOption = new FixOption("", true);

            string itemResult = Resources.GetString("Underline") + ": {0}";

            foreach (PowerPointSlide slide in model.Slides)
            {
                foreach (PowerPointTextFrame tf in slide.TextFrames.Where(t => t.TextRange != null && !t.IsTitle))
                {
                    // Starting as Mixed with start -1 makes the first run open a stretch without
                    // reporting anything.
                    MsoTextUnderlineType? currentUnderline = MsoTextUnderlineType.msoUnderlineMixed;
                    int startUnderline = -1;
                    string foundText = "";

                    foreach (OfficeParagraph para in tf.Paragraphs)
                    {
                        foreach (OfficeTextRange run in para.Runs)
                        {
                            // Runs holding math zones are skipped: they neither change the tracked
                            // style nor add to the label text, though a later range can still span
                            // them.
                            if (run.MathZones.Count == 0)
                            {
                                MsoTextUnderlineType? thisUnderline = run.Font.UnderlineStyle;
                                int thisUnderlineStart = run.TextRange.Start;
                                String runText = run.Text;

                                if (thisUnderline != currentUnderline)
                                {
                                    if (startUnderline > -1 && currentUnderline != Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline)
                                    {
                                        // The range runs from the stretch start to just before
                                        // this run. A stretch starting at 5 and ended by a run at
                                        // 12 gives get_Characters(5, 7), which is characters 5 to
                                        // 11.
                                        OfficeTextRange runUnderline = new OfficeTextRange(tf.TextRange.TextRange.get_Characters(startUnderline, thisUnderlineStart - startUnderline), tf.IsTitle, tf.TableShape, true);
                                        Finding finding = new FontUnderlineFinding(this, slide, runUnderline, string.Format(itemResult, foundText));
                                        finding.AddFixOption(fixOption);

                                        findings.Add(finding);
                                    }
                                    currentUnderline = thisUnderline;
                                    startUnderline = thisUnderlineStart;
                                    foundText = "";
                                }
                                // foundText collects the runs of the current stretch for the
                                // finding's label and is reset whenever a new stretch opens.
                                foundText += runText;
                            }
                        }
                    }

                    if (startUnderline > -1 && currentUnderline != Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline)
                    {
                        // At the end of the frame the stretch runs to the last character. With
                        // length 20 and start 15 the count is 20 - 15 + 1 = 6, which is characters
                        // 15 to 20.
                        OfficeTextRange runUnderline = new OfficeTextRange(tf.TextRange.TextRange.get_Characters(startUnderline, tf.TextRange.TextRange.Length - startUnderline + 1), tf.IsTitle, tf.TableShape, true);
                        Finding finding = new FontUnderlineFinding(this, slide, runUnderline, string.Format(itemResult, foundText));
                        finding.AddFixOption(fixOption);

                        findings.Add(finding);
                    }
                }
            }

            return findings;
        }
    }
}
