/*
 * Reports shapes whose formatting matches search criteria from the rule's XML value entries, and
 * offers a fix option built from each entry's replace element. Check walks every slide's visible
 * shapes and group shapes except smart elements and tests each one against each value entry.
 * IsMatch asks one helper per section (shape, font, text frame, fill, line, shadow, reflection);
 * each helper returns null when its section does not apply, false on a mismatch and true
 * otherwise. The resulting findings are then collected into one FindingGroup per label.
 */
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// This rule class checks if a shape has attributes specified in the xml file.
    /// </summary>
    public class FormatRule : Rule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormatRule"/> class.
        /// </summary>
        /// <param name="xRule">An xml element containing the rule's attributes.</param>
        /// <param name="xCategory">An xml element describing the parent category this rule belongs to.</param>
        public FormatRule(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
        }

        /// <summary>
        /// Returns FindingGroup objects rather than single findings, so callers see one entry per
        /// distinct label, sorted by label.
        /// </summary>
        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> finds = new List<Finding>();
            foreach (PowerPointSlide slide in model.Slides)
            {
                // Smart elements are filtered out here, so no value entry can ever match them.
                foreach (var shp in slide.VisibleShapesAndGroupShapes.Where(s => !s.IsSmartElement))
                {
                    foreach (XmlElement xValue in XmlValues)
                    {
                        XmlNodeList xSearches = xValue.SelectNodes("search");
                        // A value entry without any search child is skipped entirely, even if it
                        // has a replace element.
                        if (xSearches.Count > 0)
                        {
                            bool matched = false;
                            // The search elements are alternatives: the first one that matches is
                            // enough, and the break keeps a value entry from adding the same shape
                            // twice.
                            foreach (XmlElement xSearch in xSearches)
                            {
                                if (IsMatch(shp, xSearch))
                                {
                                    matched = true;
                                    break;
                                }
                            }

                            if (matched)
                            {
                                List<FixOption> fixOptions = new List<FixOption>();

                                XmlElement xReplace = (XmlElement)xValue.SelectSingleNode("replace");
                                // Without a replace element the finding gets an empty fix option
                                // list.
                                if (xReplace != null)
                                {
                                    fixOptions.Add(new FormatFixOption(true, xReplace));
                                }

                                // Label and description are read through
                                // GetAttributeInCurrentCulture, and the label becomes the grouping
                                // key further down.
                                FormatFinding find = new FormatFinding(this, slide, shp, telteZo.Helpers.XmlHelpers.GetAttributeInCurrentCulture(xValue, "label"), telteZo.Helpers.XmlHelpers.GetAttributeInCurrentCulture(xValue, "description"));
                                find.FixOptions = fixOptions;
                                // A shape that matches several value entries yields one finding
                                // per entry.
                                finds.Add(find);
                            }
                        }
                    }
                }
            }

            List<Finding> grouped = new List<Finding>();
            // Findings with equal labels end up in the same group even if they came from different
            // value entries.
            var groups = from f in finds group f by new {f.Label} into g orderby g.Key.Label select new {Label = g.Key.Label, Findings = g.ToList(), Count = g.Count()};
            foreach (var g in groups)
            {
                FindingGroup group = new FindingGroup(this);
                group.Label = g.Label;
                // The whole group takes the fix options of its first finding, so entries that
                // share a label but have different replace elements all get the first entry's fix.
                group.FixOptions = g.Findings.First().FixOptions;
                group.AddFindings(g.Findings);
                grouped.Add(group);
            }

            return grouped;
        }

        /// <summary>
        /// A search matches only if no section returns false and at least one section returns true.
        /// For example, a search holding only a font element, tested on a shape without a text
        /// range, gets null from every section and so does not match.
        /// </summary>
        private bool IsMatch(PowerPointShape shp, XmlElement xSearch)
        {
            bool? shapeMatch = IsShapeMatch(shp, xSearch);
            if (shapeMatch == false) return false;
            bool? fontMatch = IsFontMatch(shp, xSearch);
            if (fontMatch == false) return false;
            bool? textframeMatch = IsTextframeMatch(shp, xSearch);
            if (textframeMatch == false) return false;
            bool? fillMatch = IsFillMatch(shp, xSearch);
            if (fillMatch == false) return false;
            bool? lineMatch = IsLineMatch(shp, xSearch);
            if (lineMatch == false) return false;
            bool? shadowMatch = IsShadowMatch(shp, xSearch);
            if (shadowMatch == false) return false;
            bool? reflectionMatch = IsReflectionMatch(shp, xSearch);
            if (reflectionMatch == false) return false;

            // This line returns false for a search element that has no recognised criteria, or
            // whose criteria all come back null for this shape.
            if (shapeMatch == true || fontMatch == true || textframeMatch == true || fillMatch == true || lineMatch == true || shadowMatch == true || reflectionMatch == true) return true;

            return false;
        }

        /// <summary>
        /// These criteria are attributes on the search element itself. The section counts as absent
        /// unless type, autoShapeType, name, or both tag and value are present, so a tag without a
        /// value is ignored.
        /// </summary>
        private bool? IsShapeMatch(PowerPointShape shp, XmlElement xSearch)
        {
            if (xSearch.HasAttribute("type") || xSearch.HasAttribute("autoShapeType") || xSearch.HasAttribute("name") || (xSearch.HasAttribute("tag") && xSearch.HasAttribute("value")))
            {
                MsoShapeType msoType;
                // Enum.TryParse accepts enum names or numbers; a type value that cannot be parsed
                // skips this test instead of failing the match.
                if (xSearch.HasAttribute("type") && Enum.TryParse(xSearch.GetAttribute("type"), out msoType) && shp.Type != msoType) return false;

                if (xSearch.HasAttribute("autoShapeType"))
                {
                    // Any autoShapeType attribute, even one that cannot be parsed, still requires
                    // the shape to be an auto shape.
                    if (shp.Type != MsoShapeType.msoAutoShape) return false;
                    MsoAutoShapeType msoAutoShapeType;
                    if (Enum.TryParse(xSearch.GetAttribute("autoShapeType"), out msoAutoShapeType) && shp.AutoShapeType != msoAutoShapeType) return false;
                }

                // Regex.IsMatch is unanchored, so a pattern such as "Title" also matches "Title
                // 2"; use ^ and $ to require the whole name.
                if (xSearch.HasAttribute("name") && !Regex.IsMatch(shp.Name, xSearch.GetAttribute("name"))) return false;

                if (xSearch.HasAttribute("tag") && xSearch.HasAttribute("value"))
                {
                    string tagK = xSearch.GetAttribute("tag");
                    string tagV = xSearch.GetAttribute("value");
                    // The tag's value read through GetTag is tested against the value attribute as
                    // an unanchored regular expression.
                    if (!Regex.IsMatch(telteZo.Helpers.PowerPointHelpers.GetTag(shp.Shape, tagK), tagV)) return false;
                }

                return true;
            }
            else return null;
        }

        /// <summary>
        /// Returns null when there is no font element or the shape has no text range or font, so
        /// text criteria never reject shapes without text.
        /// </summary>
        private bool? IsFontMatch(PowerPointShape shp, XmlElement xSearch)
        {
            XmlElement xFont = (XmlElement)xSearch.SelectSingleNode("font");
            if (xFont != null && shp.TextRange != null && shp.TextRange.Font != null)
            {
                if (xFont.HasAttribute("name") && IsStringMatch(xFont.GetAttribute("name"), shp.TextRange.Font.Name) == false) return false;
                // The color test is skipped, without failing, when the font has no fill.
                if (xFont.HasAttribute("color") && shp.TextRange.Font.Fill != null && IsColorMatch(xFont.GetAttribute("color"), shp.TextRange.Font.Fill.ForeColor) == false) return false;
                if (xFont.HasAttribute("size") && IsNumericMatch(xFont.GetAttribute("size"), shp.TextRange.Font.Size) == false) return false;
                return true;
            }
            else return null;
        }

        /// <summary>
        /// Enum properties are cast to int, so the XML must give their numeric values, and they may
        /// use the same range syntax as the margins.
        /// </summary>
        private bool? IsTextframeMatch(PowerPointShape shp, XmlElement xSearch)
        {
            XmlElement xTxframe = (XmlElement)xSearch.SelectSingleNode("textframe");
            if (xTxframe != null && shp.TextFrame != null)
            {
                if (xTxframe.HasAttribute("autoSize") && IsNumericMatch(xTxframe.GetAttribute("autoSize"), (int)shp.TextFrame.AutoSize) == false) return false;
                if (xTxframe.HasAttribute("horizontalAnchor") && IsNumericMatch(xTxframe.GetAttribute("horizontalAnchor"), (int)shp.TextFrame.HorizontalAnchor) == false) return false;
                if (xTxframe.HasAttribute("verticalAnchor") && IsNumericMatch(xTxframe.GetAttribute("verticalAnchor"), (int)shp.TextFrame.VerticalAnchor) == false) return false;
                if (xTxframe.HasAttribute("orientation") && IsNumericMatch(xTxframe.GetAttribute("orientation"), (int)shp.TextFrame.Orientation) == false) return false;
                if (xTxframe.HasAttribute("wordWrap") && IsNumericMatch(xTxframe.GetAttribute("wordWrap"), (int)shp.TextFrame.WordWrap) == false) return false;
                if (xTxframe.HasAttribute("marginBottom") && IsNumericMatch(xTxframe.GetAttribute("marginBottom"), shp.TextFrame.MarginBottom) == false) return false;
                if (xTxframe.HasAttribute("marginLeft") && IsNumericMatch(xTxframe.GetAttribute("marginLeft"), shp.TextFrame.MarginLeft) == false) return false;
                if (xTxframe.HasAttribute("marginRight") && IsNumericMatch(xTxframe.GetAttribute("marginRight"), shp.TextFrame.MarginRight) == false) return false;
                if (xTxframe.HasAttribute("marginTop") && IsNumericMatch(xTxframe.GetAttribute("marginTop"), shp.TextFrame.MarginTop) == false) return false;
                return true;
            }
            else return null;
        }

        /// <summary>
        /// Fill visibility uses only "1" or "0"; see IsMsoTriStateMatch.
        /// </summary>
        private bool? IsFillMatch(PowerPointShape shp, XmlElement xSearch)
        {
            XmlElement xFill = (XmlElement)xSearch.SelectSingleNode("fill");
            if (xFill != null && shp.Fill != null)
            {
                if (xFill.HasAttribute("visible") && IsMsoTriStateMatch(xFill.GetAttribute("visible"), shp.Fill.Visible) == false) return false;
                if (xFill.HasAttribute("foreColor") && IsColorMatch(xFill.GetAttribute("foreColor"), shp.Fill.ForeColor) == false) return false;
                if (xFill.HasAttribute("transparency") && IsNumericMatch(xFill.GetAttribute("transparency"), shp.Fill.Transparency) == false) return false;
                if (xFill.HasAttribute("type") && IsNumericMatch(xFill.GetAttribute("type"), (int)shp.Fill.Type) == false) return false;
                return true;
            }
            else return null;
        }

        /// <summary>
        /// The line section works like the fill section and adds weight, style and dashStyle as
        /// numeric criteria.
        /// </summary>
        private bool? IsLineMatch(PowerPointShape shp, XmlElement xSearch)
        {
            XmlElement xLine = (XmlElement)xSearch.SelectSingleNode("line");
            if (xLine != null && shp.Line != null)
            {
                if (xLine.HasAttribute("visible") && IsMsoTriStateMatch(xLine.GetAttribute("visible"), shp.Line.Visible) == false) return false;
                if (xLine.HasAttribute("foreColor") && IsColorMatch(xLine.GetAttribute("foreColor"), shp.Line.ForeColor) == false) return false;
                if (xLine.HasAttribute("weight") && IsNumericMatch(xLine.GetAttribute("weight"), shp.Line.Weight) == false) return false;
                if (xLine.HasAttribute("style") && IsNumericMatch(xLine.GetAttribute("style"), (int)shp.Line.Style) == false) return false;
                if (xLine.HasAttribute("dashStyle") && IsNumericMatch(xLine.GetAttribute("dashStyle"), (int)shp.Line.DashStyle) == false) return false;
                return true;
            }
            else return null;
        }

        /// <summary>
        /// No attributes are compared here, so a shadow element matches any shape that exposes a
        /// Shadow object.
        /// </summary>
        private bool? IsShadowMatch(PowerPointShape shp, XmlElement xSearch)
        {
            XmlElement xShadow = (XmlElement)xSearch.SelectSingleNode("shadow");
            if (xShadow != null && shp.Shadow != null)
            {
                return true;
            }
            else return null;
        }

        /// <summary>
        /// A reflection element makes this section true for every shape, whatever the shape's
        /// properties.
        /// </summary>
        private bool? IsReflectionMatch(PowerPointShape shp, XmlElement xSearch)
        {
            XmlElement xReflection = (XmlElement)xSearch.SelectSingleNode("reflection");
            if (xReflection != null)
            {
                return true;
            }
            else return null;
        }

        /// <summary>
        /// Only "1" with msoTrue and "0" with msoFalse match; any other search text, such as
        /// "true", and any other tri-state value return false.
        /// </summary>
        private bool IsMsoTriStateMatch(string search, MsoTriState input)
        {
            if (search == "1" && input == MsoTriState.msoTrue) return true;
            if (search == "0" && input == MsoTriState.msoFalse) return true;
            return false;
        }

        /// <summary>
        /// Syntax: alternatives separated by "|", each optionally prefixed with "!" to negate it,
        /// holding either an HTML color or "theme:brightness:tint". An empty brightness or tint
        /// part is not checked, so "5::0.25" checks only the theme color and the tint.
        /// </summary>
        private bool IsColorMatch(string search, OfficeColorFormat input)
        {
            if (search.Contains("|"))
            {
                foreach (string s in search.Split('|'))
                {
                    // Negation applies to each alternative on its own, so "!a|!b" matches any
                    // color that is not both a and b.
                    if (IsColorMatch(s, input)) return true;
                }
                return false;
            }
            else
            {
                bool negate = search.StartsWith("!", System.StringComparison.Ordinal);
                if (negate) search = search.Substring(1);
                string[] search2 = search.Split(':');

                if (negate)
                {
                    // An HTML color compares only RGB, and any ":" parts after it are ignored.
                    if (ColorHelpers.IsHtml(search2[0])) return ColorHelpers.ToRgb(search2[0]) != input.RGB;
                    // A negated theme spec fails if any given part is equal. For "!5:0.4", theme 5
                    // fails, theme 6 with brightness 0.4 fails, and theme 6 with brightness 0
                    // passes.
                    if (FileHelpers.ParseInt(search2[0]) == (int)input.ObjectThemeColor) return false;
                    if (search2.Length > 1 && search2[1].Length > 0 && FileHelpers.ParseFloat(search2[1], 0f) == input.Brightness) return false;
                    if (search2.Length > 2 && search2[2].Length > 0 && FileHelpers.ParseFloat(search2[2], 0f) == input.TintAndShade) return false;
                    return true;
                }
                else
                {
                    if (ColorHelpers.IsHtml(search2[0])) return ColorHelpers.ToRgb(search2[0]) == input.RGB;
                    // A plain theme spec requires every given part to be exactly equal, and float
                    // values are compared without tolerance.
                    if (FileHelpers.ParseInt(search2[0]) != (int)input.ObjectThemeColor) return false;
                    if (search2.Length > 1 && search2[1].Length > 0 && FileHelpers.ParseFloat(search2[1], 0f) != input.Brightness) return false;
                    if (search2.Length > 2 && search2[2].Length > 0 && FileHelpers.ParseFloat(search2[2], 0f) != input.TintAndShade) return false;
                    return true;
                }
            }
        }

        /// <summary>
        /// Uses the same syntax and logic as the OfficeColorFormat overload, applied to
        /// PowerPointColorFormat.
        /// </summary>
        private bool IsColorMatch(string search, PowerPointColorFormat input)
        {
            if (search.Contains("|"))
            {
                foreach (string s in search.Split('|'))
                {
                    if (IsColorMatch(s, input)) return true;
                }
                return false;
            }
            else
            {
                bool negate = search.StartsWith("!");
                if (negate) search = search.Substring(1);
                string[] search2 = search.Split(':');

                if (negate)
                {
                    if (ColorHelpers.IsHtml(search2[0])) return ColorHelpers.ToRgb(search2[0]) != input.RGB;
                    if (FileHelpers.ParseInt(search2[0]) == (int) input.ObjectThemeColor) return false;
                    if (search2.Length > 1 && search2[1].Length > 0 && FileHelpers.ParseFloat(search2[1], 0f) == input.Brightness) return false;
                    if (search2.Length > 2 && search2[2].Length > 0 && FileHelpers.ParseFloat(search2[2], 0f) == input.TintAndShade) return false;
                    return true;
                }
                else
                {
                    if (ColorHelpers.IsHtml(search2[0])) return ColorHelpers.ToRgb(search2[0]) == input.RGB;
                    if (FileHelpers.ParseInt(search2[0]) != (int)input.ObjectThemeColor) return false;
                    if (search2.Length > 1 && search2[1].Length > 0 && FileHelpers.ParseFloat(search2[1], 0f) != input.Brightness) return false;
                    if (search2.Length > 2 && search2[2].Length > 0 && FileHelpers.ParseFloat(search2[2], 0f) != input.TintAndShade) return false;
                    return true;
                }
            }
        }

        /// <summary>
        /// The search is the regex pattern and is unanchored, so a plain name also matches longer
        /// names that contain it.
        /// </summary>
        private bool IsStringMatch(string search, string input)
        {
            return Regex.IsMatch(input, search);
        }

        /// <summary>
        /// Alternatives separated by "|" are combined with OR. Within one alternative, up to two
        /// comma-separated bounds must all hold: "!n" means not n, "[n" at least n, "(n" more than
        /// n, "n]" at most n, "n)" less than n, and a bare n means exactly n. For example,
        /// "[10,20)" accepts 15 and rejects 20.
        /// </summary>
        private bool IsNumericMatch(string search, string input)
        {
            if (search.Contains("|"))
            {
                foreach (string s in search.Split('|'))
                {
                    if (IsNumericMatch(s, input)) return true;
                }
                return false;
            }
            else
            {
                string[] rangePairs = search.Split(',');
                // More than two bounds, such as "1,2,3", never match.
                if (rangePairs.Length > 2) return false;
                decimal decValue;
                // Both sides are parsed as decimal with invariant culture, so "," cannot act as a
                // decimal separator, and an input that is not numeric fails.
                if (decimal.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out decValue) == false) return false;
                var allowedStartChars = "![(".ToCharArray();
                var allowedEndChars = "])".ToCharArray();
                foreach (string pair in rangePairs)
                {
                    // An empty bound, as from a trailing comma, fails the match.
                    if (pair.Length == 0) return false;
                    char firstC = pair.First();
                    char lastC = pair.Last();
                    // A leading marker is checked before a trailing one, so "[10]" tries to parse
                    // "10]", fails, and returns false.
                    if (allowedStartChars.Contains(firstC))
                    {
                        decimal decPair;
                        if (decimal.TryParse(pair.Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out decPair) == false) return false;

                        switch (firstC)
                        {
                            case '!':
                                if (decPair == decValue) return false;
                                break;
                            case '[':
                                if (decValue < decPair) return false;
                                break;
                            case '(':
                                if (decValue <= decPair) return false;
                                break;
                        }
                    }
                    else if (allowedEndChars.Contains(lastC))
                    {
                        decimal decPair;
                        if (decimal.TryParse(pair.Substring(0, pair.Length - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out decPair) == false) return false;

                        switch (lastC)
                        {
                            case ']':
                                if (decValue > decPair) return false;
                                break;
                            case ')':
                                if (decValue >= decPair) return false;
                                break;
                        }
                    }
                    else
                    {
                        decimal decPair;
                        if (decimal.TryParse(pair, NumberStyles.Float, CultureInfo.InvariantCulture, out decPair) == false) return false;
                        // A bare number is compared exactly after decimal parsing, so 12 and 12.0
                        // are equal.
                        if (decPair != decValue) return false;
                    }
                }
                return true;
            }
        }

        private bool IsNumericMatch(string search, double input)
        {
            // Formatting with invariant culture keeps "." as the decimal point, which the string
            // overload's invariant parsing expects.
            return IsNumericMatch(search, input.ToString(CultureInfo.InvariantCulture));
        }

        private bool IsNumericMatch(string search, float input)
        {
            // A float is formatted the same way, e.g. 12.5f becomes "12.5" before parsing.
            return IsNumericMatch(search, input.ToString(CultureInfo.InvariantCulture));
        }

        private bool IsNumericMatch(string search, int input)
        {
            return IsNumericMatch(search, input.ToString());
        }
    }
}
