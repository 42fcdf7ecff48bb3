/*
 * Describes one presentation style read from an XML element, including fonts, theme colours,
 * drawing areas, guides, levels, templates, layouts, designs and colour mappings. Most public
 * properties fall back to ParentStyle when the style's own value is missing, but ParentStyle is
 * assigned from outside after construction, so inheritance only works once the caller links it.
 * The constructor parses everything from the element at once. Later calls match PowerPoint slides
 * against that data: GetLayout and GetLayoutId map a slide to a Layout, LoadDesigns opens the
 * first template to list its designs and custom layouts, and GetColorMapping picks a mapping by
 * design and layout name. Every PowerPoint COM object these methods obtain is released in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using Alphaleonis.Win32.Filesystem;

using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.FormatWizard;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Svg;

namespace telteZo.Styles
{
    /// <summary>
    /// Two Style instances are equal when their Id strings match, both through Equals and through
    /// the operators, so hashed collections treat same-id styles as one key.
    /// </summary>
    public class Style
    {
        /// <summary>
        /// These fields hold values parsed in the constructor. The public properties with matching
        /// names return the parent's value when the field is blank or null and a parent is set.
        /// </summary>
        private string font;
        private string fontFarEast;
        private string fontComplexScript;
        private bool stretch;
        private bool stretchFont;
        private bool arabic;
        private DrawingArea drawingArea;
        private DrawingArea agendaDrawingArea;
        private List<Guide> guides;
        private List<Template> templates;
        private Levels levels;
        /// <summary>
        /// Null means the attribute was absent, so NoLevels inherits from the parent. It is only
        /// assigned when the noLevels attribute exists.
        /// </summary>
        private bool? noLevels;
        /// <summary>
        /// Stays null until AddColor receives a non-blank value, so a style that defines no colours
        /// inherits the parent's whole dictionary rather than merging with it.
        /// </summary>
        private Dictionary<MsoThemeColorIndex, string> colors;
        private Layouts layouts;
        private Designs designs;
        private List<ColorMapping> colorMappings;

        public XmlElement XmlElement { get; private set; }
        public XmlElement XmlTextBox { get; private set; }

        /// <summary>
        /// -1 marks "not set". The constructor replaces it only when a levels element exists, so a
        /// style without levels defers to the parent, or reports -1 if no ancestor sets it.
        /// </summary>
        private int firstBulletLevel = -1;
        public int FirstBulletLevel { get { if (firstBulletLevel == -1 && ParentStyle != null) return ParentStyle.FirstBulletLevel; else return firstBulletLevel; } }
        public string Font { get { if (string.IsNullOrWhiteSpace(font) && ParentStyle != null) return ParentStyle.Font; else return font; } }
        public string FontFarEast { get { if (string.IsNullOrWhiteSpace(fontFarEast) && ParentStyle != null) return ParentStyle.FontFarEast; else return fontFarEast; } }
        public string FontComplexScript { get { if (string.IsNullOrWhiteSpace(fontComplexScript) && ParentStyle != null) return ParentStyle.FontComplexScript; else return fontComplexScript; } }
        /// <summary>
        /// Unlike the other inherited properties, a parent's value always wins here, so the arabic
        /// attribute only matters on a style with no parent.
        /// </summary>
        public bool Arabic { get { if (ParentStyle != null) return ParentStyle.Arabic; else return arabic; } }
        public Dictionary<MsoThemeColorIndex, string> Colors { get { if (colors == null && ParentStyle != null) return ParentStyle.Colors; else return colors; } }
        /// <summary>
        /// Both lists enumerate the same Colors dictionary, so entry i of SearchColors (the enum
        /// key as an integer string) lines up with entry i of ReplaceColors.
        /// </summary>
        public List<string> SearchColors { get { return Colors.Select(kvp => ((int)kvp.Key).ToString()).ToList(); } }
        public List<string> ReplaceColors { get { return Colors.Select(kvp => kvp.Value).ToList(); } }
        /// <summary>
        /// Resolution order is: own Folder, then the parent's Path, then the style Id. For example,
        /// a user style with no folder and no parent and Id "corp" gets Paths.User +
        /// "Styles\corp\".
        /// </summary>
        public string Path
        {
            get
            {
                string basePath = User ? Paths.User + @"Styles\" : Paths.Customization;
                if (!string.IsNullOrWhiteSpace(Folder))
                    return basePath + Folder + @"\";
                else if (ParentStyle != null)
                    return ParentStyle.Path;
                else
                    return basePath + Id + @"\";
            }
        }
        public DrawingArea DrawingArea { get { if (drawingArea == null && ParentStyle != null) return ParentStyle.DrawingArea; else return drawingArea; } }
        public DrawingArea AgendaDrawingArea { get { if (agendaDrawingArea == null && ParentStyle != null) return ParentStyle.AgendaDrawingArea; else return agendaDrawingArea; } }
        public List<Guide> Guides { get { if (guides == null && ParentStyle != null) return ParentStyle.Guides; else return guides; } }
        /// <summary>
        /// NoLevels is checked first, including the inherited value. A parent with noLevels true
        /// therefore hides levels the child defines, unless the child sets noLevels to false
        /// itself.
        /// </summary>
        public Levels Levels
        {
            get
            {
                if (NoLevels == true)
                    return null;
                if (levels == null && ParentStyle != null)
                    return ParentStyle.Levels;
                else
                    return levels;
            }
        }
        public bool? NoLevels { get { if (noLevels == null && ParentStyle != null) return ParentStyle.NoLevels; else return noLevels; } }
        public Layouts Layouts { get { if (layouts == null && ParentStyle != null) return ParentStyle.Layouts; else return layouts; } }
        public Designs Designs { get { if (designs == null && ParentStyle != null) return ParentStyle.Designs; else return designs; } }
        public List<ColorMapping> ColorMappings { get { if (colorMappings == null && ParentStyle != null) return ParentStyle.ColorMappings; else return colorMappings; } }

        public bool PathExists { get { return !string.IsNullOrWhiteSpace(Path) && Directory.Exists(Path); } }

        /// <summary>
        /// Not inherited: a child style only sees the template elements under its own XML element.
        /// </summary>
        public List<Template> Templates { get { return templates; } }

        public string Id { get; private set; }
        public string OldId { get; private set; }
        public string Folder { get; private set; }
        public bool TemplateOnly { get; private set; }
        public bool Hidden { get; private set; }
        public float SlideWidth { get; private set; }
        public float SlideHeight { get; private set; }
        /// <summary>
        /// Reads and writes go straight to the XML element, so a renamed style changes the
        /// underlying XML. The setter trims before storing.
        /// </summary>
        public string Name { get { return this.XmlElement.GetAttributeInCurrentCulture("name"); } set { this.XmlElement.SetAttributeInCurrentCulture("name", value.Trim()); } }
        public string Description { get { return this.XmlElement.GetAttributeInCurrentCulture("description"); } set { this.XmlElement.SetAttributeInCurrentCulture("description", value.Trim()); } }
        public bool Generic { get; private set; }
        public string SamplePresentation { get; private set; }
        public int SampleSlideIndex { get; private set; }
        public int QCWLayoutIndex { get; private set; }
        public string QCWDesign { get; private set; }
        public string QCWLayout { get; private set; }
        public int QCWAgendaLayoutIndex { get; private set; }
        public string QCWAgendaDesign { get; private set; }
        public string QCWAgendaLayout { get; private set; }
        public bool User { get; private set; }
        /// <summary>
        /// Any non-blank parentId makes the style a QCW style, and that forces Stretch and
        /// StretchFont to true regardless of their attributes.
        /// </summary>
        public bool QCW { get { return !string.IsNullOrWhiteSpace(ParentId); } }
        public bool Stretch { get { return stretch || QCW; } }
        public bool StretchFont { get { return stretchFont || QCW; } }
        public string ParentId { get; private set; }
        /// <summary>
        /// The constructor only records ParentId, so the inherited getters return local values
        /// until a caller sets this reference.
        /// </summary>
        public Style ParentStyle { get; set; }

        /// <summary>
        /// Parses the element in a fixed order and throws ArgumentException when the id or name is
        /// empty. Missing child elements leave their fields null so the properties can inherit.
        /// </summary>
        public Style(XmlElement xStyle, bool user)
        {
            XmlElement = xStyle;

            Id = xStyle.GetAttribute("id");
            ParentId = xStyle.GetAttribute("parentId");
            User = user;
            
            if (string.IsNullOrEmpty(Id))
                throw new ArgumentException("Style id missing.");
            // Name reads from XmlElement, so XmlElement has to be assigned before this check.
            if (string.IsNullOrEmpty(this.Name))
                throw new ArgumentException("Style name missing.");

            this.XmlTextBox = this.XmlElement.SelectSingleNode("./textbox") as XmlElement;
            // Receives this style while it is only partly built. At this point only XmlElement,
            // XmlTextBox, Id, ParentId and User are set.
            FormatWizard.ApplyQuickCustomizationColorsToPreset(this.XmlTextBox, this);

            SlideWidth = FileHelpers.ParseFloat(xStyle.GetAttribute("slideWidth"), 0);
            SlideHeight = FileHelpers.ParseFloat(xStyle.GetAttribute("slideHeight"), 0);


            Folder = xStyle.GetAttribute("folder");
            // Trim strips backslashes from both ends, but only when the value ends with one;
            // "corp\" becomes "corp".
            if (Folder.EndsWith(@"\", StringComparison.Ordinal))
                Folder = Folder.Trim('\\');
            OldId = xStyle.GetAttribute("oldId");
            TemplateOnly = FileHelpers.ParseBool(xStyle.GetAttribute("templateOnly"));
            Hidden = FileHelpers.ParseBool(xStyle.GetAttribute("hidden"));

            string generic = xStyle.GetAttribute("generic");
            if (!string.IsNullOrWhiteSpace(generic))
            {
                Generic = true;

                // A value such as "sample.pptx:3" gives SamplePresentation "sample.pptx" and
                // SampleSlideIndex 3. Any other part count still marks the style Generic but
                // leaves the sample unset.
                var parts = generic.Split(':');
                if (parts.Length == 2)
                {
                    SamplePresentation = parts[0];
                    SampleSlideIndex = int.Parse(parts[1]);
                }
            }

            QCWLayoutIndex = FileHelpers.ParseInt(xStyle.GetAttribute("layoutIndex"), 0);
            QCWDesign = xStyle.GetAttribute("design");
            QCWLayout = xStyle.GetAttribute("layout");

            stretch = FileHelpers.ParseBool(xStyle.GetAttribute("stretch"));
            // Passes true as the second argument, unlike stretch and arabic.
            stretchFont = FileHelpers.ParseBool(xStyle.GetAttribute("stretchFont"), true);
            arabic = FileHelpers.ParseBool(xStyle.GetAttribute("arabic"));

            font = xStyle.GetAttribute("font");
            fontFarEast = xStyle.GetAttribute("fontFarEast");
            fontComplexScript = xStyle.GetAttribute("fontComplexScript");

            string text1 = xStyle.GetAttribute("text1");
            // Child styles without their own text1 get a fixed value, so the Text1 entry is always
            // present in their colour dictionary.
            if (!string.IsNullOrWhiteSpace(ParentId) && string.IsNullOrEmpty(text1))
                text1 = "13";

            // Color mapping must be in this order!
            AddColor(MsoThemeColorIndex.msoThemeColorLight1, xStyle.GetAttribute("light1"));
            AddColor(MsoThemeColorIndex.msoThemeColorLight2, xStyle.GetAttribute("light2"));
            AddColor(MsoThemeColorIndex.msoThemeColorDark1, xStyle.GetAttribute("dark1"));
            AddColor(MsoThemeColorIndex.msoThemeColorDark2, xStyle.GetAttribute("dark2"));
            AddColor(MsoThemeColorIndex.msoThemeColorBackground1, xStyle.GetAttribute("background1"));
            AddColor(MsoThemeColorIndex.msoThemeColorBackground2, xStyle.GetAttribute("background2"));
            // Uses the local text1, which may have been defaulted above, instead of reading the
            // attribute again.
            AddColor(MsoThemeColorIndex.msoThemeColorText1, text1);
            AddColor(MsoThemeColorIndex.msoThemeColorText2, xStyle.GetAttribute("text2"));
            AddColor(MsoThemeColorIndex.msoThemeColorAccent1, xStyle.GetAttribute("accent1"));
            AddColor(MsoThemeColorIndex.msoThemeColorAccent2, xStyle.GetAttribute("accent2"));
            AddColor(MsoThemeColorIndex.msoThemeColorAccent3, xStyle.GetAttribute("accent3"));
            AddColor(MsoThemeColorIndex.msoThemeColorAccent4, xStyle.GetAttribute("accent4"));
            AddColor(MsoThemeColorIndex.msoThemeColorAccent5, xStyle.GetAttribute("accent5"));
            AddColor(MsoThemeColorIndex.msoThemeColorAccent6, xStyle.GetAttribute("accent6"));

            XmlElement xDrawingArea = (XmlElement)xStyle.SelectSingleNode("drawingarea");
            if (xDrawingArea != null)
                drawingArea = new DrawingArea(xDrawingArea);

            XmlElement xAgenda = (XmlElement)xStyle.SelectSingleNode("agenda");
            if (xAgenda != null)
            {
                QCWAgendaLayoutIndex = FileHelpers.ParseInt(xAgenda.GetAttribute("layoutIndex"), 0);
                QCWAgendaDesign = xAgenda.GetAttribute("design");
                QCWAgendaLayout = xAgenda.GetAttribute("layout");

                XmlElement xAgendaDrawingArea = (XmlElement)xAgenda.SelectSingleNode("./drawingarea");
                if (xAgendaDrawingArea != null)
                    agendaDrawingArea = new DrawingArea(xAgendaDrawingArea);
            }

            // guides is only created when at least one guide element exists, so an empty result
            // keeps the field null and Guides inherits.
            foreach (XmlElement xGuide in xStyle.SelectNodes("guides/guide"))
            {
                if (guides == null)
                    guides = new List<Guide>();

                Guide g = new Guide(xGuide);
                guides.Add(g);
            }

            XmlElement xLevels = (XmlElement)xStyle.SelectSingleNode("levels");
            if (xLevels != null)
            {
                levels = new Levels(xLevels);
                // firstBulletLevel is only set together with levels, and it falls back to 2 when
                // the attribute is missing.
                firstBulletLevel = FileHelpers.ParseInt(xLevels.GetAttribute("firstBulletLevel"), 2);
            }
            
            if (xStyle.HasAttribute("noLevels"))
                noLevels = FileHelpers.ParseBool(xStyle.GetAttribute("noLevels"));

            // Always non-null, even when empty. A template that fails to construct is logged and
            // skipped, so one bad template does not abort the whole style.
            templates = new List<Template>();
            foreach (XmlElement xTemplate in xStyle.SelectNodes("template"))
            {
                try
                {
                    // Each Template gets this style before layouts, designs and colour mappings
                    // are parsed.
                    templates.Add(new Template(this, xTemplate, user));
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }

            XmlElement xLayouts = (XmlElement)xStyle.SelectSingleNode("layouts");
            if (xLayouts != null)
                layouts = new Layouts(this, xLayouts);

            XmlElement xDesigns = (XmlElement)xStyle.SelectSingleNode("designs");
            if (xDesigns != null)
                designs = new Designs(this, xDesigns);

            // Always assigned, so the ColorMappings property never falls back to the parent's
            // list.
            colorMappings = new List<ColorMapping>();
            foreach (XmlElement xColorMapping in xStyle.SelectNodes("colormappings/colormapping"))
                colorMappings.Add(new ColorMapping(xColorMapping));
        }

        /// <summary>
        /// Returns the name of the slide's custom layout. It returns null for a null slide or when
        /// the COM call fails, and it releases the CustomLayout object either way.
        /// </summary>
        private string GetLayoutName(Slide sld)
        {
            if (sld != null)
            {
                CustomLayout cl = null;

                try
                {
                    cl = sld.CustomLayout;
                    return cl.Name;
                }
                catch { }
                finally
                {
                    if (cl != null)
                        Marshal.ReleaseComObject(cl);
                }
            }

            return null;
        }

        /// <summary>
        /// Reads a fixed tag from the slide and returns an empty string when there is no slide or
        /// the read throws. The caller can then pass the result to ContainsKey without a null
        /// check.
        /// </summary>
        private string GetLayoutIdByTag(Slide sld)
        {
            if (sld != null)
            {
                Tags tags = null;

                try
                {
                    tags = sld.Tags;
                    return tags["RENDAVO_LAYOUT_ID"];
                }
                catch { }
                finally
                {
                    if (tags != null)
                        Marshal.ReleaseComObject(tags);
                }
            }

            return "";
        }

        /// <summary>
        /// Uses the private layouts field, so this lookup does not inherit from the parent. With
        /// patterns on and a readable layout name, the first layout whose Regex matches wins, and
        /// the tag is not consulted when none match. Otherwise the slide's tag value is looked up
        /// as a layout key.
        /// </summary>
        public Layout GetLayout(Slide sld)
        {
            if (layouts == null || layouts.Count == 0)
                return null;

            string layoutName = GetLayoutName(sld);
            if (!string.IsNullOrWhiteSpace(layoutName) && layouts.UsePatterns)
            {
                foreach (Layout layout in layouts.Values)
                {
                    if (layout.Regex.IsMatch(layoutName))
                        return layout;
                }
            }
            else
            {
                string layoutId = GetLayoutIdByTag(sld);
                if (layouts.ContainsKey(layoutId))
                    return layouts[layoutId];
            }

            return null;
        }

        /// <summary>
        /// Returns an empty string when no layout matches.
        /// </summary>
        public string GetLayoutId(Slide sld)
        {
            Layout layout = GetLayout(sld);
            return layout != null ? layout.Id : "";
        }

        /// <summary>
        /// Stores colours in lower case. Dictionary.Add throws on a repeated index, which the
        /// constructor avoids by adding each theme index once.
        /// </summary>
        private void AddColor(MsoThemeColorIndex index, string color)
        {
            if (!string.IsNullOrWhiteSpace(color))
            {
                if (colors == null)
                    colors = new Dictionary<MsoThemeColorIndex, string>();

                colors.Add(index, color.ToLower());
            }
        }

        /// <summary>
        /// Looks only at this style's own colours, not the parent's, and returns "0" for any index
        /// it does not define.
        /// </summary>
        public string GetReplacementThemeColor(MsoThemeColorIndex index)
        {
            if (colors != null && colors.ContainsKey(index))
                return colors[index];
            else
                return "0";
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Style);
        }

        /// <summary>
        /// Falls back to comparing Id after the null and reference checks. The constructor
        /// guarantees Id is non-empty.
        /// </summary>
        public bool Equals(Style other)
        {
            if (other == null) return false;
            if (object.ReferenceEquals(this, other)) return true;
            return other.Id == this.Id;
        }

        public override int GetHashCode()
        {
            // Hashes only Id plus a constant, which keeps it consistent with equality by Id.
            return unchecked(13 * 7) + Id.GetHashCode();
        }

        public static bool operator ==(Style a, Style b)
        {
            // The object casts below avoid calling this operator recursively.
            if (object.ReferenceEquals(a, b))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            return a.Id == b.Id;
        }

        public static bool operator !=(Style a, Style b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Rebuilds designs from the first template file. A style that inherited Designs gets its
        /// own collection from here on. Any failure is swallowed, so designs may be left empty or
        /// partly filled.
        /// </summary>
        public void LoadDesigns()
        {
            if (designs == null)
                designs = new Designs();
            else
                designs.Clear();

            Template t = Templates.FirstOrDefault();
            if (t != null && File.Exists(t.Path))
            {
                Presentations presentations = null;
                Presentation presentation = null;
                Microsoft.Office.Interop.PowerPoint.Designs pptDesigns = null;

                try
                {
                    presentations = PowerPointHelpers.PptApp.Presentations;
                    // The arguments open the file not read-only, untitled and without a window.
                    presentation = presentations.Open(t.Path, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);

                    pptDesigns = presentation.Designs;
                    foreach (Microsoft.Office.Interop.PowerPoint.Design pptDesign in pptDesigns)
                    {
                        Design d = new Design(this, pptDesign.Name);

                        Master pptMaster = null;
                        CustomLayouts pptCustomLayouts = null;

                        try
                        {
                            pptMaster = pptDesign.SlideMaster;
                            pptCustomLayouts = pptMaster.CustomLayouts;
                            foreach (CustomLayout pptCustomLayout in pptCustomLayouts)
                            {
                                try
                                {
                                    string name = pptCustomLayout.Name;
                                    // When a master has duplicate layout names, only the first one
                                    // is recorded.
                                    if (!d.CustomLayouts.ContainsKey(name))
                                    {
                                        // The stored flag is true when Preserved is not 0, which
                                        // is msoFalse.
                                        bool preserved = pptCustomLayout.Preserved != MsoTriState.msoFalse;
                                        d.CustomLayouts.Add(name, preserved);
                                    }
                                }
                                catch { }
                                finally
                                {
                                    // Each enumerated layout is released even when reading its
                                    // name or Preserved flag throws.
                                    Marshal.ReleaseComObject(pptCustomLayout);
                                }
                            }
                        }
                        catch { }
                        finally
                        {
                            if (pptCustomLayouts != null)
                                Marshal.ReleaseComObject(pptCustomLayouts);

                            if (pptMaster != null)
                                Marshal.ReleaseComObject(pptMaster);

                            // The design is released before its entry is added, and the Design
                            // object keeps only the names and flags already copied.
                            Marshal.ReleaseComObject(pptDesign);
                        }

                        designs.Add(d.Name, d);
                    }
                }
                catch { }
                finally
                {
                    if (pptDesigns != null)
                        Marshal.ReleaseComObject(pptDesigns);

                    if (presentation != null)
                    {
                        // Close has its own try so that a failure there does not skip releasing
                        // the presentation and collection objects.
                        try { presentation.Close(); }
                        catch { }

                        Marshal.ReleaseComObject(presentation);
                    }

                    if (presentations != null)
                        Marshal.ReleaseComObject(presentations);
                }
            }
        }

        /// <summary>
        /// Accepts a Slide or a Master. For a slide the layout name comes from its custom layout;
        /// for a master it is the master's own name. Any other type leaves both names null, so the
        /// method returns null.
        /// </summary>
        public ColorMapping GetColorMapping(Object slideOrMaster)
        {
            if (slideOrMaster == null)
                return null;

            Microsoft.Office.Interop.PowerPoint.Design design = null;
            CustomLayout customLayout = null;

            try
            {
                String layoutName = null;
                String designName = null;

                Slide slide = slideOrMaster as Slide;
                if (slide != null)
                {
                    design = slide.Design;
                    designName = design.Name;

                    customLayout = slide.CustomLayout;
                    layoutName = customLayout.Name;
                }
                else
                {
                    Master master = slideOrMaster as Master;
                    if (master != null)
                    {
                        design = master.Design;
                        designName = design.Name;
                        layoutName = master.Name;
                    }
                }

                if (layoutName != null && designName != null)
                {
                    foreach (ColorMapping colorMapping in colorMappings)
                    {
                        // A pattern without '¦' tests only the layout name. "Corp¦Title" needs the
                        // design name to match "Corp" and the layout name to match "Title";
                        // IsMatch is unanchored, so "Corp Blue" and "Title Slide" match. Patterns
                        // with three or more parts never match.
                        string[] splitted = colorMapping.Pattern.Split('¦');
                        if ((splitted.Length == 1 && Regex.IsMatch(layoutName, splitted[0])) ||
                            (splitted.Length == 2 && Regex.IsMatch(designName, splitted[0]) && Regex.IsMatch(layoutName, splitted[1])))
                            return colorMapping;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the method returns null instead of throwing.
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (customLayout != null)
                    Marshal.ReleaseComObject(customLayout);

                if (design != null)
                    Marshal.ReleaseComObject(design);
            }

            return null;
        }
    }
}
