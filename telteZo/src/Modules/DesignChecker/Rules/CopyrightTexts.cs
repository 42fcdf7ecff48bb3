using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text.RegularExpressions;
using Color = System.Drawing.Color;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using telteZo.Resources.Modules.DesignChecker;

namespace telteZo.Modules.DesignChecker.Rules
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
    public class CopyrightTexts : Rule
    {
        private static CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Model));

        public CopyrightTexts(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> findings = new List<Finding>(); //Findings

            List<FixOptionOccurrence> fixOptionOccurrences = new List<FixOptionOccurrence>();

            // Built once from the rule's pattern attribute and reused for every shape on every
            // master and layout.
            Regex regex = new Regex(Xml.GetAttribute("pattern"));

            //Auflisten Master
            Presentation presentation = null;
            Designs ds = null;

            try
            {
                presentation = model.Presentation;
                ds = presentation.Designs;
                // Master shapes get the label "design / master" and each layout's shapes get
                // "design / layout", so every finding shows where its text sits.
                foreach (Design d in ds)
                {
                    Master m = null;
                    Shapes shps = null;
                    CustomLayouts cls = null;

                    try
                    {
                        m = d.SlideMaster;
                        shps = m.Shapes;
                        Check(shps, regex, fixOptionOccurrences, d.Name + " / " + modelResources.GetString("SlideMaster"));

                        cls = m.CustomLayouts;
                        foreach (CustomLayout cl in cls)
                        {
                            Shapes shps2 = null;

                            try
                            {
                                shps2 = cl.Shapes;
                                Check(shps2, regex, fixOptionOccurrences, d.Name + " / " + cl.Name);
                            }
                            finally
                            {
                                if (shps2 != null) Marshal.ReleaseComObject(shps2);
                                // Each layout comes from enumerating a COM collection, so it is
                                // released here once its shapes are checked, even if checking
                                // threw.
                                Marshal.ReleaseComObject(cl);
                            }
                        }
                    }
                    finally
                    {
                        // Release runs innermost first and skips references that were never
                        // obtained because an earlier COM call threw.
                        if (cls != null) Marshal.ReleaseComObject(cls);
                        if (shps != null) Marshal.ReleaseComObject(shps);
                        if (m != null) Marshal.ReleaseComObject(m);
                        Marshal.ReleaseComObject(d);
                    }
                }
            }
            finally
            {
                if (ds != null) Marshal.ReleaseComObject(ds);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }

            //Ausgabe
            var distinctCount = from tableCell in fixOptionOccurrences
                                group tableCell by tableCell.Value into grp
                                orderby grp.Count() descending
                                select new { Text = (string)grp.Key, Count = grp.Count(), Findings = (from a in grp select a.Finding).ToList() };

            // distinctCount is a deferred query, so each enumeration below regroups the
            // occurrences, ordered by count with the largest first. With zero or one distinct text
            // every hit already agrees, so no findings are returned and the rule's FixOptions stay
            // as they were.
            if (distinctCount.Count() > 1)
            {
                int maxCount = 0; //Maximum
                int secCount = 0; //Zweithäufigstes Vorkommen. Wenn maxCount Vorkommen notwenig

                // Tracks the highest count and the highest count below it. Because groups arrive
                // in descending order, ties with the maximum leave secCount alone: counts 5, 5, 2
                // give maxCount 5 and secCount 2, while 3, 3 give secCount 0, so no text is
                // starred.
                foreach (var grp in distinctCount)
                {
                    if (grp.Count > maxCount)
                    {
                        secCount = maxCount;
                        maxCount = grp.Count;
                    }
                    else if (grp.Count > secCount && grp.Count < maxCount)
                    {
                        secCount = grp.Count;
                    }
                }

                List<FixOption> fixOptions = new List<FixOption>();

                foreach (var grp in distinctCount)
                {
                    string text = grp.Text;
                    // An empty text is never offered as a replacement choice; its shapes still get
                    // their own group below.
                    if (text != "")
                    {
                        //Wenn häufigstes Vorkommen, dann als showStar setzen, sonst nicht
                        bool showStar = grp.Count == maxCount && secCount > 0; //Sternchen, wenn ein häufigstes Vorkommen abgesetzt ist

                        FixOption fo = new TextRangeFixOption(text != "" ? text : Resources.GetString("Empty"), showStar, text);
                        fo.Findings = grp.Findings;
                        fixOptions.Add(fo);
                    }
                }

                //Optionen für weitere Änderungen
                TextRangeFixOption delete = new TextRangeFixOption(Resources.GetString("Delete"), false, "", Flags.Delete);

                // Every distinct text becomes one group. Each group gets its own copy of the text
                // options, so adding its Edit entry does not change the list other groups reuse.
                // Example: A with 3 hits, B with 1 and empty with 1 give groups "3x A", "1x B" and
                // "1x Empty", all offering A and B, with Delete only on A and B.
                foreach (var grp in distinctCount)
                {
                    //Gruppe    
                    var findingGroup = new FindingGroup(this);
                    string text = grp.Text != "" ? grp.Text : Resources.GetString("Empty");

                    findingGroup.FixOptions = fixOptions.ToList<FixOption>();
                    findingGroup.FixOptions.Add(new TextRangeFixOption(Resources.GetString("Edit"), false, grp.Text, Flags.Edit)); //Alten Text angeben als Default-Wert
                    if (grp.Text != "") findingGroup.FixOptions.Add(delete);

                    findingGroup.Label = String.Format("{0}x {1}", grp.Count, text);
                    findingGroup.AddFindings(grp.Findings);

                    // Every finding in the group shares the group's option list, so a single
                    // finding offers the same choices as its group.
                    foreach (CopyrightTextFinding f in findingGroup.Findings)
                    {
                        f.FixOptions = findingGroup.FixOptions;
                    }

                    findings.Add(findingGroup);
                }

                // Rule-level options repeat the text choices, with an Edit that starts empty
                // because it belongs to no single group's text.
                FixOptions = fixOptions.ToList<FixOption>();
                FixOptions.Add(new TextRangeFixOption(Resources.GetString("Edit"), false, "", Flags.Edit));
                FixOptions.Add(delete);
            }

            return findings;
        }

        /// <summary>
        /// Adds an occurrence with the shape's full text for each shape that has a text frame and
        /// whose text matches the regex or that is tagged; label records where the shape sits.
        /// </summary>
        private void Check(Shapes shps, Regex regex, List<FixOptionOccurrence> fixOptionOccurrences, string label)
        {
            foreach (Shape shp in shps)
            {
                bool keepShp = false;
                TextFrame2 tf = null;
                TextRange2 tr = null;
                try
                {
                    if (shp.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        tf = shp.TextFrame2;
                        tr = tf.TextRange;
                        string t = tr.Text;

                        if (regex.IsMatch(t) || HasTag(shp))
                        {
                            CopyrightTextFinding finding = new CopyrightTextFinding(this, shp, label);
                            fixOptionOccurrences.Add(new FixOptionOccurrence(finding, -1, t));
                            keepShp = true;
                        }
                    }
                }
                finally
                {
                    if (tr != null) Marshal.ReleaseComObject(tr);
                    if (tf != null) Marshal.ReleaseComObject(tf);
                    // A matched shape stays alive because its finding holds it; every other shape
                    // enumerated here is released.
                    if (!keepShp) Marshal.ReleaseComObject(shp);
                }
            }
        }

        /// <summary>
        /// True when the shape's marker tag has the value "1", which flags a shape for this rule
        /// even when its text does not match the pattern. Tags is released whether or not the
        /// lookup throws.
        /// </summary>
        private bool HasTag(Shape shp)
        {
            Tags tags = null;
            try
            {
                tags = shp.Tags;
                return tags["RENDAVO_CHECK_COPYRIGHTTEXT"] == "1";
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }
    }
}
