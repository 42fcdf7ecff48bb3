/*
 * Checks the fill, line, table border, bullet and text colors of every non-group shape in
 * VisibleShapesAndGroupShapes on each slide against a palette of allowed colors. It then turns
 * each offending color into a finding group with recolor fix options. The constructor builds the
 * palette from the rule's value elements, falls back to ColorPalette.xml, and as a last resort
 * allows theme colors only. Check calls UpdateAllowedColors before testing each slide's shapes, so
 * theme-based entries hold that slide's RGB. It collects findings per color and use through
 * AddOrInsert, and once all slides are done it gives each group fix options with the nearest
 * allowed color flagged.
 */
using Microsoft.Office.Core;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using telteZo.Resources.Modules.DesignChecker;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class Colors : Rule
    {
        /// <summary>
        /// Shared across instances; it looks up the localized labels Line, Fill, Border, Text and
        /// Bullet, and the FillLineFont names used in group labels.
        /// </summary>
        static CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(Resources.Modules.DesignChecker.Model));

        /// <summary>
        /// When true, the constructor puts the scheme colors at the front of the palette, so any
        /// theme color counts as allowed.
        /// </summary>
        private bool themeAllowed;
        /// <summary>
        /// Palette entries; scheme entries have their RGB overwritten per slide by
        /// UpdateAllowedColors, so this list is shared mutable state across the whole Check run.
        /// </summary>
        private List<OfficeColorFormat> allowedColors = new List<OfficeColorFormat>();
        /// <summary>
        /// Set when every entry allows fill, line and font alike; AddOrInsert then groups by color
        /// only, ignoring where the color was used.
        /// </summary>
        private bool ignoreFillLineFont;

        public Colors(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
            // ParseBool is given true as its second argument here, so this is the value kept
            // unless the palette fallback below replaces it.
            themeAllowed = FileHelpers.ParseBool(xRule.GetAttribute("theme"), true);
            foreach (XmlElement el in xRule.SelectNodes("values/value"))
            {
                // Builds a flag set from three independent attributes, each parsed with true as
                // its second argument, e.g. fill="true" line="false" font="true" yields Fill |
                // Font.
                FillLineFont flf = (FileHelpers.ParseBool(el.GetAttribute("fill"), true) ? FillLineFont.Fill : 0)
                    | (FileHelpers.ParseBool(el.GetAttribute("line"), true) ? FillLineFont.Line : 0)
                    | (FileHelpers.ParseBool(el.GetAttribute("font"), true) ? FillLineFont.Font : 0);
                bool hide = FileHelpers.ParseBool(el.GetAttribute("hide"), false);
                string name = XmlHelpers.GetAttributeInCurrentCulture(el, "name");
                if (el.HasAttribute("rgb"))
                {
                    string html = el.GetAttribute("rgb");
                    // An rgb value that IsHtml rejects is skipped, so that entry adds nothing to
                    // the palette.
                    if (ColorHelpers.IsHtml(html))
                    {
                        OfficeColorFormat ocf = new OfficeColorFormat(ColorHelpers.ToRgb(ColorHelpers.FromHtml(html)), flf, hide, name);
                        allowedColors.Add(ocf);
                    }
                }

                else if (el.HasAttribute("theme"))
                {

                    // The theme attribute is "index[:brightness[:tintAndShade]]", e.g. "5:0.4"
                    // gives index 5 and Brightness 0.4 with TintAndShade left as constructed;
                    // int.Parse throws if the first part is not an integer.
                    string[] c = el.GetAttribute("theme").Split(':');
                    OfficeColorFormat ocf = new OfficeColorFormat((MsoThemeColorIndex)int.Parse(c[0]), flf, hide, name);
                    // Empty parts are skipped, so "5::0.2" sets only TintAndShade.
                    if (c.Length > 1 && c[1].Length > 0)
                    {
                        ocf.Brightness = FileHelpers.ParseFloat(c[1], 0);
                    }
                    if (c.Length > 2 && c[2].Length > 0)
                    {
                        ocf.TintAndShade = FileHelpers.ParseFloat(c[2], 0);
                    }
                    allowedColors.Add(ocf);
                }
            }
            // The central palette is consulted only when the rule itself produced no usable
            // entries, including when every rgb value was rejected.
            if (allowedColors.Count == 0) // No values given in rule file
            {
                // Try to get values from central file (ColorPalette.xml)
                SafeXmlDocument paletteDocument = FileHelpers.LoadXmlDocumentInCurrentStyle("ColorPalette.xml");
                if (paletteDocument != null)
                {
                    XmlElement xScheme = (XmlElement)paletteDocument.SelectSingleNode("/rendavo/scheme");
                    // Replaces the rule's own theme setting: themes are allowed when the file has
                    // no scheme element or its hide attribute does not parse as true.
                    themeAllowed = xScheme == null || !FileHelpers.ParseBool(xScheme.GetAttribute("hide"));
                    // Same parsing as the rule values above, applied to each color element in
                    // every palette group.
                    foreach (XmlElement el in paletteDocument.SelectNodes("rendavo/palette/group/color"))
                    {
                        FillLineFont flf = (FileHelpers.ParseBool(el.GetAttribute("fill"), true) ? FillLineFont.Fill : 0)
                            | (FileHelpers.ParseBool(el.GetAttribute("line"), true) ? FillLineFont.Line : 0)
                            | (FileHelpers.ParseBool(el.GetAttribute("font"), true) ? FillLineFont.Font : 0);
                        bool hide = FileHelpers.ParseBool(el.GetAttribute("hide"), false);
                        string name = XmlHelpers.GetAttributeInCurrentCulture(el, "name");
                        if (el.HasAttribute("rgb"))
                        {
                            string html = el.GetAttribute("rgb");
                            if (ColorHelpers.IsHtml(html))
                            {
                                OfficeColorFormat ocf = new OfficeColorFormat(ColorHelpers.ToRgb(ColorHelpers.FromHtml(html)), flf, hide, name);
                                allowedColors.Add(ocf);
                            }
                        }

                        else if (el.HasAttribute("theme"))
                        {

                            string[] c = el.GetAttribute("theme").Split(':');
                            OfficeColorFormat ocf = new OfficeColorFormat((MsoThemeColorIndex)int.Parse(c[0]), flf, hide, name);
                            if (c.Length > 1 && c[1].Length > 0)
                            {
                                ocf.Brightness = FileHelpers.ParseFloat(c[1], 0);
                            }
                            if (c.Length > 2 && c[2].Length > 0)
                            {
                                ocf.TintAndShade = FileHelpers.ParseFloat(c[2], 0);
                            }
                            allowedColors.Add(ocf);
                        }
                    }
                }
            }
            // Reached when neither the rule nor the palette file yielded an entry, whatever
            // themeAllowed was before.
            if (allowedColors.Count == 0) // No file available
            {
                themeAllowed = true; // But allow theme fallback
            }
            if (themeAllowed)
            {
                // Insert theme colors
                for (int i = 0; i < PowerPointHelpers.SchemeColors.Length; i++)
                {
                    // Scheme entries allow every use and are never hidden, so they always appear
                    // as fix options.
                    OfficeColorFormat ocf = new OfficeColorFormat(PowerPointHelpers.SchemeColors[i], FillLineFont.All, false);
                    // Inserting at i keeps the scheme colors at the front in SchemeColors order,
                    // ahead of the configured entries.
                    allowedColors.Insert(i, ocf);
                }
            }
            // Computed after the scheme entries are added, and those entries use FillLineFont.All,
            // so one configured entry limited to fill, line or font is enough to make this false.
            ignoreFillLineFont = allowedColors.All(c => c.FillLineFont == FillLineFont.All);
        }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> invalidColors = new List<Finding>();

            var invalidColorsGroups = new Dictionary<ColorFindingGroup, List<Finding>>();


            foreach (PowerPointSlide sld in model.Slides)
            {
                // Must run before the slide's shapes are tested, because IsAllowedColor compares
                // against RGB values resolved from this slide's theme.
                UpdateAllowedColors(sld);

                foreach (PowerPointShape mshp in sld.VisibleShapesAndGroupShapes)
                {
                    // Group shapes are skipped themselves; only their members are tested when the
                    // collection includes them.
                    if (mshp.Type != MsoShapeType.msoGroup)
                    {
                        // Tables and charts get no shape-level fill or line test; tables are
                        // handled cell by cell below and charts are not examined for fill or line.
                        if (mshp.HasTable == MsoTriState.msoFalse && mshp.HasChart == MsoTriState.msoFalse)
                        {
                            CheckFill(sld, mshp, invalidColorsGroups);

                            PowerPointLineFormat lf = mshp.Line;
                            if (lf.Visible == MsoTriState.msoTrue)
                            {
                                PowerPointColorFormat color = lf.ForeColor;
                                if (!IsAllowedColor(color, FillLineFont.Line))
                                {
                                    AddOrInsert(invalidColorsGroups, color.RGB, FillLineFont.Line)
                                        .Add(new ColorFinding(this, sld, mshp, color, FillLineFont.Line, modelResources.GetString("Line")));
                                }
                            }
                        }

                        // Text is checked for every non-group shape, including tables and charts.
                        CheckText(sld, mshp, invalidColorsGroups);


                        if (mshp.HasTable == MsoTriState.msoTrue)
                        {
                            // Each cell gets the same fill and text tests as a shape, and every
                            // visible border is tested as a line.
                            foreach (PowerPointCell cell in mshp.Table.Cells)
                            {
                                CheckFill(sld, cell.Shape, invalidColorsGroups);
                                foreach (PowerPointLineFormat lf in cell.Borders.Values)
                                {
                                    if (lf.Visible == MsoTriState.msoTrue)
                                    {
                                        PowerPointColorFormat color = lf.ForeColor;
                                        if (!IsAllowedColor(color, FillLineFont.Line))
                                        {
                                            AddOrInsert(invalidColorsGroups, color.RGB, FillLineFont.Line)
                                                .Add(new ColorFinding(this, sld, cell.Shape, color, FillLineFont.Line, modelResources.GetString("Border")));
                                        }
                                    }
                                }
                                CheckText(sld, cell.Shape, invalidColorsGroups);
                            }
                        }
                    }
                }
            }
            // Runs after all slides, so FindNearestAllowedColor sees scheme RGBs resolved for the
            // last slide processed.
            foreach (KeyValuePair<ColorFindingGroup, List<Finding>> kvp in invalidColorsGroups)
            {
                ColorFindingGroup findingGroup = kvp.Key;
                int rgb = findingGroup.RGB;
                // Office stores red in the low byte, e.g. rgb 0x0080FF gives r=255, g=128, b=0;
                // shift binds tighter than &, so rgb >> 8 & 0xFF is (rgb >> 8) & 0xFF.
                int r = (rgb & 0xFF);
                int g = (rgb >> 8 & 0xFF);
                int b = (rgb >> 16 & 0xFF);
                OfficeColorFormat nearest = FindNearestAllowedColor(rgb, findingGroup.FillLineFont);
                List<FixOption> fixOptions = new List<FixOption>();
                // Only visible entries that allow the group's use are offered; when
                // ignoreFillLineFont is set the group is All, and every entry then qualifies.
                foreach (OfficeColorFormat cf in allowedColors.Where(c => !c.Hide && c.FillLineFont.HasFlag(findingGroup.FillLineFont)))
                {
                    // An option is flagged when its RGB equals the nearest color's, so several
                    // entries sharing that RGB are all flagged; hidden entries can be the nearest,
                    // and then no option is flagged.
                    FixOption fixOption = new ColorFixOption("", nearest != null && cf.RGB == nearest.RGB, cf);
                    fixOption.Findings = kvp.Value;
                    fixOptions.Add(fixOption);
                }
                // All findings in the group and the group itself share one fixOptions list
                // instance.
                foreach (Finding f in kvp.Value)
                {
                    f.FixOptions = fixOptions;
                    findingGroup.AddFinding(f);
                }
                // The use suffix is left out for All groups, which is always the case when
                // ignoreFillLineFont is set.
                string fillLineFont = findingGroup.FillLineFont != FillLineFont.All ? " - " + modelResources.GetString(findingGroup.FillLineFont.ToString()) : "";
                findingGroup.FixOptions = fixOptions;
                // The doubled braces leave a literal {0} placeholder before "x", e.g. "{0}x
                // 255/128/0 - Fill", with the suffix localized.
                findingGroup.Label = $"{{0}}x {r}/{g}/{b}{fillLineFont}";
                invalidColors.Add(findingGroup);
            }
            return invalidColors;
        }

        private void CheckFill(PowerPointSlide msld, PowerPointShape mshp, Dictionary<ColorFindingGroup, List<Finding>> invalidColors)
        {
            PowerPointFillFormat fill = mshp.Fill;
            // Only the fore color of a visible fill is tested; a null fill is skipped.
            if (fill != null && fill.Visible == MsoTriState.msoTrue)
            {
                PowerPointColorFormat color = fill.ForeColor;
                if (!IsAllowedColor(color, FillLineFont.Fill))
                {
                    AddOrInsert(invalidColors, color.RGB, FillLineFont.Fill)
                        .Add(new ColorFinding(this, msld, mshp, color, FillLineFont.Fill, modelResources.GetString("Fill")));
                }
            }
        }
        private void CheckText(PowerPointSlide msld, PowerPointShape mshp, Dictionary<ColorFindingGroup, List<Finding>> invalidColors)
        {
            // Bullets and runs are tested only when the shape exposes a TextRange.
            if (mshp.TextRange != null)
            {
                OfficeColorFormat ocp = null;
                int start = -1;
                foreach (OfficeParagraph para in mshp.TextFrame.Paragraphs)
                {
                    // A bullet is tested on its own only when it does not reuse the text color;
                    // otherwise it is covered by the run tests.
                    if (para.BulletType == MsoBulletType.msoBulletNumbered || para.BulletType == MsoBulletType.msoBulletUnnumbered)
                    {
                        if (para.ParagraphFormat.Bullet.UseTextColor == MsoTriState.msoFalse)
                        {

                            OfficeColorFormat color = para.ParagraphFormat.Bullet.Font.Fill.ForeColor;
                            if (!IsAllowedColor(color, FillLineFont.Font))
                            {
                                // Grouped as a Font use, but the finding itself is created with
                                // FillLineFont.All.
                                AddOrInsert(invalidColors, color.RGB, FillLineFont.Font)
                                    .Add(new ColorFinding(this, msld, para, color, FillLineFont.All, modelResources.GetString("Bullet"), "", false));
                            }
                        }
                    }
                    // Consecutive runs of equal color are merged into one span, and ocp and start
                    // persist across paragraphs, so one span can cover several paragraphs.
                    foreach (OfficeTextRange run in para.Runs)
                    {
                        // Runs with math zones are skipped entirely and neither end nor extend the
                        // current span.
                        if (run.MathZones.Count == 0)
                        {
                            OfficeColorFormat ocpNew = run.Font.Fill.ForeColor;
                            // The new run's start is the exclusive end of the previous span.
                            int end = run.TextRange.Start;
                            if (!ocpNew.Equals(ocp))
                            {
                                // start is -1 until the first run is seen, so the first color
                                // change only opens a span and reports nothing.
                                if (start > -1 && !IsAllowedColor(ocp, FillLineFont.Font))
                                {
                                    AddOrInsert(invalidColors, ocp.RGB, FillLineFont.Font)
                                        .Add(new ColorFinding(this, msld,
                                            new OfficeTextRange(mshp.TextRange.TextRange.get_Characters(start, end - start), false, null, true),
                                            ocp, FillLineFont.Font, modelResources.GetString("Text"), "", true));
                                }
                                ocp = ocpNew;
                                start = end;
                            }
                        }
                    }
                }
                // Reports the last open span, which the loop never closes.
                if (start > -1 && !IsAllowedColor(ocp, FillLineFont.Font))
                {
                    AddOrInsert(invalidColors, ocp.RGB, FillLineFont.Font)
                        .Add(new ColorFinding(this, msld,
                        new OfficeTextRange(mshp.TextRange.TextRange.get_Characters(start, mshp.TextRange.TextRange.Length - start + 1), false, null, true),
                        ocp, FillLineFont.Font, modelResources.GetString("Text"), "", true));
                }
            }
        }
        private List<Finding> AddOrInsert(Dictionary<ColorFindingGroup, List<Finding>> invalidColors, int rgb, FillLineFont fillLineFont)
        {
            if (ignoreFillLineFont)
            {
                fillLineFont = FillLineFont.All;
            }
            // Looks up an existing group with a linear scan comparing RGB and use, so key equality
            // of ColorFindingGroup is not relied on.
            ColorFindingGroup first = invalidColors.Keys.FirstOrDefault(g => g.RGB == rgb && g.FillLineFont == fillLineFont);
            if (first == null)
            {
                first = new ColorFindingGroup(this, rgb, fillLineFont);
                // A new group starts with an empty list that the caller appends its finding to.
                invalidColors.Add(first, new List<Finding>());
            }
            return invalidColors[first];
        }
        private OfficeColorFormat FindNearestAllowedColor(int rgb, FillLineFont fillLineFont)
        {
            LabColor source = new LabColor(rgb);
            Dictionary<OfficeColorFormat, double> comparison = new Dictionary<OfficeColorFormat, double>();
            // Hidden entries are included, and duplicate entries are compared once.
            foreach (OfficeColorFormat cf in allowedColors.Where(c => c.FillLineFont.HasFlag(fillLineFont)))
            {
                if (!comparison.ContainsKey(cf))
                {
                    comparison.Add(cf, source.CompareTo(new LabColor(cf.RGB)));
                }
            }
            // The smallest Lab comparison value wins; with no candidates the default pair yields a
            // null Key, which the caller checks.
            return comparison.OrderBy(c => c.Value).FirstOrDefault().Key;
        }
        /// <summary>
        /// Used for run and bullet colors; an entry whose flags include the use accepts the color
        /// on an RGB match or on an exact match of theme index, tint and brightness.
        /// </summary>
        private bool IsAllowedColor(OfficeColorFormat cf, FillLineFont fillLineFont)
        {
            foreach (OfficeColorFormat allowedColorFormat in allowedColors)
            {
                if (allowedColorFormat.FillLineFont.HasFlag(fillLineFont))
                {
                    if (cf.RGB == allowedColorFormat.RGB)
                    {
                        return true;
                    }
                    if (cf.Type == MsoColorType.msoColorTypeScheme && cf.ObjectThemeColor == allowedColorFormat.ObjectThemeColor
                        && cf.TintAndShade == allowedColorFormat.TintAndShade && cf.Brightness == allowedColorFormat.Brightness)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same test as the OfficeColorFormat overload, for shape fill and line colors.
        /// </summary>
        private bool IsAllowedColor(PowerPointColorFormat cf, FillLineFont fillLineFont)
        {
            foreach (OfficeColorFormat allowedColorFormat in allowedColors)
            {
                if (allowedColorFormat.FillLineFont.HasFlag(fillLineFont))
                {
                    if (cf.RGB == allowedColorFormat.RGB)
                    {
                        return true;
                    }
                    if (cf.Type == MsoColorType.msoColorTypeScheme && cf.ObjectThemeColor == allowedColorFormat.ObjectThemeColor
                        && cf.TintAndShade == allowedColorFormat.TintAndShade && cf.Brightness == allowedColorFormat.Brightness)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void UpdateAllowedColors(PowerPointSlide sld)
        {
            foreach (OfficeColorFormat allowedColorFormat in allowedColors)
            {
                if (allowedColorFormat.Type == MsoColorType.msoColorTypeScheme)
                {
                    // Re-resolves the theme index against this slide's theme, so slides with
                    // different themes get different RGBs.
                    allowedColorFormat.RGB = sld.ThemeColors[allowedColorFormat.ObjectThemeColor];
                    if (allowedColorFormat.Brightness != 0)
                    {
                        // Only Brightness is applied to the RGB; TintAndShade is matched only
                        // through the scheme comparison in IsAllowedColor.
                        allowedColorFormat.RGB = ColorHelpers.ApplyBrightnessToRGB(allowedColorFormat.RGB, allowedColorFormat.Brightness);
                    }
                }
            }
        }
    }
}
