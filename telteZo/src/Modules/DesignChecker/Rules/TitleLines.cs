/*
 * Checks whether each slide title's line count lies within the bounds of a value entry chosen for
 * the slide's layout. The candidate entries come from FilterValuesByLayout using the slide's
 * custom layout name. The entry whose id equals the layout's id is preferred, then an entry
 * without an id, then the first candidate. Lines are counted through the title's TextRange2 line
 * collection, and a count outside the bounds produces one finding.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.Rules
{
    /// <summary>
    /// This rule class checks if a title has a predefined amount of lines.
    /// </summary>
    public class TitleLines : Rule
    {
        public TitleLines(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }
      
        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> finds = new List<Finding>();
            foreach (PowerPointSlide slide in model.Slides)
            {
                // Slides without a title, or with a title that has no text range, are skipped
                // without a finding.
                if (slide.Title != null)
                {
                    PowerPointShape shp = slide.Title;
                    if (shp.TextRange != null)
                    {
                        // A missing layout gives an empty id, which skips the id lookup.
                        string layoutId = slide.Layout?.Id ?? "";
                        string layoutInfo = "";
                        var xFilteredValues = FilterValuesByLayout(slide.CustomLayoutName);
                        XmlElement xFilteredValue = null;
                        if (!string.IsNullOrWhiteSpace(layoutId))
                        {
                            xFilteredValue = xFilteredValues.FirstOrDefault(x => x.GetAttribute("id") == layoutId);
                        }

                        if (xFilteredValue != null)
                        {
                            // The layout name is added to the label only when the chosen entry
                            // matched by id.
                            layoutInfo = $" [{slide.Layout.Name}]";
                        }
                        else
                        {
                            xFilteredValue = xFilteredValues.FirstOrDefault(x => !x.HasAttribute("id"));
                        }

                        if (xFilteredValue == null)
                        {
                            xFilteredValue = xFilteredValues.FirstOrDefault();                           
                        }

                        if (xFilteredValue != null)
                        {
                            // A missing or invalid min or max falls back to 1 and 2. A negative
                            // value disables that bound; for example, min=-1 with max=3 is shown
                            // as "≤3" and reports only more than three lines.
                            int min = FileHelpers.ParseInt(xFilteredValue.GetAttribute("min"), 1);
                            int max = FileHelpers.ParseInt(xFilteredValue.GetAttribute("max"), 2);

                            string minMaxString;
                            if (min > -1 && max > -1)
                            {
                                if (min == max)
                                {
                                    minMaxString = $"{min}";
                                }
                                else
                                {
                                    minMaxString = $"{min}-{max}";
                                }
                            }
                            else if (min > -1)
                            {
                                minMaxString = $"≥{min}";
                            }
                            else if (max > -1)
                            {
                                minMaxString = $"≤{max}";
                            }
                            else
                            {
                                minMaxString = "?";
                            }

                            // Passing -1 for start and length asks TextRange2.Lines for all lines,
                            // so Count is the title's total line count.
                            Microsoft.Office.Core.TextRange2 txl = shp.TextRange.TextRange.get_Lines(-1, -1);
                            int lines = txl.Count;
                            if (min > -1 && lines < min || max > -1 && lines > max)
                            {
                                TitleLinesFinding find = new TitleLinesFinding(this, slide, shp, string.Format(Resources.GetString("TitleLines_Finding_Label"), lines, minMaxString, layoutInfo), "");
                                finds.Add(find);
                            }
                            // Releases the COM line collection right after it is used, once per
                            // title.
                            Marshal.ReleaseComObject(txl);
                        }
                    }
                }
            }
            return finds;
        }

        /// <summary>
        /// This rule ignores profile customization.
        /// </summary>
        public override void Customize(XmlElement xProfileRule)
        {
        }

    }
}
