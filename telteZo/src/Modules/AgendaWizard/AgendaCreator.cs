/*
 * Builds PowerPoint agenda slides from an Agenda model and its Layout definition through Office
 * interop. The constructor reads the slide size, lets the current style rewrite parts of the
 * layout XML, and resolves a custom layout for each AgendaSlideType. CreateAgenda then runs a
 * fixed sequence. It adds three scratch slides, sizes every column and item by measuring formatted
 * text on a hidden shape, then creates or reuses the single, separating and backup slides and
 * fills them with titles, headings, item cells, decorations and links. Finally it deletes the
 * scratch slides. Measured sizes, the chosen scale and column offsets are written onto the Agenda,
 * AgendaItem and Column objects, and the placement and expression code reads them back from there.
 * Nearly every interop object is released by hand with Marshal.ReleaseComObject right after use.
 */
using System.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.AgendaWizard;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using Design = Microsoft.Office.Interop.PowerPoint.Design;
using Designs = Microsoft.Office.Interop.PowerPoint.Designs;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using TextFrame = Microsoft.Office.Interop.PowerPoint.TextFrame;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace telteZo.Modules.AgendaWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    /// <summary>
    /// Call CreateAgenda at most once per instance: the per-kind dictionaries below are filled with
    /// Add during CreateTempSlides and never emptied, so a second run would hit duplicate keys.
    /// </summary>
    public class AgendaCreator
    {
        /// <summary>
        /// Keys for the per-kind dictionaries. The separating kind also serves as the fallback
        /// custom layout for the other two, and its scratch slide is the one used for every text
        /// measurement.
        /// </summary>
        public enum AgendaSlideType { SingleSlide = 1, SeparatingSlide = 2, BackupSlide = 3 }

        /// <summary>
        /// Built by cast from a raw value so it can sit beside the named picture kinds in the
        /// contained-type check in RemovePicturePlaceholders.
        /// </summary>
        private const MsoShapeType MsoShapeTypeGraphic = (MsoShapeType)28;

        /// <summary>
        /// Supplies the localized progress texts looked up by key in CreateAgendaSlides.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.AgendaWizard.AgendaWizardForm));

        Presentation ppt;
        Progress progress;
        Agenda agenda;
        /// <summary>
        /// Taken from agenda.Layout once in the constructor; every later lookup of settings, cases,
        /// columns and positions goes through this reference.
        /// </summary>
        Layout layout;
        /// <summary>
        /// One scratch slide per kind, appended by CreateTempSlides and deleted by
        /// DeleteTempSlides. Their designs are copied onto slides built without a custom layout,
        /// and the separating one hosts the hidden measuring shapes.
        /// </summary>
        Dictionary<AgendaSlideType, Slide> tempSlides = new Dictionary<AgendaSlideType, Slide>();
        /// <summary>
        /// Rectangles added to each scratch slide before new shape defaults are applied, so they
        /// still carry the presentation's earlier defaults; DeleteTempSlide makes them the default
        /// again before deleting them.
        /// </summary>
        Dictionary<AgendaSlideType, Shape> oldDefaultShapes = new Dictionary<AgendaSlideType, Shape>();
        /// <summary>
        /// Same as oldDefaultShapes but for lines, because PowerPoint keeps separate defaults for
        /// lines and shapes.
        /// </summary>
        Dictionary<AgendaSlideType, Shape> oldDefaultLines = new Dictionary<AgendaSlideType, Shape>();
        /// <summary>
        /// A value may be null when neither a layout name nor a positive index resolved;
        /// CreateSlide and CreateAgendaSlide then fall back to the PpSlideLayout stored in
        /// slideLayouts for the same kind.
        /// </summary>
        Dictionary<AgendaSlideType, CustomLayout> customLayouts = new Dictionary<AgendaSlideType, CustomLayout>();
        Dictionary<AgendaSlideType, PpSlideLayout> slideLayouts = new Dictionary<AgendaSlideType, PpSlideLayout>();
        /// <summary>
        /// Base formatting element per kind; a null entry means CreateTempSlide leaves the
        /// presentation's shape defaults untouched for that kind.
        /// </summary>
        Dictionary<AgendaSlideType, Element> standards = new Dictionary<AgendaSlideType, Element>();

        public AgendaCreator(Presentation presentation, Agenda agenda, Progress progress)
        {
            ppt = presentation;
            this.agenda = agenda;
            layout = agenda.Layout;
            // A failure reading the page setup is only logged, and the agenda keeps whatever slide
            // size it had, which later feeds the slideWidth and slideHeight expression variables.
            try
            {
                PageSetup ps = ppt.PageSetup;
                agenda.SlideWidth = ps.SlideWidth;
                agenda.SlideHeight = ps.SlideHeight;
                Marshal.ReleaseComObject(ps);
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }

            // Runs before the layout lookups because it may rewrite the customLayoutName and
            // customLayoutIndex attributes that those lookups read through layout.Settings.
            ApplyQuickCustomization();

            CustomLayout customLayout = GetCustomLayout(AgendaSlideType.SeparatingSlide);
            CustomLayout customLayoutBackup = GetCustomLayout(AgendaSlideType.BackupSlide);
            CustomLayout customLayoutSingle = GetCustomLayout(AgendaSlideType.SingleSlide);
            // Backup and single slides inherit the separating slide's custom layout when their own
            // setting resolves to nothing; the separating entry itself can stay null.
            if (customLayoutBackup == null) customLayoutBackup = customLayout;
            if (customLayoutSingle == null) customLayoutSingle = customLayout;

            customLayouts.Add(AgendaSlideType.SeparatingSlide, customLayout);
            customLayouts.Add(AgendaSlideType.BackupSlide, customLayoutBackup);
            customLayouts.Add(AgendaSlideType.SingleSlide, customLayoutSingle);

            // The settings hold plain numbers that are cast to the legacy layout enum; these
            // values are used only when the custom layout for the same kind is null.
            slideLayouts.Add(AgendaSlideType.SeparatingSlide, (PpSlideLayout)layout.Settings.SlideLayout);
            slideLayouts.Add(AgendaSlideType.BackupSlide, (PpSlideLayout)layout.Settings.SlideLayoutBackup);
            slideLayouts.Add(AgendaSlideType.SingleSlide, (PpSlideLayout)layout.Settings.SlideLayoutSingle);

            // Order of insertion is irrelevant; the dictionaries are always read by key.
            standards.Add(AgendaSlideType.SeparatingSlide, layout.Standard);
            standards.Add(AgendaSlideType.BackupSlide, layout.StandardBackup);
            standards.Add(AgendaSlideType.SingleSlide, layout.StandardSingle);

            this.progress = progress;
        }

        /// <summary>
        /// All three progress helpers do nothing when no Progress object was passed, so the creator
        /// also works without any UI.
        /// </summary>
        void UpdateProgressInfo(string info)
        {
            if (progress != null) progress.Info = info;
        }

        void UpdateProgressBar(int increment)
        {
            if (progress != null) progress.Increment(increment);
        }

        void ResetProgressBar()
        {
            if (progress != null) progress.Reset();
        }

        /// <summary>
        /// Resolves a custom layout from the name setting for the given kind, and only if that
        /// fails from the index setting. The name holds candidates split by the first separator;
        /// each candidate is either a bare layout name or a design name and a layout name split by
        /// the second separator. For illustration, with separators ';' and '|', "Title Only;
        /// Corp|Agenda" first looks for "Title Only" on the default master, then for "Agenda" in
        /// design "Corp". The first candidate that matches wins, and the caller owns the returned
        /// object.
        /// </summary>
        CustomLayout GetCustomLayout(AgendaSlideType type)
        {
            string customLayoutName;
            int customLayoutIndex;
            switch (type)
            {
                case AgendaSlideType.SingleSlide:
                    customLayoutName = layout.Settings.CustomLayoutNameSingle;
                    customLayoutIndex = layout.Settings.CustomLayoutIndexSingle;
                    break;
                case AgendaSlideType.BackupSlide:
                    customLayoutName = layout.Settings.CustomLayoutNameBackup;
                    customLayoutIndex = layout.Settings.CustomLayoutIndexBackup;
                    break;
                default:
                    customLayoutName = layout.Settings.CustomLayoutName;
                    customLayoutIndex = layout.Settings.CustomLayoutIndex;
                    break;
            }
            // An empty name skips straight to the index fallback; the name must not be null.
            if (customLayoutName.Length > 0)
            {
                char[] separators = layout.Settings.CustomLayoutSeparators;
                // CustomLayoutSeparators must hold at least two characters: index 0 splits
                // candidates, index 1 splits a design from its layout name.
                foreach (string candidate in customLayoutName.Split(separators[0]))
                {
                    string[] parts = candidate.Trim().Split(separators[1]);
                    Master master = null;
                    string layoutName = "";
                    // A bare name is looked up on the first slide's master when that option is set
                    // and the presentation has slides, otherwise on the presentation's default
                    // master.
                    if (parts.Length == 1)
                    {
                        Slides slides = ppt.Slides;
                        if (slides.Count > 0 && layout.Settings.CustomLayoutBasedOnFirstSlideDesign)
                        {
                            // Slides are 1-based, so index 1 is the first slide.
                            Slide firstSlide = slides[1];
                            Design firstDesign = firstSlide.Design;
                            master = firstDesign.SlideMaster;
                            Marshal.ReleaseComObject(firstDesign);
                            Marshal.ReleaseComObject(firstSlide);
                        }
                        else
                            master = ppt.SlideMaster;
                        Marshal.ReleaseComObject(slides);
                        layoutName = parts[0].Trim();
                    }
                    else
                    {
                        // An unknown design name throws on the Designs lookup; the catch leaves
                        // master null so this candidate is skipped and the next one is tried.
                        try
                        {
                            Designs designs = ppt.Designs;
                            Design design = designs[parts[0]];
                            master = design.SlideMaster;
                            Marshal.ReleaseComObject(design);
                            Marshal.ReleaseComObject(designs);
                            layoutName = parts[1].Trim();
                        }
                        catch { }
                    }
                    if (master != null && layoutName.Length > 0)
                    {
                        CustomLayouts masterLayouts = master.CustomLayouts;
                        // CustomLayouts is 1-based; a layout that cannot be fetched is skipped
                        // rather than ending the search.
                        for (int i = 1; i <= masterLayouts.Count; i++)
                        {
                            CustomLayout cL = null;
                            try { cL = masterLayouts[i]; } catch { }
                            if (cL != null)
                            {
                                // The layout's MatchingName is trimmed and compared exactly and
                                // case-sensitively with the trimmed candidate name.
                                if (cL.MatchingName.Trim().Equals(layoutName))
                                {
                                    Marshal.ReleaseComObject(masterLayouts);
                                    Marshal.ReleaseComObject(master);
                                    return cL;
                                }
                                Marshal.ReleaseComObject(cL);
                            }
                        }
                        Marshal.ReleaseComObject(masterLayouts);
                    }
                    if (master != null) Marshal.ReleaseComObject(master);
                }
            }
            // The index is 1-based and always refers to the presentation's default master, not to
            // a design. For example index 3 on a master with two layouts yields null, and 0 or
            // less yields null as well.
            if (customLayoutIndex > 0)
            {
                Master sM = ppt.SlideMaster;
                CustomLayouts cLs = sM.CustomLayouts;
                CustomLayout indexedLayout = customLayoutIndex <= cLs.Count ? cLs[customLayoutIndex] : null;
                Marshal.ReleaseComObject(cLs);
                Marshal.ReleaseComObject(sM);
                return indexedLayout;
            }
            return null;
        }

        /// <summary>
        /// The order is required. Scratch slides must exist before measuring and before any slide
        /// is built without a custom layout. Time slots and item numbers must be final before their
        /// text is measured. Sizes must be known before shapes are placed.
        /// </summary>
        public void CreateAgenda()
        {
            CreateTempSlides();

            agenda.UpdateTimeSlots();
            agenda.UpdateItemNumbers();

            CalculateAgendaSize();
            CreateAgendaSlides();

            DeleteTempSlides();
        }

        /// <summary>
        /// Builds the empty document skeleton, a rendavo root holding empty contents and layouts
        /// elements, which CreateBlankXmlAgenda expects as its target.
        /// </summary>
        public static SafeXmlDocument CreateNewXml()
        {
            var xDoc = new SafeXmlDocument();
            var xRoot = xDoc.CreateElement("rendavo");
            xDoc.AppendChild(xRoot);
            var xContents = xDoc.CreateElement("contents");
            xRoot.AppendChild(xContents);
            var xLayouts = xDoc.CreateElement("layouts");
            xRoot.AppendChild(xLayouts);
            return xDoc;
        }

        /// <summary>
        /// Copies the first layout of the source document, with its whole subtree, into the
        /// target's layouts. It then adds a childless copy of that layout's agenda element to
        /// contents, linked back through layoutId, and gives it a full copy of the layout's
        /// columns. The source must contain /rendavo/layouts/layout with agenda and columns
        /// children, and the target must have the skeleton from CreateNewXml.
        /// </summary>
        public static XmlElement CreateBlankXmlAgenda(SafeXmlDocument xXml, SafeXmlDocument xPpt)
        {
            XmlElement xStandardLayout = (XmlElement)xXml.SelectSingleNode("/rendavo/layouts/layout");
            xStandardLayout = (XmlElement)xPpt.ImportNode(xStandardLayout, true);
            xPpt.SelectSingleNode("/rendavo/layouts").AppendChild(xStandardLayout);
            XmlElement xAgenda = (XmlElement)xStandardLayout.SelectSingleNode("agenda");
            // Imported without children so only the agenda element's own attributes carry over;
            // the columns are added separately below.
            xAgenda = (XmlElement)xPpt.ImportNode(xAgenda, false);
            xAgenda.SetAttribute("layoutId", xStandardLayout.GetAttribute("id"));
            xPpt.SelectSingleNode("/rendavo/contents").AppendChild(xAgenda);
            XmlElement xColumns = (XmlElement)xStandardLayout.SelectSingleNode("columns");
            xColumns = (XmlElement)xPpt.ImportNode(xColumns, true);
            xAgenda.AppendChild(xColumns);
            return xAgenda;
        }

        /// <summary>
        /// Applies the current style's quick customization, and only when QCW is set. A drawing
        /// area overwrites the agenda's target rectangle, a design and layout name pair or a layout
        /// index replaces the custom layout settings, and a font or color mapping is written into
        /// the layout's element XML. Everything is changed in the layout object itself, so later
        /// steps of this creator see the customized values.
        /// </summary>
        void ApplyQuickCustomization()
        {
            Style style = StyleManager.GetStyle(false);
            if (style?.QCW == true)
            {
                // The agenda-specific drawing area takes precedence over the general one; with
                // neither, the layout position stays as loaded.
                DrawingArea da = style.AgendaDrawingArea ?? style.DrawingArea;
                if (da != null)
                {
                    Position position = layout.Position;
                    position.Left = da.Left;
                    position.Top = da.Top;
                    position.Width = da.Width;
                    position.Height = da.Height;
                }
                // The design and layout names are joined with the second custom layout separator,
                // so a design "Corp" and layout "Agenda" with separator '|' become "Corp|Agenda".
                // The same string is used for all three slide kinds.
                if (!string.IsNullOrWhiteSpace(style.QCWAgendaDesign) && !string.IsNullOrWhiteSpace(style.QCWAgendaLayout))
                {
                    string qcwAgendaLayout = string.Format(
                        "{0}{1}{2}",
                        style.QCWAgendaDesign,
                        layout.Settings.CustomLayoutSeparators[1],
                        style.QCWAgendaLayout);
                    layout.Settings.Xml.SetAttribute("customLayoutName", qcwAgendaLayout);
                    layout.Settings.Xml.SetAttribute("customLayoutNameSingle", qcwAgendaLayout);
                    layout.Settings.Xml.SetAttribute("customLayoutNameBackup", qcwAgendaLayout);
                }
                else
                {
                    // The agenda-specific index wins when positive. For example
                    // QCWAgendaLayoutIndex 0 and QCWLayoutIndex 4 give 4, and if both are 0 the
                    // layout settings stay as they are.
                    int index = style.QCWAgendaLayoutIndex > 0 ? style.QCWAgendaLayoutIndex : style.QCWLayoutIndex;
                    if (index > 0)
                    {
                        // Names are blanked so GetCustomLayout falls through to the index. Each
                        // attribute is changed only if it already exists, so absent settings stay
                        // absent.
                        if (layout.Settings.Xml.HasAttribute("customLayoutName"))
                            layout.Settings.Xml.SetAttribute("customLayoutName", "");
                        if (layout.Settings.Xml.HasAttribute("customLayoutNameSingle"))
                            layout.Settings.Xml.SetAttribute("customLayoutNameSingle", "");
                        if (layout.Settings.Xml.HasAttribute("customLayoutNameBackup"))
                            layout.Settings.Xml.SetAttribute("customLayoutNameBackup", "");
                        if (layout.Settings.Xml.HasAttribute("customLayoutIndex"))
                            layout.Settings.Xml.SetAttribute("customLayoutIndex", index.ToString());
                        if (layout.Settings.Xml.HasAttribute("customLayoutIndexSingle"))
                            layout.Settings.Xml.SetAttribute("customLayoutIndexSingle", index.ToString());
                        if (layout.Settings.Xml.HasAttribute("customLayoutIndexBackup"))
                            layout.Settings.Xml.SetAttribute("customLayoutIndexBackup", index.ToString());
                    }
                }
                string font = style.Font;
                string fontFarEast = style.FontFarEast;
                string fontComplexScript = style.FontComplexScript;
                List<string> search = style.SearchColors;
                List<string> replace = style.ReplaceColors;
                // A replace list holding only "0" entries and an empty font mean there is nothing
                // to customize, so the element walk is skipped.
                if (replace.Any(r => r != "0") || !string.IsNullOrEmpty(font))
                {
                    // Called once before any element is touched, so every element is processed
                    // with the same adjusted search and replace lists.
                    ColorHelpers.SanitizeColorReplacement(search, replace);
                    // Walks the standard element, every case's elements and the layout-level
                    // elements; each is changed in its own XML.
                    ApplyQuickCustomizationToElement(layout.Standard, font, fontFarEast, fontComplexScript, search, replace);
                    foreach (Case c in layout.Cases)
                        foreach (Element e in c.Elements)
                            ApplyQuickCustomizationToElement(e, font, fontFarEast, fontComplexScript, search, replace);
                    foreach (Element e in layout.Elements)
                        ApplyQuickCustomizationToElement(e, font, fontFarEast, fontComplexScript, search, replace);
                }
            }
        }

        /// <summary>
        /// Rewrites one element's font names and color attributes in place, using the values
        /// prepared by ApplyQuickCustomization.
        /// </summary>
        private void ApplyQuickCustomizationToElement(Element element, string font, string fontFarEast, string fontComplexScript, List<string> search, List<string> replace)
        {
            // The font is replaced only where the element already names a font, so elements that
            // inherit their font keep inheriting it. The far-east and complex-script names are
            // overwritten together with it.
            if (element.Font != null && element.Font.HasAttribute("name") && !string.IsNullOrEmpty(font))
            {
                element.Font.SetAttribute("name", font);
                element.Font.SetAttribute("nameFarEast", fontFarEast);
                element.Font.SetAttribute("nameComplexScript", fontComplexScript);
            }
            // Fill fore and back colors, line, shadow, font and bullet colors all pass through the
            // same search and replace mapping.
            if (replace.Any(r => r != "0"))
            {
                if (element.Fill != null)
                {
                    ReplaceQuickCustomizationColor(element.Fill.Attributes["foreColor"], search, replace);
                    ReplaceQuickCustomizationColor(element.Fill.Attributes["backColor"], search, replace);
                }
                if (element.Line != null)
                    ReplaceQuickCustomizationColor(element.Line.Attributes["foreColor"], search, replace);
                if (element.Shadow != null)
                    ReplaceQuickCustomizationColor(element.Shadow.Attributes["foreColor"], search, replace);
                if (element.Font != null)
                    ReplaceQuickCustomizationColor(element.Font.Attributes["color"], search, replace);
                if (element.BulletFormat != null)
                    ReplaceQuickCustomizationColor(element.BulletFormat.Attributes["color"], search, replace);
            }
        }

        /// <summary>
        /// Replaces a color value found in the search list with the replace entry at the same
        /// index. A value is either a bare color or a color and a suffix joined by one colon; only
        /// the part before the colon is compared, and the suffix is kept. For example search
        /// ["1","2"] and replace ["5","6"] turn "2:50" into "6:50" and "1" into "5". Values with
        /// two or more colons never match.
        /// </summary>
        private void ReplaceQuickCustomizationColor(XmlAttribute xAttr, List<string> search, List<string> replace)
        {
            if (xAttr == null) return;
            string color = xAttr.Value;
            string[] colorSplit = color.Split(':');
            // Every pair is compared against the original value rather than the rewritten one, so
            // if several search entries match, the last matching pair decides. Pairs beyond the
            // shorter list are ignored.
            for (int i = 0; i < search.Count && i < replace.Count; i++)
            {
                if (colorSplit.Length == 1 && color == search[i])
                    xAttr.Value = replace[i].ToString();
                else if (colorSplit.Length == 2 && colorSplit[0] == search[i])
                    xAttr.Value = replace[i] + ":" + colorSplit[1];
            }
        }

        #region Agenda Slides

        /// <summary>
        /// Works in two passes. First all single and separating slides are created or reused, so
        /// that every native SlideID and tag ID exists. Only then are the slides filled, because
        /// item cells link to their separating slides and the page-number cells refer to them. The
        /// backup slide is created and filled at the end.
        /// </summary>
        void CreateAgendaSlides()
        {
            ResetProgressBar();
            Slide lastAgendaSlide = null;
            // The single slide is kept open in lastAgendaSlide until the filling pass below.
            if (agenda.CreateSingleAgendaSlide)
            {
                UpdateProgressInfo(resources.GetString("ProgressInfo_CreatingSingleAgendaSlide"));
                lastAgendaSlide = CreateAgendaSlide(agenda.SingleSlideId, AgendaSlideType.SingleSlide);
                Tags grTags = lastAgendaSlide.Tags;
                // The tag ID lets the next run find and reuse this slide; the native ID is what
                // hyperlinks to the single slide point at.
                agenda.SingleSlideId = grTags["rendavo_slideID"];
                agenda.SingleSlideIdNative = lastAgendaSlide.SlideID;
                Marshal.ReleaseComObject(grTags);
            }
            if (agenda.CreateSeparatingSlides)
            {
                UpdateProgressInfo(resources.GetString("ProgressInfo_CreatingSeparatingSlides"));
                foreach (AgendaItem ai in agenda.AgendaItems)
                {
                    // Only items flagged GenerateAgendaSlide get a separating slide; the others
                    // are linked through a descendant's slide in CreateAgendaItems.
                    if (ai.GenerateAgendaSlide)
                    {
                        Slide aiSlide = CreateAgendaSlide(ai.AgendaSlideId, AgendaSlideType.SeparatingSlide);
                        ai.SlideId = aiSlide.SlideID;
                        Tags tgAi = aiSlide.Tags;
                        ai.AgendaSlideId = tgAi["rendavo_slideID"];
                        Marshal.ReleaseComObject(tgAi);
                        SlideShowTransition sst = aiSlide.SlideShowTransition;
                        // The hidden state is rewritten on every run, so reused slides follow the
                        // current setting.
                        sst.Hidden = agenda.HideSeparatingSlides ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                        Marshal.ReleaseComObject(sst);
                        Marshal.ReleaseComObject(aiSlide);
                    }
                }
            }
            // The single slide is filled only after every separating slide exists, so its item
            // links can reach them.
            if (lastAgendaSlide != null)
            {
                CreateAgendaTitle(lastAgendaSlide, agenda.Title, agenda.Subtitle, layout.Settings.DeleteTitleSingle, SlideType.Single);
                CreateAgendaItems(lastAgendaSlide, SlideType.Single);
                ZOrder(lastAgendaSlide, SlideType.Single);
                Marshal.ReleaseComObject(lastAgendaSlide);
            }
            if (agenda.CreateSeparatingSlides)
            {
                UpdateProgressInfo(resources.GetString("ProgressInfo_CreatingSeparatingSlides"));
                int aiNo = 0;
                foreach (AgendaItem ai in agenda.AgendaItems)
                {
                    aiNo++;
                    if (ai.GenerateAgendaSlide)
                    {
                        UpdateProgressInfo(string.Format(resources.GetString("ProgressInfo_CreatingAgendaItems"), aiNo, agenda.AgendaItems.Count));
                        // Found again by the tag written in the first pass; each slide object from
                        // that pass was already released.
                        Slide agendaSlide = AgendaWizardHelpers.FindSlideById(ppt, ai.AgendaSlideId);
                        CreateAgendaTitle(agendaSlide, agenda.Title, agenda.Subtitle, layout.Settings.DeleteTitle, SlideType.Separating);
                        CreateAgendaItems(agendaSlide, SlideType.Separating, ai);
                        ZOrder(agendaSlide, SlideType.Separating);
                        Marshal.ReleaseComObject(agendaSlide);
                        // The increment uses integer division, so with 7 items each step adds 14
                        // and the bar ends at 98; with more than 100 items each step adds 0.
                        UpdateProgressBar(100 / agenda.AgendaItems.Count);
                    }
                }
            }
            // The backup slide gets only its title and the layout-level elements, with no item
            // rows, and its IDs are stored for reuse and for backup links.
            if (agenda.CreateBackupSlide)
            {
                UpdateProgressInfo(resources.GetString("ProgressInfo_CreatingBackupSlide"));
                Slide lastBackupSlide = CreateAgendaSlide(agenda.BackupSlideId, AgendaSlideType.BackupSlide);
                Tags grBackupTags = lastBackupSlide.Tags;
                Shapes backupShapes = lastBackupSlide.Shapes;
                CreateAgendaTitle(lastBackupSlide, agenda.BackupSlideTitle, agenda.BackupSlideSubtitle, layout.Settings.DeleteTitleBackup, SlideType.Backup);
                agenda.BackupSlideId = grBackupTags["rendavo_slideID"];
                agenda.BackupSlideIdNative = lastBackupSlide.SlideID;
                CreateSlideElements(lastBackupSlide, backupShapes, SlideType.Backup);
                ZOrder(lastBackupSlide, SlideType.Backup);
                Marshal.ReleaseComObject(backupShapes);
                Marshal.ReleaseComObject(grBackupTags);
                Marshal.ReleaseComObject(lastBackupSlide);
            }
        }

        /// <summary>
        /// Reuses the slide carrying the stored rendavo_slideID tag when one is found. It re-applies
        /// the layout and removes earlier wizard shapes, so user content on that slide survives.
        /// Otherwise it appends a new slide and tags it.
        /// </summary>
        Slide CreateAgendaSlide(string slideId, AgendaSlideType type)
        {
            Slide slide = null;
            // Without a stored ID a new slide is always appended.
            if (!string.IsNullOrEmpty(slideId))
                slide = AgendaWizardHelpers.FindSlideById(ppt, slideId);
            if (slide == null)
            {
                Slides slides = ppt.Slides;
                // New slides go to the end of the presentation, after the scratch slides that
                // already exist at that point.
                slide = CreateSlide(slides.Count + 1, type);
                // A stored ID shorter than 36 characters, the length of a standard GUID string, is
                // replaced by a fresh GUID; a full-length ID that was not found is reused as the
                // new slide's tag.
                if (string.IsNullOrEmpty(slideId) || slideId.Length < 36) slideId = Guid.NewGuid().ToString();
                Tags grTags = slide.Tags;
                grTags.Add("rendavo_slideID", slideId);
                Marshal.ReleaseComObject(grTags);
                Marshal.ReleaseComObject(slides);
            }
            else
            {
                // Reuse path: the layout is applied again, wizard shapes are removed, and shapes
                // the user added stay, all bracketed by the cropping backup and restore helpers.
                CustomLayout customLayout = customLayouts[type];
                PowerPointHelpers.BackupPlaceholderCropping(slide);
                if (customLayout != null)
                    slide.CustomLayout = customLayout;
                else
                {
                    PpSlideLayout sltLayout = slideLayouts[type];
                    // Without a custom layout the design is copied from the scratch slide of the
                    // same kind, so CreateTempSlides must have run first.
                    slide.Design = tempSlides[type].Design;
                    slide.Layout = sltLayout;
                }
                CleanAgendaSlide(slide);
                PowerPointHelpers.RestorePlaceholderCropping(slide);
            }
            // Each kind has its own list of placeholder types that are kept; all other placeholder
            // types are deleted below.
            List<PpPlaceholderType> placeholders;
            if (type == AgendaSlideType.SingleSlide) placeholders = layout.Settings.KeepPlaceholdersSingle;
            else if (type == AgendaSlideType.BackupSlide) placeholders = layout.Settings.KeepPlaceholdersBackup;
            else placeholders = layout.Settings.KeepPlaceholders;
            Shapes shapes = slide.Shapes;
            // Runs from the last shape down to the first because deleting shape i shifts later
            // indexes; a forward loop would skip the shape after each deletion.
            for (int i = shapes.Count; i >= 1; i--)
            {
                Shape shape = shapes[i];
                if (shape.Type == MsoShapeType.msoPlaceholder)
                {
                    PlaceholderFormat pf = shape.PlaceholderFormat;
                    switch (pf.Type)
                    {
                        // Title, footer, date and slide-number placeholders are governed by the
                        // per-kind delete flags instead of the keep list, and are kept unless
                        // their flag is set.
                        case PpPlaceholderType.ppPlaceholderTitle:
                            if ((type == AgendaSlideType.SeparatingSlide && layout.Settings.DeleteTitle) || (type == AgendaSlideType.SingleSlide && layout.Settings.DeleteTitleSingle) || (type == AgendaSlideType.BackupSlide && layout.Settings.DeleteTitleBackup))
                                shape.Delete();
                            break;
                        case PpPlaceholderType.ppPlaceholderFooter:
                            if ((type == AgendaSlideType.SeparatingSlide && layout.Settings.DeleteFooter) || (type == AgendaSlideType.SingleSlide && layout.Settings.DeleteFooterSingle) || (type == AgendaSlideType.BackupSlide && layout.Settings.DeleteFooterBackup))
                                shape.Delete();
                            break;
                        case PpPlaceholderType.ppPlaceholderDate:
                            if ((type == AgendaSlideType.SeparatingSlide && layout.Settings.DeleteDateAndTime) || (type == AgendaSlideType.SingleSlide && layout.Settings.DeleteDateAndTimeSingle) || (type == AgendaSlideType.BackupSlide && layout.Settings.DeleteDateAndTimeBackup))
                                shape.Delete();
                            break;
                        case PpPlaceholderType.ppPlaceholderSlideNumber:
                            if ((type == AgendaSlideType.SeparatingSlide && layout.Settings.DeleteSlideNumber) || (type == AgendaSlideType.SingleSlide && layout.Settings.DeleteSlideNumberSingle) || (type == AgendaSlideType.BackupSlide && layout.Settings.DeleteSlideNumberBackup))
                                shape.Delete();
                            break;
                        // Any other placeholder is deleted unless its type is in the keep list;
                        // for example a body placeholder on a separating slide survives only if
                        // KeepPlaceholders contains the body type.
                        default:
                            if (!placeholders.Contains(pf.Type))
                                shape.Delete();
                            break;
                    }
                    Marshal.ReleaseComObject(pf);
                }
                Marshal.ReleaseComObject(shape);
            }
            Marshal.ReleaseComObject(shapes);
            return slide;
        }

        /// <summary>
        /// Deletes only shapes carrying the rendavo_agendaWizard tag, then resets headers and footers.
        /// Shapes that the user added by hand stay.
        /// </summary>
        void CleanAgendaSlide(Slide sld)
        {
            Shapes shps = null;
            try
            {
                shps = sld.Shapes;
                // Counts down because deleting shape i shifts every later index by one.
                for (int i = shps.Count; i > 0; i--)
                {
                    Shape shp = null; Tags tgs = null;
                    try
                    {
                        shp = shps[i];
                        tgs = shp.Tags;
                        // A shape without the tag returns an empty string, so only shapes this
                        // class tagged, with any value, are deleted.
                        if (tgs["rendavo_agendaWizard"].Length > 0)
                            shp.Delete();
                    }
                    finally
                    {
                        if (tgs != null) Marshal.ReleaseComObject(tgs);
                        if (shp != null) Marshal.ReleaseComObject(shp);
                    }
                }
            }
            finally
            {
                if (shps != null) Marshal.ReleaseComObject(shps);
            }
            // Headers and footers are reset after cleanup, on the slide that now carries its
            // re-applied layout.
            PowerPointHelpers.ResetHeadersFooters(sld);
        }

        /// <summary>
        /// Handles the slide's title and subtitle. With deleteTitle set the title is removed and
        /// nothing is added. With an empty title the existing title is left as it is. Otherwise
        /// either a rectangle at the layout's title position or the slide's title placeholder
        /// receives the text. The new shape is tagged "title", so the next CleanAgendaSlide removes
        /// it. The subtitle is handled separately and does not depend on deleteTitle.
        /// </summary>
        void CreateAgendaTitle(Slide sld, string title, string subtitle, bool deleteTitle, SlideType slideType)
        {
            Shapes shapes = sld.Shapes;
            if (deleteTitle) PowerPointHelpers.DeleteTitle(shapes);
            else if (title.Length > 0)
            {
                Shape newTitle = null;
                // A layout-defined title replaces the placeholder with a free rectangle positioned
                // and formatted from layout.Title.
                if (layout.Title != null)
                {
                    PowerPointHelpers.DeleteTitle(shapes);
                    newTitle = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, layout.Title.Position.Left, layout.Title.Position.Top, layout.Title.Position.Width, layout.Title.Position.Height);
                }
                else
                {
                    // AddPlaceholder throws when the slide already has a title or its layout has
                    // none; ignoring that still lets shapes.Title return an existing title, and if
                    // that also fails, no title is written.
                    try { shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle); } catch { }
                    try { newTitle = shapes.Title; } catch { }
                }
                if (newTitle != null)
                {
                    Tags grTags = newTitle.Tags;
                    TextFrame grTextFrame = newTitle.TextFrame;
                    TextRange grTextRange = grTextFrame.TextRange;
                    grTags.Add("rendavo_agendaWizard", "title");
                    grTextRange.Text = title;
                    // A placeholder title gets no explicit formatting and keeps the look given by
                    // its layout.
                    if (layout.Title != null) FormatElement(newTitle, layout.Title);
                    Marshal.ReleaseComObject(grTextRange);
                    Marshal.ReleaseComObject(grTextFrame);
                    Marshal.ReleaseComObject(grTags);
                    Marshal.ReleaseComObject(newTitle);
                }
            }
            // The subtitle is drawn only when there is text and the layout defines a subtitle
            // whose slide types include the current kind, with SingleAndSeparating passed as the
            // default.
            if (subtitle.Length > 0 && layout.Subtitle != null && layout.Subtitle.GetSlideType(SlideType.SingleAndSeparating).HasFlag(slideType))
            {
                Shape grSubtitle = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, layout.Subtitle.Position.Left, layout.Subtitle.Position.Top, layout.Subtitle.Position.Width, layout.Subtitle.Position.Height);
                Tags grTags = grSubtitle.Tags;
                TextFrame grTextFrame = grSubtitle.TextFrame;
                TextRange grTextRange = grTextFrame.TextRange;
                grTags.Add("rendavo_agendaWizard", "subtitle");
                grTextRange.Text = subtitle;
                FormatElement(grSubtitle, layout.Subtitle);
                Marshal.ReleaseComObject(grTextRange);
                Marshal.ReleaseComObject(grTextFrame);
                Marshal.ReleaseComObject(grTags);
                Marshal.ReleaseComObject(grSubtitle);
            }
            Marshal.ReleaseComObject(shapes);
        }

        /// <summary>
        /// Lays out the agenda rows on one slide. A null selectedItem means the single slide;
        /// otherwise it is the separating slide for that item. Columns are placed by two cursors,
        /// leftSpacing moving right for columns docked with 1 and rightSpacing moving left for all
        /// others. Rows are stacked downward in itemTop. Column Left values, item Collapsed flags
        /// and TotalHeight are written back onto the model, because the expression variables read
        /// them while the shapes are formatted.
        /// </summary>
        void CreateAgendaItems(Slide sld, SlideType type, AgendaItem selectedItem = null)
        {
            // TotalHeight depends on which item is selected, so it is recomputed for every slide
            // before any expression can read itemTotalHeight.
            CalculateTotalItemHeight(selectedItem);
            Shapes shapes = sld.Shapes;
            // Placeholder types that can hold a picture; only the kept ones among them are
            // candidates for temporary removal when a picture element is drawn.
            List<PpPlaceholderType> pictureTypes = (new PpPlaceholderType[]
            {
                PpPlaceholderType.ppPlaceholderPicture,
                PpPlaceholderType.ppPlaceholderBitmap,
                PpPlaceholderType.ppPlaceholderObject,
                PpPlaceholderType.ppPlaceholderVerticalObject
            }).ToList();
            List<PpPlaceholderType> keepPlaceholders;
            switch(type)
            {
                case SlideType.Single: keepPlaceholders = layout.Settings.KeepPlaceholdersSingle; break;
                case SlideType.Separating: keepPlaceholders = layout.Settings.KeepPlaceholders; break;
                case SlideType.Backup: keepPlaceholders = layout.Settings.KeepPlaceholdersBackup; break;
                default: keepPlaceholders = layout.Settings.KeepPlaceholders; break;
            }
            // A fresh list, so clearing it in RemovePicturePlaceholders never touches the layout
            // settings.
            List<PpPlaceholderType> keepPicturePlaceholders = keepPlaceholders.Intersect(pictureTypes).ToList();
            List<PpPlaceholderType> restorePicturePlaceholders = new List<PpPlaceholderType>();
            // The block height comes from CalculateAgendaHeight: per item for separating slides,
            // and the single-slide variant otherwise.
            float itemsHeight = selectedItem != null ? selectedItem.SeparatingAgendaHeight : agenda.SingleAgendaHeight;
            // Leftover vertical space is shared according to TopMargin. For example an area height
            // of 400, a block of 300, scale 1 and TopMargin 0.5 move the top down by 50; a block
            // taller than the area starts at the area top.
            agenda.Top = layout.Position.Top;
            if (layout.Position.Height > itemsHeight * agenda.Scale)
                agenda.Top += (layout.Position.Height - itemsHeight * agenda.Scale) * layout.Settings.TopMargin;
            float itemTop = agenda.Top;
            // Same rule horizontally with LeftMargin. For example an area width of 600, an agenda
            // width of 500, scale 1 and LeftMargin 0 leave the agenda flush with the area's left
            // edge.
            agenda.Left = layout.Position.Left;
            if (layout.Position.Width > agenda.Width * agenda.Scale)
                agenda.Left += (layout.Position.Width - agenda.Width * agenda.Scale) * layout.Settings.LeftMargin;
            // A headings row exists only when CalculateAgendaSize measured a heading height above
            // zero.
            if (agenda.HeadingHeight > 0)
            {
                // Both cursors start inside the outer column spacing: leftSpacing at the agenda's
                // left edge plus that spacing, rightSpacing at the right edge minus it.
                float leftSpacing = agenda.Left + agenda.Columns.LeftSpacing * agenda.Scale;
                float rightSpacing = agenda.Left + agenda.Width * agenda.Scale - agenda.Columns.RightSpacing * agenda.Scale;
                foreach (Column layoutColumn in layout.Columns.Values)
                {
                    Column agendaColumn = agenda.Columns[layoutColumn.Field];
                    if (agendaColumn.Checked)
                    {
                        // A column's reserved indent is added to its width before scaling.
                        float agendaColumnWidth = (agendaColumn.Width + agendaColumn.Indent) * agenda.Scale;
                        // Right-docked example: with rightSpacing at 490, a column of width 50
                        // with right spacing 5 moves the cursor to 435, its heading is placed at
                        // 435, and the cursor then drops by the column's left spacing.
                        switch (layoutColumn.Dock)
                        {
                            case 1: leftSpacing += agendaColumn.LeftSpacing * agenda.Scale; break;
                            default: rightSpacing -= agendaColumn.RightSpacing * agenda.Scale + agendaColumnWidth; break;
                        }
                        // A column without a heading element, or whose heading is not meant for
                        // this slide kind, still consumes its horizontal space.
                        Element heading = layout.Headings.Find(el => el.Field == layoutColumn.Field);
                        if (heading != null && heading.GetSlideType(SlideType.SingleAndSeparating).HasFlag(type))
                        {
                            Shape newHeading = CreateElement(shapes, heading, layoutColumn.Dock == 1 ? leftSpacing : rightSpacing, itemTop, agendaColumnWidth, agenda.HeadingHeight * agenda.Scale, agenda);
                            Tags grHeadingTags = newHeading.Tags;
                            TextFrame2 grHeadingTextFrame = newHeading.TextFrame2;
                            Microsoft.Office.Core.TextRange2 grHeadingTextRange = grHeadingTextFrame.TextRange;
                            grHeadingTags.Add("rendavo_agendaWizard", string.Format("heading_{0}", layoutColumn.Field));
                            // Free-column headings show the agenda's own label; all other headings
                            // show the layout column's label, both in the agenda culture.
                            if (layoutColumn.Field == Field.FreeColumn)
                                grHeadingTextRange.Text = agendaColumn.GetLabelInCulture(agenda.Culture);
                            else
                                grHeadingTextRange.Text = layoutColumn.GetLabelInCulture(agenda.Culture);
                            // Tagged after the text is set, because the current text is passed to
                            // the helper.
                            AgendaWizardHelpers.TagElement(newHeading, grHeadingTags, grHeadingTextRange.Text);
                            FormatElement(newHeading, heading, agenda.FontSize, agenda.Scale);
                            Marshal.ReleaseComObject(grHeadingTextRange);
                            Marshal.ReleaseComObject(grHeadingTextFrame);
                            Marshal.ReleaseComObject(grHeadingTags);
                            Marshal.ReleaseComObject(newHeading);
                        }
                        if (layoutColumn.Dock == 1)
                            leftSpacing += agendaColumn.RightSpacing * agenda.Scale + agendaColumnWidth;
                        else
                            rightSpacing -= agendaColumn.LeftSpacing * agenda.Scale;
                    }
                }
                // The rows start below the headings plus the heading bottom spacing, which
                // CalculateAgendaSize may have widened.
                itemTop += (agenda.HeadingHeight + agenda.HeadingBottomSpacing) * agenda.Scale;
            }
            // Which items appear depends on the selected item, so this list is built separately
            // for every slide.
            List<AgendaItem> items = agenda.VisibleAgendaItems.Where((AgendaItem i) => i.IsVisible(selectedItem)).ToList();
            for (int j = 0; j < items.Count; j++)
            {
                AgendaItem item = items[j];
                // Stored on the item because the link fallback below and the decoration logic
                // depend on it for the current slide.
                item.Collapsed = item.IsCollapsed(selectedItem);
                bool selected = item.IsSelected(selectedItem);
                Case layoutCase = null;
                // Case selection takes the last matching case in list order, so later cases
                // override earlier ones, and a case's level acts as a lower bound. For example
                // with cases for levels 1 and 2, a level 3 item gets the level 2 case only if that
                // case is listed after the level 1 case. The single slide prefers cases flagged
                // Single and otherwise uses cases whose Selected equals the
                // SingleAgendaSlideSelected setting. Separating slides need a non-Single case
                // whose Selected equals whether this item is selected.
                if (selectedItem == null)
                {
                    layoutCase = layout.Cases.LastOrDefault(c => c.Level <= item.Level && c.IsBreak == item.IsBreak && c.Single);
                    if (layoutCase == null) layoutCase = layout.Cases.LastOrDefault(c => c.Level <= item.Level && c.IsBreak == item.IsBreak && c.Selected == layout.Settings.SingleAgendaSlideSelected);
                }
                else
                    layoutCase = layout.Cases.LastOrDefault(c => c.Level <= item.Level && c.IsBreak == item.IsBreak && c.Selected == selected && c.Single == false);
                // An item without a matching case produces no shapes and takes no vertical space.
                if (layoutCase != null)
                {
                    // Both cursors restart for each row, so per-item indents and fitted widths
                    // never carry over to the next row.
                    float leftSpacing = agenda.Left + agenda.Columns.LeftSpacing * agenda.Scale;
                    float rightSpacing = agenda.Left + agenda.Width * agenda.Scale - agenda.Columns.RightSpacing * agenda.Scale;
                    float itemHeight = (selected ? item.HeightSelected : item.Height) * agenda.Scale;
                    // The first row sits directly at itemTop; top spacing only separates a row
                    // from the previous one.
                    if (j > 0) itemTop += (selected ? item.TopSpacingSelected : item.TopSpacing) * agenda.Scale;
                    // Keeps the row's top edge; decorations are placed relative to it and
                    // FormatElement receives it as itemTop.
                    float itemRight = itemTop;
                    foreach (Column layoutColumn in layout.Columns.Values)
                    {
                        Column agendaColumn = agenda.Columns[layoutColumn.Field];
                        if (agendaColumn.Checked)
                        {
                            // FitToSize columns use this item's own measured width; other columns
                            // use the common width, the maximum over all items.
                            float agendaColumnWidth = layoutColumn.FitToSize ? (selected ? item.Columns[layoutColumn.Field].WidthSelected : item.Columns[layoutColumn.Field].Width) : agendaColumn.Width;
                            agendaColumnWidth += agendaColumn.Indent;
                            agendaColumnWidth *= agenda.Scale;
                            switch (layoutColumn.Dock)
                            {
                                // Left is stored relative to agenda.Left and is overwritten for
                                // every row, so column and xLeft expressions see the position of
                                // the row being drawn.
                                case 1: leftSpacing += agendaColumn.LeftSpacing * agenda.Scale; agendaColumn.Left = leftSpacing - agenda.Left; break;
                                default: rightSpacing -= agendaColumn.RightSpacing * agenda.Scale + agendaColumnWidth; agendaColumn.Left = rightSpacing - agenda.Left; break;
                            }
                            // A column without an element in this case still advances the cursors,
                            // leaving a gap.
                            Element element = layoutCase.Elements.Find(el => el.Field == layoutColumn.Field);
                            float relativeIndent = 0;
                            float relativeIndentOverlap = 0;
                            if (element != null)
                            {
                                // The indent expression shifts the cell along the cursor. Extend
                                // indents shrink the cell by the indent itself; other indents
                                // shrink it by the column's reserved indent, so the cell overlaps
                                // that reserve.
                                relativeIndent = EvaluateAndScale(element.Indent, item, selected, agendaColumn);
                                if (relativeIndent != 0)
                                {
                                    if (layoutColumn.Dock == 1) leftSpacing += relativeIndent; else rightSpacing += relativeIndent;
                                    if (element.IndentType == IndentType.Extend)
                                        agendaColumnWidth -= relativeIndent;
                                    else
                                    {
                                        relativeIndentOverlap = agendaColumn.Indent * agenda.Scale;
                                        agendaColumnWidth -= relativeIndentOverlap;
                                    }
                                }
                                // By default the cell links to the item's own separating slide and
                                // tags with its own agenda ID.
                                int tempSlideId = item.SlideId;
                                string tempAgendaSlideId = item.AgendaSlideId;
                                // A collapsed item without its own slide borrows the slide of its
                                // first descendant that has one; only the page-number cell also
                                // borrows that descendant's agenda ID in its tag.
                                if (!item.GenerateAgendaSlide && item.Collapsed)
                                {
                                    AgendaItem firstVisibleChild = agenda.VisibleAgendaItems.FirstOrDefault(c => c.GenerateAgendaSlide && c.IsDescendantOf(item));
                                    if (firstVisibleChild != null)
                                    {
                                        tempSlideId = firstVisibleChild.SlideId;
                                        if (layoutColumn.Field == Field.PageNo)
                                            tempAgendaSlideId = firstVisibleChild.AgendaSlideId;
                                    }
                                }
                                Shape newElement = CreateElement(shapes, element, layoutColumn.Dock == 1 ? leftSpacing : rightSpacing, itemTop, agendaColumnWidth, itemHeight, agenda);
                                // A zero native ID means no target slide exists, so the cell gets
                                // no link.
                                if (tempSlideId != 0) AddLink(newElement, tempSlideId);
                                Tags grElementTags = newElement.Tags;
                                TextFrame2 grElementTextFrame = newElement.TextFrame2;
                                Microsoft.Office.Core.TextRange2 grElementTextRange = grElementTextFrame.TextRange;
                                // The tag marks the cell for CleanAgendaSlide, which removes any
                                // tagged shape, and records the agenda ID and field.
                                grElementTags.Add("rendavo_agendaWizard", string.Format("item_{0}_{1}", tempAgendaSlideId, layoutColumn.Field));
                                string text = item.Columns[layoutColumn.Field].Value;
                                // Windows line breaks become vertical tabs, PowerPoint's line
                                // break within a paragraph, so a multi-line value stays one
                                // paragraph.
                                text = text.Replace("\r\n", "\v");
                                // A format is applied only to non-blank text, and the element's
                                // format wins over the column's. For example the text "3" with
                                // format "{0}." becomes "3."; a format that refers to any index
                                // other than 0 makes string.Format throw.
                                if (!string.IsNullOrWhiteSpace(text))
                                {
                                    if (!string.IsNullOrWhiteSpace(element.Format))
                                        text = string.Format(CultureInfo.InvariantCulture, element.Format, text);
                                    else if (!string.IsNullOrWhiteSpace(layoutColumn.Format))
                                        text = string.Format(CultureInfo.InvariantCulture, layoutColumn.Format, text);
                                }
                                grElementTextRange.Text = text;
                                // The page-number format is stored on the shape itself, next to
                                // the text written above.
                                if (layoutColumn.Field == Field.PageNo)
                                    grElementTags.Add("rendavo_agendaWizard_pageNoFormat", layout.Settings.PageNoFormat);
                                AgendaWizardHelpers.TagElement(newElement, grElementTags, grElementTextRange.Text);
                                // itemRight is passed as the row top, so element positions with a
                                // top attribute are offset from this row.
                                FormatElement(newElement, element, agenda.FontSize, agenda.Scale, item, selected, itemRight);
                                Marshal.ReleaseComObject(grElementTextRange);
                                Marshal.ReleaseComObject(grElementTextFrame);
                                Marshal.ReleaseComObject(grElementTags);
                                Marshal.ReleaseComObject(newElement);
                            }
                            // For a left-docked column the cursor is restored so that the next
                            // column starts as if no indent had been applied. For example a cursor
                            // at 100, an indent of 10, a reserved indent of 10 and a cell width of
                            // 70: the cell starts at 110 and is 60 wide, and the cursor ends at
                            // 110 - 10 + 10 + 60 = 170 plus the right spacing.
                            if (layoutColumn.Dock == 1)
                            {
                                leftSpacing -= relativeIndent;
                                leftSpacing += relativeIndentOverlap;
                                leftSpacing += agendaColumn.RightSpacing * agenda.Scale + agendaColumnWidth;
                            }
                            else
                            {
                                rightSpacing -= relativeIndent;
                                rightSpacing -= agendaColumn.LeftSpacing * agenda.Scale;
                            }
                        }
                    }
                    // The next row starts below this row's height plus its bottom spacing, using
                    // the selected values when the item is selected.
                    itemTop += itemHeight;
                    itemTop += (selected ? item.BottomSpacingSelected : item.BottomSpacing) * agenda.Scale;
                    // Elements without a field are per-row decorations. The Filter flags restrict
                    // them to the first row, the last row, or all rows except one of those; for
                    // example an element flagged First is skipped for every row with j above 0. An
                    // element tied to an unchecked column through FieldRef is skipped as well.
                    foreach (Element element in layoutCase.Elements.FindAll(el => el.Field == Field.Unknown))
                    {
                        if (element.Position != null && (element.FieldRef == Field.Unknown || agenda.Columns[element.FieldRef].Checked) && ((element.Filter & Filter.First) != Filter.First || j == 0) && ((element.Filter & Filter.Last) != Filter.Last || j == items.Count - 1) && ((element.Filter & Filter.NotFirst) != Filter.NotFirst || j != 0) && ((element.Filter & Filter.NotLast) != Filter.NotLast || j != items.Count - 1))
                        {
                            Column agendaColumn = null;
                            if (element.FieldRef != Field.Unknown) agendaColumn = agenda.Columns[element.FieldRef];
                            // Decorations are positioned relative to agenda.Left horizontally and
                            // the row's top edge vertically, with expressions evaluated for this
                            // row.
                            float elementLeft = agenda.Left + EvaluateAndScale(element.Position.XmlElement.GetAttribute("left"), item, selected, agendaColumn);
                            float elementTop = itemRight + EvaluateAndScale(element.Position.XmlElement.GetAttribute("top"), item, selected, agendaColumn);
                            float elementWidth = EvaluateAndScale(element.Position.XmlElement.GetAttribute("width"), item, selected, agendaColumn);
                            float elementHeight = EvaluateAndScale(element.Position.XmlElement.GetAttribute("height"), item, selected, agendaColumn);
                            // Empty picture placeholders are removed before the first picture
                            // decoration; the keep list is cleared afterwards, so this happens at
                            // most once per slide.
                            if (element.Type == ElementType.Picture)
                                RemovePicturePlaceholders(shapes, keepPicturePlaceholders, restorePicturePlaceholders);
                            Shape newElement = CreateElement(shapes, element, elementLeft, elementTop, elementWidth, elementHeight, agenda);
                            if (newElement != null)
                            {
                                Tags grElementTags = newElement.Tags;
                                grElementTags.Add("rendavo_agendaWizard", string.Format("item_{0}_{1}", item.AgendaSlideId, "Element"));
                                // Text is written only into autoshapes or untyped elements that
                                // define a value; pictures, lines and text boxes get formatting
                                // only.
                                if (element.Type == ElementType.AutoShape || element.Type == 0)
                                {
                                    if (!string.IsNullOrEmpty(element.Value))
                                    {
                                        TextFrame2 grElementTextFrame = newElement.TextFrame2;
                                        Microsoft.Office.Core.TextRange2 grElementTextRange = grElementTextFrame.TextRange;
                                        grElementTextRange.Text = Evaluate(element, item);
                                        AgendaWizardHelpers.TagElement(newElement, grElementTags, grElementTextRange.Text);
                                        Marshal.ReleaseComObject(grElementTextRange);
                                        Marshal.ReleaseComObject(grElementTextFrame);
                                    }
                                }
                                FormatElement(newElement, element, agenda.FontSize, agenda.Scale, item, selected, itemRight);
                                Marshal.ReleaseComObject(grElementTags);
                                Marshal.ReleaseComObject(newElement);
                            }
                        }
                    }
                }
            }
            // Layout-level elements come last, sharing the same picture placeholder lists, and
            // only then are the removed placeholders added back.
            CreateSlideElements(sld, shapes, type, selectedItem, keepPlaceholders, restorePicturePlaceholders);
            RestorePicturePlaceholders(shapes, restorePicturePlaceholders);
            Marshal.ReleaseComObject(shapes);
        }

        /// <summary>
        /// Applies an element's link setting to a shape. Single and backup links point to those
        /// slides' native IDs. When the target slide is not generated, ForceDisplay deletes the
        /// shape and every other mode only removes its click action. Previous, Next, First and Last
        /// map to the negative codes -3 to -6 understood by the ActionSettings overload; any other
        /// link value leaves the shape unchanged.
        /// </summary>
        public static void AddLink(Shape shp, Element element, Agenda agenda)
        {
            switch (element.Link)
            {
                case Link.Single:
                    if (agenda.CreateSingleAgendaSlide && agenda.SingleSlideIdNative > 0)
                        AddLink(shp, agenda.SingleSlideIdNative);
                    else
                    {
                        // After ForceDisplay the shape is deleted, so callers must not use it for
                        // anything except releasing it.
                        if (element.LinkMode == LinkMode.ForceDisplay)
                            shp.Delete();
                        else
                            RemoveLink(shp);
                    }
                    break;
                case Link.Backup:
                    if (agenda.CreateBackupSlide && agenda.BackupSlideIdNative > 0)
                        AddLink(shp, agenda.BackupSlideIdNative);
                    else
                    {
                        if (element.LinkMode == LinkMode.ForceDisplay)
                            shp.Delete();
                        else
                            RemoveLink(shp);
                    }
                    break;
                case Link.Previous:
                    AddLink(shp, -3);
                    break;
                case Link.Next:
                    AddLink(shp, -4);
                    break;
                case Link.First:
                    AddLink(shp, -5);
                    break;
                case Link.Last:
                    AddLink(shp, -6);
                    break;
            }
        }

        /// <summary>
        /// Sets the click action of a whole shape; the ActionSettings object is released even if
        /// setting the link fails.
        /// </summary>
        public static void AddLink(Shape shp, int slideId)
        {
            ActionSettings ss = null;
            try
            {
                ss = shp.ActionSettings;
                AddLink(ss, slideId);
            }
            finally
            {
                if (ss != null) Marshal.ReleaseComObject(ss);
            }
        }

        /// <summary>
        /// The text-range form converts TextRange2 to the legacy TextRange first, because the
        /// action settings are taken from that object; both are released in reverse order.
        /// </summary>
        public static void AddLink(Microsoft.Office.Core.TextRange2 tr2, int slideId)
        {
            TextRange tr = null;
            ActionSettings ss = null;
            try
            {
                tr = PowerPointHelpers.GetTextRange(tr2);
                ss = tr.ActionSettings;
                AddLink(ss, slideId);
            }
            finally
            {
                if (ss != null) Marshal.ReleaseComObject(ss);
                if (tr != null) Marshal.ReleaseComObject(tr);
            }
        }

        /// <summary>
        /// Makes the mouse-click action a hyperlink into the presentation. The codes -3 to -6
        /// become the PREV, NEXT, FIRST and LAST sub-addresses; any other number is treated as a
        /// native slide ID and written first in a sub-address with fixed trailing fields. Every
        /// property is written only when it differs from its current value.
        /// </summary>
        public static void AddLink(ActionSettings ss, int slideId)
        {
            ActionSetting a = null; Hyperlink h = null;
            try
            {
                a = ss[PpMouseActivation.ppMouseClick];
                if (a.Action != PpActionType.ppActionHyperlink)
                    a.Action = PpActionType.ppActionHyperlink;
                h = a.Hyperlink;
                // Clearing Address makes the hyperlink internal, so only SubAddress decides where
                // it goes.
                if (h.Address != "")
                    h.Address = "";
                if (slideId == -3)
                {
                    if (h.SubAddress != "-1,-1,PREV")
                        h.SubAddress = "-1,-1,PREV";
                }
                else if (slideId == -4)
                {
                    if (h.SubAddress != "-1,-1,NEXT")
                        h.SubAddress = "-1,-1,NEXT";
                }
                else if (slideId == -5)
                {
                    if (h.SubAddress != "-1,-1,FIRST")
                        h.SubAddress = "-1,-1,FIRST";
                }
                else if (slideId == -6)
                {
                    if (h.SubAddress != "-1,-1,LAST")
                        h.SubAddress = "-1,-1,LAST";
                }
                else
                {
                    // For example slide ID 257 produces a sub-address that starts with "257,"
                    // followed by the fixed trailing fields.
                    if (h.SubAddress != slideId.ToString() + ",9999,$?!§$")
                        h.SubAddress = slideId.ToString() + ",9999,$?!§$";
                }
            }
            finally
            {
                if (h != null) Marshal.ReleaseComObject(h);
                if (a != null) Marshal.ReleaseComObject(a);
            }
        }

        /// <summary>
        /// Turns the click action off without deleting the shape; all other action settings stay as
        /// they are.
        /// </summary>
        public static void RemoveLink(Shape shp)
        {
            ActionSettings ss = null;
            ActionSetting a = null;
            try
            {
                ss = shp.ActionSettings;
                a = ss[PpMouseActivation.ppMouseClick];
                if (a.Action != PpActionType.ppActionNone)
                {
                    a.Action = PpActionType.ppActionNone;
                }
            }
            finally
            {
                if (a != null) Marshal.ReleaseComObject(a);
                if (ss != null) Marshal.ReleaseComObject(ss);
            }
        }

        /// <summary>
        /// Deletes kept picture-type placeholders that hold no picture, recording each deleted type
        /// so RestorePicturePlaceholders can add it back. Object and vertical-object placeholders
        /// that contain text are left in place. Placeholders are walked from the last to the first
        /// because deletion shifts indexes. Clearing the keep list at the end makes every later
        /// call with the same list return at once.
        /// </summary>
        void RemovePicturePlaceholders(Shapes shps, List<PpPlaceholderType> keepPicturePlaceholders, List<PpPlaceholderType> restorePicturePlaceholders)
        {
            // A null list, as in the backup-slide call, or an empty one means there is nothing to
            // remove.
            if (keepPicturePlaceholders == null || keepPicturePlaceholders.Count == 0) return;
            Placeholders phs = null;
            try
            {
                phs = shps.Placeholders;
                for (int i = phs.Count; i > 0; i--)
                {
                    Shape ph = null;
                    PlaceholderFormat phFmt = null;
                    TextFrame2 grElementTextFrame = null;
                    try
                    {
                        ph = phs[i];
                        phFmt = ph.PlaceholderFormat;
                        // A placeholder already holding a picture, a linked picture or the
                        // contained type cast at the top of the class is kept.
                        if (keepPicturePlaceholders.Contains(phFmt.Type) && !new MsoShapeType[] { MsoShapeType.msoPicture, MsoShapeType.msoLinkedPicture, MsoShapeTypeGraphic }.Contains(phFmt.ContainedType))
                        {
                            bool reallyRestore = true;
                            if (phFmt.Type == PpPlaceholderType.ppPlaceholderObject || phFmt.Type == PpPlaceholderType.ppPlaceholderVerticalObject)
                            {
                                if (ph.HasTextFrame == MsoTriState.msoTrue)
                                {
                                    grElementTextFrame = ph.TextFrame2;
                                    if (grElementTextFrame.HasText == MsoTriState.msoTrue)
                                        reallyRestore = false;
                                }
                            }
                            if (reallyRestore)
                            {
                                // Types are recorded, not shapes, so a type deleted twice is
                                // restored twice.
                                restorePicturePlaceholders.Add(phFmt.Type);
                                ph.Delete();
                            }
                        }
                    }
                    finally
                    {
                        if (grElementTextFrame != null) Marshal.ReleaseComObject(grElementTextFrame);
                        if (phFmt != null) Marshal.ReleaseComObject(phFmt);
                        if (ph != null) Marshal.ReleaseComObject(ph);
                    }
                }
            }
            finally
            {
                if (phs != null) Marshal.ReleaseComObject(phs);
            }
            keepPicturePlaceholders.Clear();
        }

        /// <summary>
        /// Adds one placeholder for each recorded type, in the order in which they were deleted.
        /// </summary>
        void RestorePicturePlaceholders(Shapes shps, List<PpPlaceholderType> restorePicturePlaceholders)
        {
            foreach (PpPlaceholderType restore in restorePicturePlaceholders)
                shps.AddPlaceholder(restore);
        }

        /// <summary>
        /// Draws the layout-level elements for one slide kind. Each shape is created off-slide at
        /// -10,-10 with size 10 and then positioned by FormatElement from its position attributes.
        /// Passing scale 1 and no item means those positions are offset from agenda.Top and
        /// agenda.Left and are not multiplied by a scale factor here. Links are applied last.
        /// </summary>
        void CreateSlideElements(Slide sld, Shapes shps, SlideType type, AgendaItem selectedItem = null, List<PpPlaceholderType> keepPicturePlaceholders = null, List<PpPlaceholderType> restorePicturePlaceholders = null)
        {
            // An element qualifies when its referenced column, if any, is checked, its slide types
            // include this kind, and its headings mode fits. Both always fits, On requires a
            // headings row and Off requires that there is none.
            foreach (Element element in layout.Elements.Where(e => ((e.FieldRef == Field.Unknown || agenda.Columns[e.FieldRef].Checked) && e.GetSlideType(SlideType.SingleAndSeparating).HasFlag(type) && (e.HeadingsMode == HeadingsMode.Both || (e.HeadingsMode == HeadingsMode.On && agenda.HeadingHeight > 0) || (e.HeadingsMode == HeadingsMode.Off && agenda.HeadingHeight == 0)))))
            {
                if (element.Position != null)
                {
                    Column agendaColumn = null;
                    if (element.FieldRef != Field.Unknown) agendaColumn = agenda.Columns[element.FieldRef];
                    if (element.Type == ElementType.Picture)
                        RemovePicturePlaceholders(shps, keepPicturePlaceholders, restorePicturePlaceholders);
                    // The off-slide size is a placeholder; elements without a position attribute
                    // keep it.
                    Shape newElement = CreateElement(shps, element, -10, -10, 10, 10, agenda);
                    if (newElement != null)
                    {
                        Tags grElementTags = newElement.Tags;
                        grElementTags.Add("rendavo_agendaWizard", "element");
                        if (element.Type == ElementType.AutoShape || element.Type == 0)
                        {
                            if (!string.IsNullOrEmpty(element.Value))
                            {
                                TextFrame2 grElementTextFrame = newElement.TextFrame2;
                                Microsoft.Office.Core.TextRange2 grElementTextRange = grElementTextFrame.TextRange;
                                grElementTextRange.Text = Evaluate(element, selectedItem);
                                FormatElement(newElement, element, agenda.FontSize, 1, null, false, 0, agendaColumn);
                                AgendaWizardHelpers.TagElement(newElement, grElementTags, grElementTextRange.Text);
                                Marshal.ReleaseComObject(grElementTextRange);
                                Marshal.ReleaseComObject(grElementTextFrame);
                            }
                            else
                                FormatElement(newElement, element, agenda.FontSize, 1, null, false, 0, agendaColumn);
                        }
                        else
                            FormatElement(newElement, element, agenda.FontSize, 1, null, false, 0, agendaColumn);
                        // Linking comes after formatting because ForceDisplay may delete the
                        // shape.
                        AddLink(newElement, element, agenda);
                        Marshal.ReleaseComObject(grElementTags);
                        Marshal.ReleaseComObject(newElement);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the shape for an element and any border lines around it. Negative sizes are
        /// clamped to 0. Under right-to-left settings the rectangle is mirrored inside the layout
        /// area. A freeform definition takes precedence over the element's type, and otherwise the
        /// type chooses between autoshape, line, picture and text box. It returns null for a
        /// missing picture or an unhandled type; callers check for that.
        /// </summary>
        public static Shape CreateElement(Shapes shps, Element element, float left, float top, float width, float height, Agenda agenda = null)
        {
            if (width < 0)
            {
                width = 0;
                telteZo.Helpers.UiHelpers.LogError("AgendaCreator.CreateElement: Invalid width " + width + "\r\n" + element.Xml.OuterXml);
            }
            if (height < 0)
            {
                height = 0;
                telteZo.Helpers.UiHelpers.LogError("AgendaCreator.CreateElement: Invalid height " + height + "\r\n" + element.Xml.OuterXml);
            }

            Shape newElement = null;

            // Without an agenda there is no mirroring.
            if (agenda?.Layout.Settings.RightToLeft == true)
            {
                // Mirrors around the area's center. For example an area from 50 to 650 and a shape
                // at 100 with width 200 gives 700 - 100 - 200 = 400.
                left = (agenda.Layout.Position.Left + agenda.Layout.Position.Right) - left - width;
            }

            // A freeform child is rebuilt from its serialized form and then moved and sized onto
            // the requested rectangle.
            XmlElement xFreeform = element.Xml.SelectSingleNode("./freeform") as XmlElement;
            if (xFreeform != null)
            {
                newElement = PowerPointHelpers.DeserializeFreeform(shps, xFreeform.GetAttribute("serialized"));
                telteZo.Helpers.Extensions.SetLeft(newElement, left);
                telteZo.Helpers.Extensions.SetTop(newElement, top);
                telteZo.Helpers.Extensions.SetWidth(newElement, width);
                telteZo.Helpers.Extensions.SetHeight(newElement, height);
            }
            else
            {
                switch (element.Type)
                {
                    case ElementType.AutoShape:
                        newElement = shps.AddShape((MsoAutoShapeType)element.AutoShapeType, left, top, width, height);
                        break;
                    case ElementType.Line:
                        newElement = shps.AddLine(left, top, left + width, top + height);
                        break;
                    case ElementType.Picture:
                        // The picture path is the style's path joined directly to the element's
                        // file name, so the style path has to end with a separator.
                        string file = StyleManager.GetStyle(false).Path + element.Picture;
                        try
                        {
                            // Called dynamically, so member resolution happens at run time. A
                            // missing file raises ArgumentException, which is logged and leaves
                            // newElement null.
                            newElement = ((dynamic)shps).AddPicture2(file, MsoTriState.msoFalse, MsoTriState.msoTrue, left, top, width, height, 0);
                        }
                        catch(ArgumentException)
                        {
                            telteZo.Helpers.UiHelpers.LogError("Agenda image '" + file + "' not found.");
                        }
                        break;
                    case ElementType.TextBox:
                        // The text orientation defaults to horizontal unless the element's text
                        // frame names one.
                        MsoTextOrientation orientation;
                        if (element.TextFrame != null && element.TextFrame.HasAttribute("orientation"))
                            orientation = (MsoTextOrientation)FileHelpers.ParseInt(element.TextFrame.GetAttribute("orientation"), 1);
                        else
                            orientation = MsoTextOrientation.msoTextOrientationHorizontal;
                        newElement = shps.AddTextbox(orientation, left, top, width, height);
                        break;
                }
            }

            // Each side border is a separate tagged line. Horizontal borders are lengthened by
            // half the weights of the side borders, and side borders are shortened by half the
            // weights of the top and bottom borders, so corners meet. For example a left weight of
            // 2 starts the bottom border 1 point left of the shape, and a bottom weight of 1 ends
            // the left border 0.5 points above the bottom edge.
            if (newElement != null)
            {
                // A weight that fails to parse counts as 0.75 before halving.
                float leftBorderWidth = 0, rigthBorderWidth = 0, topBorderWidth = 0, bottomBorderWidth = 0;
                if (element.LineBottom != null && element.LineBottom.HasAttribute("weight"))
                    bottomBorderWidth = FileHelpers.ParseFloat(element.LineBottom.GetAttribute("weight"), 0.75f) / 2f;
                if (element.LineLeft != null && element.LineLeft.HasAttribute("weight"))
                    leftBorderWidth = FileHelpers.ParseFloat(element.LineLeft.GetAttribute("weight"), 0.75f) / 2f;
                if (element.LineRight != null && element.LineRight.HasAttribute("weight"))
                    rigthBorderWidth = FileHelpers.ParseFloat(element.LineRight.GetAttribute("weight"), 0.75f) / 2f;
                if (element.LineTop != null && element.LineTop.HasAttribute("weight"))
                    topBorderWidth = FileHelpers.ParseFloat(element.LineTop.GetAttribute("weight"), 0.75f) / 2f;
                // Borders are drawn only when a shape was created, so a missing picture gets no
                // frame either.
                if (element.LineBottom != null)
                    CreateLine(shps, element.LineBottom, left - leftBorderWidth, top + height, left + width + rigthBorderWidth, top + height);
                if (element.LineLeft != null)
                    CreateLine(shps, element.LineLeft, left, top + topBorderWidth, left, top + height - bottomBorderWidth);
                if (element.LineRight != null)
                    CreateLine(shps, element.LineRight, left + width, top + topBorderWidth, left + width, top + height - bottomBorderWidth);
                if (element.LineTop != null)
                    CreateLine(shps, element.LineTop, left - leftBorderWidth, top, left + width + rigthBorderWidth, top);
            }

            return newElement;
        }

        /// <summary>
        /// Draws one border line tagged "line", so CleanAgendaSlide removes it together with its
        /// element. Each property is set only if its attribute exists.
        /// </summary>
        private static void CreateLine(Shapes shps, XmlElement line, float beginX, float beginY, float endX, float endY)
        {
            Shape newLine = shps.AddLine(beginX, beginY, endX, endY);
            Tags grLineTags = newLine.Tags;
            grLineTags.Add("rendavo_agendaWizard", "line");
            // Weight, style and dash values fall back to their defaults when they do not parse.
            if (line.HasAttribute("weight"))
                newLine.Line.Weight = FileHelpers.ParseFloat(line.GetAttribute("weight"), 0.75f);
            if (line.HasAttribute("style"))
                newLine.Line.Style = (MsoLineStyle)FileHelpers.ParseInt(line.GetAttribute("style"), 1);
            if (line.HasAttribute("dashStyle"))
                newLine.Line.DashStyle = (MsoLineDashStyle)FileHelpers.ParseInt(line.GetAttribute("dashStyle"), 1);
            if (line.HasAttribute("foreColor"))
            {
                string color = line.GetAttribute("foreColor");
                // A color is either an HTML color converted to RGB or a theme color index, with 1
                // as the fallback for unparsable numbers.
                if (telteZo.Helpers.ColorHelpers.IsHtml(color))
                    newLine.Line.ForeColor.RGB = telteZo.Helpers.ColorHelpers.ToRgb(telteZo.Helpers.ColorHelpers.FromHtml(color));
                else
                    newLine.Line.ForeColor.ObjectThemeColor = (MsoThemeColorIndex)FileHelpers.ParseInt(color, 1);
            }
            if (line.HasAttribute("transparency"))
                newLine.Line.Transparency = FileHelpers.ParseFloat(line.GetAttribute("transparency"), 0);
            if (line.HasAttribute("visible"))
                newLine.Line.Visible = FileHelpers.ParseBool(line.GetAttribute("visible"), false) ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            Marshal.ReleaseComObject(grLineTags);
            Marshal.ReleaseComObject(newLine);
        }

        /// <summary>
        /// Sets the stacking order on one slide. Every tagged wizard shape is sent to the back as
        /// it is found. Afterwards the placeholders listed for back go behind them and the
        /// placeholders listed for front come forward. Shapes collected in the two lists stay alive
        /// until they are moved and are released there; all other shapes are released inside the
        /// loop.
        /// </summary>
        void ZOrder(Slide sld, SlideType type)
        {
            // Each kind has its own back and front placeholder lists; the default branches reuse
            // the separating lists.
            List<PpPlaceholderType> placeholdersToBack;
            switch(type)
            {
                case SlideType.Single: placeholdersToBack = layout.Settings.SendPlaceholdersToBackSingle; break;
                case SlideType.Separating: placeholdersToBack = layout.Settings.SendPlaceholdersToBack; break;
                case SlideType.Backup: placeholdersToBack = layout.Settings.SendPlaceholdersToBackBackup; break;
                default: placeholdersToBack = layout.Settings.SendPlaceholdersToBack; break;
            }
            List<PpPlaceholderType> placeholdersToFront;
            switch (type)
            {
                case SlideType.Single: placeholdersToFront = layout.Settings.BringPlaceholdersToFrontSingle; break;
                case SlideType.Separating: placeholdersToFront = layout.Settings.BringPlaceholdersToFront; break;
                case SlideType.Backup: placeholdersToFront = layout.Settings.BringPlaceholdersToFrontBackup; break;
                default: placeholdersToFront = layout.Settings.BringPlaceholdersToFront; break;
            }
            Shapes shps = null;
            try
            {
                shps = sld.Shapes;
                List<Shape> eeSendToBack = new List<Shape>();
                List<Shape> eeBringToFront = new List<Shape>();
                foreach (Shape shp in shps)
                {
                    Tags tgs = null;
                    PlaceholderFormat phFmt = null;
                    try
                    {
                        tgs = shp.Tags;
                        // Tagged wizard shapes go behind everything, so the user's own shapes and
                        // placeholders stay above the generated agenda.
                        if (tgs["rendavo_agendaWizard"].Length > 0)
                            shp.ZOrder(MsoZOrderCmd.msoSendToBack);
                        // Placeholders can also carry the wizard tag, as generated titles do, so
                        // such a title is sent back and may then also be placed by the lists
                        // below.
                        if (shp.Type == MsoShapeType.msoPlaceholder)
                        {
                            phFmt = shp.PlaceholderFormat;
                            // The front list is checked first, so a type present in both lists is
                            // brought to the front.
                            if (placeholdersToFront.Contains(phFmt.Type))
                                eeBringToFront.Add(shp);
                            else if (placeholdersToBack.Contains(phFmt.Type))
                                eeSendToBack.Add(shp);
                            else Marshal.ReleaseComObject(shp);
                        }
                        else Marshal.ReleaseComObject(shp);
                    }
                    finally
                    {
                        if (phFmt != null) Marshal.ReleaseComObject(phFmt);
                        if (tgs != null) Marshal.ReleaseComObject(tgs);
                    }
                }
                // Listed placeholders are moved after the wizard shapes, so those sent back end up
                // behind the whole agenda.
                for (int ii = eeSendToBack.Count - 1; ii >= 0; ii--)
                {
                    Shape sp = eeSendToBack[ii];
                    sp.ZOrder(MsoZOrderCmd.msoSendToBack);
                    Marshal.ReleaseComObject(sp);
                }
                // Brought forward last, so these placeholders end above everything on the slide.
                for (int ii = eeBringToFront.Count - 1; ii >= 0; ii--)
                {
                    Shape sp = eeBringToFront[ii];
                    sp.ZOrder(MsoZOrderCmd.msoBringToFront);
                    Marshal.ReleaseComObject(sp);
                }
            }
            finally
            {
                if (shps != null) Marshal.ReleaseComObject(shps);
            }
        }

        #endregion

        #region Calculations

        /// <summary>
        /// Computes every size used for placement. It takes per-item spacings from the cases,
        /// measures each checked column's text for the normal and selected variants, and keeps the
        /// maximum column widths and item heights. It adds heading sizes and spacing to get the
        /// total width, derives the scale that fits the layout area, shares spare width among the
        /// distributing columns and spreads spare height over the item spacings. All results are
        /// stored on the agenda, its columns and its items.
        /// </summary>
        void CalculateAgendaSize()
        {
            // Columns that the layout hides and leaves unchecked are forced off; the topic column
            // is never changed here.
            foreach (Column layoutColumn in agenda.Layout.Columns.Values)
            {
                if (layoutColumn.Field != Field.Topic && !layoutColumn.Visible && !layoutColumn.Checked)
                    agenda.Columns[layoutColumn.Field].Checked = false;
            }
            // Sizes are gathered from every visible item, whichever slide will show it.
            foreach (AgendaItem item in agenda.VisibleAgendaItems)
            {
                // Cases are chosen as in CreateAgendaItems, by the last match with a level lower
                // bound, but without the Single flag. The selected case falls back to the
                // unselected one.
                Case eeCase = layout.Cases.LastOrDefault(c => c.Level <= item.Level && c.Selected == false && c.IsBreak == item.IsBreak);
                Case eeCaseSelected = layout.Cases.LastOrDefault(c => c.Level <= item.Level && c.Selected && c.IsBreak == item.IsBreak);
                if (eeCaseSelected == null) eeCaseSelected = eeCase;
                if (eeCase != null)
                {
                    // Spacings scale with FontScale, and the actual spacing starts at the minimum;
                    // the height pass at the end may raise it toward the maximum.
                    item.BottomMaxSpacing = eeCase.BottomMaxSpacing * agenda.FontScale;
                    item.BottomMinSpacing = eeCase.BottomMinSpacing * agenda.FontScale;
                    item.BottomSpacing = item.BottomMinSpacing;
                    item.TopMaxSpacing = eeCase.TopMaxSpacing * agenda.FontScale;
                    item.TopMinSpacing = eeCase.TopMinSpacing * agenda.FontScale;
                    item.TopSpacing = item.TopMinSpacing;
                }
                if (eeCaseSelected != null)
                {
                    item.BottomMaxSpacingSelected = eeCaseSelected.BottomMaxSpacing * agenda.FontScale;
                    item.BottomMinSpacingSelected = eeCaseSelected.BottomMinSpacing * agenda.FontScale;
                    item.BottomSpacingSelected = item.BottomMinSpacingSelected;
                    item.TopMaxSpacingSelected = eeCaseSelected.TopMaxSpacing * agenda.FontScale;
                    item.TopMinSpacingSelected = eeCaseSelected.TopMinSpacing * agenda.FontScale;
                    item.TopSpacingSelected = item.TopMinSpacingSelected;
                }
                foreach (Column column in agenda.Columns.Values)
                {
                    if (column.Checked)
                    {
                        AgendaItemColumn agendaColumn = item.Columns[column.Field];
                        float width = 0;
                        float widthSelected = 0;
                        float height = 0;
                        float heightSelected = 0;
                        float minHeightSelected = 0;
                        float minHeight = 0;
                        float indent = 0;
                        float indentSelected = 0;
                        float singleHeightSelected = 0;
                        float singleHeight = 0;
                        if (eeCaseSelected != null)
                        {
                            minHeightSelected = eeCaseSelected.MinHeight * agenda.FontScale;
                            Element eeSelected = eeCaseSelected.Elements.Find(el => el.Field == column.Field);
                            if (eeSelected != null && agendaColumn != null)
                            {
                                // Measured at scale 1 on the hidden shape; the result is
                                // multiplied by agenda.Scale only when shapes are placed.
                                SizeF selectedSize = GetElementSize(agendaColumn.Value, eeSelected, item, true);
                                widthSelected = selectedSize.Width;
                                heightSelected = selectedSize.Height;
                                // The height of a single "X" records one text line, available to
                                // expressions as itemSingleHeight.
                                SizeF selectedSingleSize = GetElementSize("X", eeSelected, item, true);
                                singleHeightSelected = selectedSingleSize.Height;
                                if (singleHeightSelected > item.SingleHeightSelected) item.SingleHeightSelected = singleHeightSelected;
                                // Only Extend indents reserve room in the column; other indents
                                // overlap the column instead.
                                if (eeSelected.IndentType == IndentType.Extend)
                                    indentSelected = EvaluateAndScale(eeSelected.Indent, item, true) * agenda.FontScale;
                            }
                        }
                        if (eeCase != null)
                        {
                            minHeight = eeCase.MinHeight * agenda.FontScale;
                            Element ee = eeCase.Elements.Find(el => el.Field == column.Field);
                            if (ee != null && agendaColumn != null)
                            {
                                SizeF size = GetElementSize(agendaColumn.Value, ee, item, false);
                                width = size.Width;
                                height = size.Height;
                                SizeF singleSize = GetElementSize("X", ee, item, true);
                                singleHeight = singleSize.Height;
                                if (singleHeight > item.SingleHeight) item.SingleHeight = singleHeight;
                                if (ee.IndentType == IndentType.Extend)
                                    indent = EvaluateAndScale(ee.Indent, item, false) * agenda.FontScale;
                            }
                        }
                        // MinWidth wins only if it is larger than both measured widths; otherwise
                        // a positive FixedWidth replaces them. For example MinWidth 80 with
                        // measured widths 60 and 70 gives 80; measured widths 90 and 70 with
                        // FixedWidth 50 give 50.
                        float columnWidth = layout.Columns[column.Field].MinWidth * agenda.FontScale;
                        float fixedColumnWidth = layout.Columns[column.Field].FixedWidth * agenda.FontScale;
                        if (columnWidth > 0 && columnWidth > width && columnWidth > widthSelected)
                        {
                            width = columnWidth;
                            widthSelected = columnWidth;
                        }
                        else if (fixedColumnWidth > 0)
                        {
                            width = fixedColumnWidth;
                            widthSelected = fixedColumnWidth;
                        }
                        item.Columns[column.Field].Width = width;
                        item.Columns[column.Field].WidthSelected = widthSelected;
                        // The case's minimum height lifts short cells, and an item's height is the
                        // maximum over its columns.
                        if (minHeight > height) height = minHeight;
                        if (minHeightSelected > heightSelected) heightSelected = minHeightSelected;
                        if (height > item.Height) item.Height = height;
                        if (heightSelected > item.HeightSelected) item.HeightSelected = heightSelected;
                        // A column's width and indent become the maximum over all items and both
                        // variants.
                        if (width > column.Width || widthSelected > column.Width)
                            column.Width = Math.Max(width, widthSelected);
                        if (indent > column.Indent || indentSelected > column.Indent)
                            column.Indent = Math.Max(indent, indentSelected);
                    }
                }
            }
            // Headings are measured only when headings are defined and a culture is set; a wide
            // heading widens its column and the tallest heading sets HeadingHeight.
            foreach (Column column in agenda.CheckedColumns)
            {
                if (layout.Headings != null && agenda.Culture != null)
                {
                    Element heading = layout.Headings.Find(el => el.Field == column.Field);
                    if (heading != null)
                    {
                        SizeF headingSize = GetElementSize(column.GetLabelInCulture(agenda.Culture), heading, null, false);
                        if (headingSize.Height > agenda.HeadingHeight) agenda.HeadingHeight = headingSize.Height;
                        if (headingSize.Width > column.Width) column.Width = headingSize.Width;
                    }
                }
                // Every positive distribute mode adds its ratio to the total; the outer spacings
                // below count only with mode 1.
                if (layout.Columns[column.Field].LeftDistribute > 0)
                    agenda.DistributeColumnsTotal += layout.Columns[column.Field].LeftDistributeRatio;
                if (layout.Columns[column.Field].RightDistribute > 0)
                    agenda.DistributeColumnsTotal += layout.Columns[column.Field].RightDistributeRatio;
                // The total width is the sum over checked columns of the scaled left spacing,
                // width, indent and scaled right spacing.
                agenda.Width += layout.Columns[column.Field].LeftSpacing * agenda.FontScale + column.Width + column.Indent + layout.Columns[column.Field].RightSpacing * agenda.FontScale;
            }
            if (layout.Columns.LeftDistribute == 1)
                agenda.DistributeColumnsTotal += layout.Columns.LeftDistributeRatio;
            if (layout.Columns.RightDistribute == 1)
                agenda.DistributeColumnsTotal += layout.Columns.RightDistributeRatio;
            agenda.Width += layout.Columns.LeftSpacing * agenda.FontScale + layout.Columns.RightSpacing * agenda.FontScale;
            // A shortfall below the layout's MinWidth is reserved as extra width. For example
            // MinWidth 500 and a measured width of 420 reserve 80 and make the width 500.
            float minWidthReserve = Math.Max(layout.Settings.MinWidth - agenda.Width, 0);
            agenda.Width += minWidthReserve;
            agenda.HeadingBottomSpacing = layout.HeadingBottomMinSpacing * agenda.FontScale;
            // The height has to be known before the scale is chosen; this first pass uses the
            // minimum spacings.
            CalculateAgendaHeight();
            // Comparing aspect ratios picks the binding dimension. For example an area of 600 by
            // 300 (ratio 2.0) and an agenda of 500 by 400 (ratio 1.25): the area is relatively
            // wider, so the height binds and the scale becomes 300 / 400 = 0.75. The scale is only
            // ever lowered here, never raised.
            float areaScale = layout.Position.Width / layout.Position.Height;
            float agendaScale = agenda.Width / agenda.Height;
            if (areaScale > agendaScale)
            {
                if (agenda.Height > layout.Position.Height)
                    agenda.Scale = layout.Position.Height / agenda.Height;
            }
            else if (agenda.Width > layout.Position.Width)
                agenda.Scale = layout.Position.Width / agenda.Width;
            // Defaults are formatted again now that the scale is known; the earlier call in
            // CreateTempSlide ran before the scale was computed.
            FormatDefaultShape(tempSlides[AgendaSlideType.SeparatingSlide], layout.Standard);
            float distribute = 0;
            // Spare width is shared per ratio unit. It is used only with no MinWidth at all, where
            // the target is the area width, or when a MinWidth reserve was needed, where the
            // target is MinWidth.
            if (agenda.DistributeColumnsTotal > 0)
            {
                if (layout.Settings.MinWidth == 0 || minWidthReserve > 0)
                {
                    // For example an area width of 600, an agenda width of 500, scale 1 and a
                    // ratio total of 2 give 50 per ratio unit.
                    float currMinWidth = minWidthReserve > 0 ? layout.Settings.MinWidth : layout.Position.Width;
                    float agendaWidth = (agenda.Width - minWidthReserve) * agenda.Scale;
                    if (currMinWidth > agendaWidth)
                        distribute = (currMinWidth - agendaWidth) / agenda.DistributeColumnsTotal / agenda.Scale;
                }
            }
            // Distribute mode 1 widens a column's spacing on that side, and mode 2 widens the
            // column itself.
            foreach (Column column in agenda.CheckedColumns)
            {
                column.LeftSpacing = layout.Columns[column.Field].LeftSpacing * agenda.FontScale;
                if (layout.Columns[column.Field].LeftDistribute == 1)
                    column.LeftSpacing += distribute * layout.Columns[column.Field].LeftDistributeRatio;
                else if (layout.Columns[column.Field].LeftDistribute == 2)
                    column.Width += distribute * layout.Columns[column.Field].LeftDistributeRatio;
                column.RightSpacing = layout.Columns[column.Field].RightSpacing * agenda.FontScale;
                if (layout.Columns[column.Field].RightDistribute == 1)
                    column.RightSpacing += distribute * layout.Columns[column.Field].RightDistributeRatio;
                else if (layout.Columns[column.Field].RightDistribute == 2)
                    column.Width += distribute * layout.Columns[column.Field].RightDistributeRatio;
            }
            // The outer spacings are reset from the layout and then receive their share, again
            // only with mode 1.
            agenda.Columns.LeftSpacing = layout.Columns.LeftSpacing * agenda.FontScale;
            if (layout.Columns.LeftDistribute == 1)
                agenda.Columns.LeftSpacing += distribute * layout.Columns.LeftDistributeRatio;
            agenda.Columns.RightSpacing = layout.Columns.RightSpacing * agenda.FontScale;
            if (layout.Columns.RightDistribute == 1)
                agenda.Columns.RightSpacing += distribute * layout.Columns.RightDistributeRatio;
            // The distributed space replaces the MinWidth reserve. For example a measured width of
            // 420, MinWidth 500 and a ratio total of 2 give 40 per unit, and the width ends at 420
            // + 80 + 80 - 80 = 500.
            agenda.Width += agenda.DistributeColumnsTotal * distribute;
            if (minWidthReserve > 0 && distribute > 0)
                agenda.Width -= minWidthReserve;
            // Spare height is spread only when more than one row, counting the headings row, is
            // visible.
            if (agenda.VisibleItems > 1)
            {
                // The number of gaps between rows, with the headings row counting as a row.
                int itemCount = agenda.VisibleItems - 1 + (agenda.HeadingHeight > 0 ? 1 : 0);
                // Half of the spare height per gap goes to each item's top and bottom spacing. For
                // example an area height of 400, an agenda height of 300, scale 1 and 5 gaps give
                // 100 / 5 / 2 = 10.
                float spaceReserve = (layout.Position.Height - agenda.Height * agenda.Scale) / itemCount / 2 / agenda.Scale;
                if (spaceReserve > 0)
                {
                    if (agenda.HeadingHeight > 0)
                    {
                        // The heading spacing receives the same share, capped at its maximum.
                        agenda.HeadingBottomSpacing = layout.HeadingBottomMinSpacing * agenda.FontScale + spaceReserve;
                        if (agenda.HeadingBottomSpacing > layout.HeadingBottomMaxSpacing * agenda.FontScale)
                            agenda.HeadingBottomSpacing = layout.HeadingBottomMaxSpacing * agenda.FontScale;
                    }
                    // Every item gets the share, visible or not, capped at its own maximums, so
                    // the spacing never exceeds what the case allows.
                    foreach (AgendaItem item in agenda.AgendaItems)
                    {
                        item.TopSpacing = item.TopMinSpacing + spaceReserve;
                        item.TopSpacingSelected = item.TopMinSpacingSelected + spaceReserve;
                        item.BottomSpacing = item.BottomMinSpacing + spaceReserve;
                        item.BottomSpacingSelected = item.BottomMinSpacingSelected + spaceReserve;
                        if (item.TopSpacing > item.TopMaxSpacing) item.TopSpacing = item.TopMaxSpacing;
                        if (item.TopSpacingSelected > item.TopMaxSpacingSelected) item.TopSpacingSelected = item.TopMaxSpacingSelected;
                        if (item.BottomSpacing > item.BottomMaxSpacing) item.BottomSpacing = item.BottomMaxSpacing;
                        if (item.BottomSpacingSelected > item.BottomMaxSpacingSelected) item.BottomSpacingSelected = item.BottomMaxSpacingSelected;
                    }
                }
                // The height is computed again so the later placement sees the widened spacings.
                CalculateAgendaHeight();
            }
        }

        /// <summary>
        /// Computes the block height for every slide variant. Each visible item is tried as the
        /// selected one, for its separating slide, and null is added at the end for the single
        /// slide. A variant's height is the heading row plus each visible row with its spacings,
        /// minus the first item's top spacing and the last item's bottom spacing. The agenda keeps
        /// the largest height, and VisibleItems only grows.
        /// </summary>
        void CalculateAgendaHeight()
        {
            // Starts at the heading height; the largest variant below usually replaces it.
            agenda.Height = agenda.HeadingHeight;
            // The trailing null entry yields the single-slide height.
            foreach (AgendaItem item in agenda.VisibleAgendaItems.Concat(new AgendaItem[] { null }))
            {
                float itemHeight = 0;
                int visibleItems = 0;
                if (agenda.HeadingHeight > 0)
                {
                    itemHeight += agenda.HeadingHeight + agenda.HeadingBottomSpacing;
                    visibleItems++;
                }
                AgendaItem firstItem = null;
                AgendaItem lastItem = null;
                bool firstItemSelected = false;
                bool lastItemSelected = false;
                // First and last are taken from all visible agenda items, whether or not they show
                // on this variant.
                foreach (AgendaItem sel in agenda.VisibleAgendaItems)
                {
                    bool selected = sel.IsSelected(item);
                    if (firstItem == null)
                    {
                        firstItem = sel;
                        firstItemSelected = selected;
                    }
                    lastItem = sel;
                    lastItemSelected = selected;
                    // Example with two visible rows of heights 20 and 30, top spacings 5 and
                    // bottom spacings 4 and no headings: 29 + 39 - 5 - 4 = 59.
                    if (sel.IsVisible(item))
                    {
                        if (selected)
                            itemHeight += sel.HeightSelected + sel.TopSpacingSelected + sel.BottomSpacingSelected;
                        else
                            itemHeight += sel.Height + sel.TopSpacing + sel.BottomSpacing;
                        visibleItems++;
                    }
                }
                // Removing the outer spacings keeps the block flush with its own top and bottom.
                itemHeight -= firstItemSelected ? firstItem.TopSpacingSelected : firstItem.TopSpacing;
                itemHeight -= lastItemSelected ? lastItem.BottomSpacingSelected : lastItem.BottomSpacing;
                if (item != null)
                    item.SeparatingAgendaHeight = itemHeight;
                else
                    agenda.SingleAgendaHeight = itemHeight;
                // The agenda height is the largest variant, so the scale fits every slide.
                if (itemHeight > agenda.Height) agenda.Height = itemHeight;
                if (visibleItems > agenda.VisibleItems) agenda.VisibleItems = visibleItems;
            }
        }

        /// <summary>
        /// Stores on each level-1 item the height of its group as shown on the given slide: its own
        /// height plus, for each visible deeper item, that item's height, its top spacing and the
        /// previous item's bottom spacing. For example a level-1 item of height 20 with bottom
        /// spacing 2 and one visible child of height 15 and top spacing 3 gives 20 + 15 + 3 + 2 =
        /// 40.
        /// </summary>
        void CalculateTotalItemHeight(AgendaItem selectedItem)
        {
            bool previousSelected = false;
            AgendaItem previous = null;
            AgendaItem current = null;
            float totalHeight = 0;
            foreach (AgendaItem item in agenda.VisibleAgendaItems)
            {
                bool selected = item.IsSelected(selectedItem);
                // A level-1 item closes the previous group and starts a new one; anything
                // accumulated before the first level-1 item is discarded.
                if (item.Level == 1)
                {
                    if (current != null)
                        current.TotalHeight = totalHeight;
                    totalHeight = selected ? item.HeightSelected : item.Height;
                    current = item;
                }
                else if (item.IsVisible(selectedItem))
                {
                    totalHeight += selected ? item.HeightSelected : item.Height;
                    totalHeight += selected ? item.TopSpacingSelected : item.TopSpacing;
                    if (previous != null) totalHeight += previousSelected ? previous.BottomSpacingSelected : previous.BottomSpacing;
                }
                // The previous item is tracked even when hidden, so its bottom spacing still
                // enters the next visible child's sum.
                previous = item;
                previousSelected = selected;
            }
            // The last group is stored after the loop, since no later level-1 item closes it.
            if (current != null)
                current.TotalHeight = totalHeight;
        }

        #endregion

        #region Temp Slides

        /// <summary>
        /// Adds a slide at the given 1-based index. Without a custom layout it starts from the
        /// default master's first custom layout, takes the design of the same kind's scratch slide
        /// when one exists, and then applies the legacy layout. The master must have at least one
        /// custom layout.
        /// </summary>
        Slide CreateSlide(int index, AgendaSlideType type)
        {
            CustomLayout cL = customLayouts[type];
            Slides s = ppt.Slides;
            Slide nSlide;
            if (cL != null)
            {
                nSlide = s.AddSlide(index, cL);
            }
            else
            {
                PpSlideLayout layout = slideLayouts[type];
                Master sM = ppt.SlideMaster;
                CustomLayouts cLs = sM.CustomLayouts;
                CustomLayout cLFirst = cLs[1];
                nSlide = s.AddSlide(index, cLFirst);
                // While CreateTempSlides is running, the scratch slide for the kind does not exist
                // yet, so only the legacy layout is applied.
                if (tempSlides.ContainsKey(type))
                {
                    Design d = tempSlides[type].Design;
                    nSlide.Design = d;
                    Marshal.ReleaseComObject(d);
                }
                nSlide.Layout = layout;
                Marshal.ReleaseComObject(cLFirst);
                Marshal.ReleaseComObject(cLs);
                Marshal.ReleaseComObject(sM);
            }
            Marshal.ReleaseComObject(s);
            return nSlide;
        }

        /// <summary>
        /// Separating first, because its scratch slide is also the measuring surface; deletion runs
        /// in the reverse order.
        /// </summary>
        void CreateTempSlides()
        {
            CreateTempSlide(AgendaSlideType.SeparatingSlide);
            CreateTempSlide(AgendaSlideType.SingleSlide);
            CreateTempSlide(AgendaSlideType.BackupSlide);
        }

        /// <summary>
        /// Appends a scratch slide for the kind. When a standard element exists, it first captures
        /// a shape and a line carrying the current defaults, then makes the standard's formatting
        /// the new default for shapes added afterwards.
        /// </summary>
        void CreateTempSlide(AgendaSlideType type)
        {
            Slide eeSlide = CreateSlide(ppt.Slides.Count + 1, type);
            Element standard = standards[type];
            if (standard != null)
            {
                Shapes eeShapes = eeSlide.Shapes;
                // Created before FormatDefaultShape so these still have the earlier defaults, for
                // DeleteTempSlide to restore.
                oldDefaultShapes.Add(type, eeShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, -10, -10, 5, 5));
                oldDefaultLines.Add(type, eeShapes.AddLine(-10, -10, 5, 5));
                Marshal.ReleaseComObject(eeShapes);
                FormatDefaultShape(eeSlide, standard);
            }
            tempSlides.Add(type, eeSlide);
        }

        /// <summary>
        /// Formats a throwaway rectangle with sample text and a throwaway line with the standard
        /// element, makes each one the default for its shape category, and deletes it. The
        /// coordinates are off-slide, so nothing is visible in between.
        /// </summary>
        void FormatDefaultShape(Slide tempSlide, Element standard)
        {
            if (standard != null)
            {
                Shapes eeShapes = tempSlide.Shapes;
                Shape eeShape = eeShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, -20, -20, 5, 5);
                TextFrame2 eeTextFrame = eeShape.TextFrame2;
                Microsoft.Office.Core.TextRange2 eeTextRange = eeTextFrame.TextRange;
                // Text is needed because FormatElement applies the font settings only to shapes
                // that contain text.
                eeTextRange.Text = "test";
                FormatElement(eeShape, standard, agenda.FontSize, agenda.Scale);
                // The new defaults are taken before the shape is deleted.
                eeShape.SetShapesDefaultProperties();
                eeShape.Delete();
                Marshal.ReleaseComObject(eeTextRange);
                Marshal.ReleaseComObject(eeTextFrame);
                Marshal.ReleaseComObject(eeShape);
                Shape eeLine = eeShapes.AddLine(-20, -20, 5, 5);
                FormatElement(eeLine, standard, agenda.FontSize, agenda.Scale);
                eeLine.SetShapesDefaultProperties();
                eeLine.Delete();
                Marshal.ReleaseComObject(eeLine);
                Marshal.ReleaseComObject(eeShapes);
            }
        }

        /// <summary>
        /// Deletes in the reverse order of creation.
        /// </summary>
        void DeleteTempSlides()
        {
            DeleteTempSlide(AgendaSlideType.BackupSlide);
            DeleteTempSlide(AgendaSlideType.SingleSlide);
            DeleteTempSlide(AgendaSlideType.SeparatingSlide);
        }

        /// <summary>
        /// Restores the captured defaults, then deletes the capture shapes and the scratch slide.
        /// The defaults have to be restored before those shapes are deleted, because afterwards
        /// nothing holds the earlier formatting.
        /// </summary>
        void DeleteTempSlide(AgendaSlideType type)
        {
            if (oldDefaultShapes.ContainsKey(type))
            {
                oldDefaultShapes[type].SetShapesDefaultProperties();
                oldDefaultShapes[type].Delete();
                Marshal.ReleaseComObject(oldDefaultShapes[type]);
            }
            if (oldDefaultLines.ContainsKey(type))
            {
                oldDefaultLines[type].SetShapesDefaultProperties();
                oldDefaultLines[type].Delete();
                Marshal.ReleaseComObject(oldDefaultLines[type]);
            }
            // The dictionaries keep their entries, so the deleted slide remains referenced by key.
            tempSlides[type].Delete();
            Marshal.ReleaseComObject(tempSlides[type]);
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Formats a shape.
        /// </summary>
        /// <param name="shp">The shape that should be formatted</param>
        /// <param name="element">The Element that may contain format definitons</param>
        /// <param name="scale">The scale on which the agenda is set up</param>
        /// <param name="item">The agendaItem that may cause formatting adjustments</param>
        /// <param name="selected">If true, the selected format should override the current format</param>
        /// <param name="itemTop">Needed to calculate the top spacing of elements at a fixed position</param>
        void FormatElement(Shape shp, Element element, float fontSize = 0, float scale = 1, AgendaItem item = null, bool selected = false, float itemTop = 0, Column column = null)
        {
            // Shape style, fill, line, reflection and shadow are applied only to visible shapes;
            // the hidden measuring shapes skip them because these do not change text size.
            if (shp.Visible == MsoTriState.msoTrue)
            {
                MsoShapeStyleIndex shapeStyle = MsoShapeStyleIndex.msoShapeStyleMixed;
                // TryParse overwrites the initial value with the enum's default on failure, and
                // only parsed values above NotAPreset are applied.
                Enum.TryParse(element.Xml.GetAttribute("shapeStyle"), out shapeStyle);
                if (shapeStyle > MsoShapeStyleIndex.msoShapeStyleNotAPreset && shp.ShapeStyle != shapeStyle)
                    shp.ShapeStyle = shapeStyle;
                // Fill and line are touched only when the element states visibility; otherwise the
                // shape keeps the defaults set by FormatDefaultShape.
                if (element.Fill != null && element.Fill.HasAttribute("visible"))
                {
                    FillFormat fillFormat = shp.Fill;
                    FormatFill(fillFormat, element.Fill);
                    Marshal.ReleaseComObject(fillFormat);
                }
                if (element.Line != null && element.Line.HasAttribute("visible"))
                {
                    LineFormat lineFormat = shp.Line;
                    FormatLine(lineFormat, element.Line, shp);
                    Marshal.ReleaseComObject(lineFormat);
                }
                FormatHelpers.FormatReflection(shp, element.Reflection);
                FormatHelpers.FormatShadow(shp, element.Shadow);
            }
            // Adjustment values are applied by index up to the shape's own adjustment count; extra
            // values are ignored, and a shape without adjustments is skipped.
            if (element.Position != null && element.Position.Adjustments.Length > 0)
            {
                Microsoft.Office.Interop.PowerPoint.Adjustments shpAdjustments = null;
                try { shpAdjustments = shp.Adjustments; } catch { }
                if (shpAdjustments != null)
                {
                    for (int i = 0; i < element.Position.Adjustments.Length; i++)
                    {
                        int adjustmentCount = 0;
                        try { adjustmentCount = shpAdjustments.Count; } catch { }
                        if (i >= adjustmentCount)
                            break;
                        shpAdjustments[i + 1] = element.Position.Adjustments[i];
                    }
                    Marshal.ReleaseComObject(shpAdjustments);
                }
            }
            // Text-frame settings apply to every shape with a text frame, including the hidden
            // measuring shapes.
            if (shp.HasTextFrame == MsoTriState.msoTrue)
            {
                TextFrame2 shpTextFrame = shp.TextFrame2;
                // Word wrap is switched off by default so measured widths reflect one unbroken
                // line; wordWrap "1" turns it back on below.
                if (shpTextFrame.WordWrap != MsoTriState.msoFalse) shpTextFrame.WordWrap = MsoTriState.msoFalse;
                // Hidden shapes default to fitting the shape to the text, which is how
                // GetElementSize gets its width and height; visible shapes keep their given size.
                // An element's own autoSize attribute overrides both.
                MsoAutoSize autoSize = shp.Visible == MsoTriState.msoTrue ? MsoAutoSize.msoAutoSizeNone : MsoAutoSize.msoAutoSizeShapeToFitText;
                if (element.TextFrame != null) autoSize = FileHelpers.ParseEnum(element.TextFrame.GetAttribute("autoSize"), autoSize);
                if (shpTextFrame.AutoSize != autoSize) shpTextFrame.AutoSize = autoSize;
                if (element.TextFrame != null)
                {
                    if (element.TextFrame.HasAttribute("horizontalAnchor"))
                    {
                        MsoHorizontalAnchor hA = (MsoHorizontalAnchor)FileHelpers.ParseInt(element.TextFrame.GetAttribute("horizontalAnchor"), 1);
                        if (shpTextFrame.HorizontalAnchor != hA) shpTextFrame.HorizontalAnchor = hA;
                    }
                    if (element.TextFrame.HasAttribute("verticalAnchor"))
                    {
                        MsoVerticalAnchor vA = (MsoVerticalAnchor)FileHelpers.ParseInt(element.TextFrame.GetAttribute("verticalAnchor"), 3);
                        if (shpTextFrame.VerticalAnchor != vA) shpTextFrame.VerticalAnchor = vA;
                    }
                    if (element.TextFrame.HasAttribute("orientation"))
                    {
                        MsoTextOrientation o = (MsoTextOrientation)FileHelpers.ParseInt(element.TextFrame.GetAttribute("orientation"), 1);
                        if (shpTextFrame.Orientation != o) shpTextFrame.Orientation = o;
                    }
                    if (element.TextFrame.HasAttribute("marginBottom"))
                    {
                        // Margins scale with both the slide scale and FontScale, like the
                        // spacings.
                        float mB = FileHelpers.ParseFloat(element.TextFrame.GetAttribute("marginBottom"), 0) * scale * agenda.FontScale;
                        if (shpTextFrame.MarginBottom != mB) shpTextFrame.MarginBottom = mB;
                    }
                    if (element.TextFrame.HasAttribute("marginLeft"))
                    {
                        float mL = FileHelpers.ParseFloat(element.TextFrame.GetAttribute("marginLeft"), 0) * scale * agenda.FontScale;
                        if (shpTextFrame.MarginLeft != mL) shpTextFrame.MarginLeft = mL;
                    }
                    if (element.TextFrame.HasAttribute("marginRight"))
                    {
                        float mR = FileHelpers.ParseFloat(element.TextFrame.GetAttribute("marginRight"), 0) * scale * agenda.FontScale;
                        if (shpTextFrame.MarginRight != mR) shpTextFrame.MarginRight = mR;
                    }
                    if (element.TextFrame.HasAttribute("marginTop"))
                    {
                        float mT = FileHelpers.ParseFloat(element.TextFrame.GetAttribute("marginTop"), 0) * scale * agenda.FontScale;
                        if (shpTextFrame.MarginTop != mT) shpTextFrame.MarginTop = mT;
                    }
                    // Only the exact value "1" switches wrapping on.
                    if (element.TextFrame.GetAttribute("wordWrap") == "1")
                        shpTextFrame.WordWrap = MsoTriState.msoTrue;
                }
                // Font, bullet and paragraph settings need text; a shape without text keeps its
                // defaults.
                if (shpTextFrame.HasText == MsoTriState.msoTrue)
                {
                    if (element.Font != null)
                    {
                        Microsoft.Office.Core.TextRange2 shpTextRange = shpTextFrame.TextRange;
                        Microsoft.Office.Core.Font2 shpFont = shpTextRange.Font;
                        Microsoft.Office.Core.FillFormat shpFillFormat = shpFont.Fill;
                        LineFormat shpLineFormat = shpFont.Line;
                        if (element.Font.HasAttribute("name"))
                        {
                            string fN = element.Font.GetAttribute("name");
                            if (shpFont.Name != fN) shpFont.Name = fN;
                        }
                        if (element.Font.HasAttribute("nameComplexScript"))
                        {
                            string fNCS = element.Font.GetAttribute("nameComplexScript");
                            if (shpFont.NameComplexScript != fNCS) shpFont.NameComplexScript = fNCS;
                        }
                        if (element.Font.HasAttribute("nameFarEast"))
                        {
                            string fNFE = element.Font.GetAttribute("nameFarEast");
                            if (shpFont.NameFarEast != fNFE) shpFont.NameFarEast = fNFE;
                        }
                        XmlElement xLine = element.Font.SelectSingleNode("./line") as XmlElement;
                        if (xLine != null)
                        {
                            FormatLine(shpLineFormat, xLine);
                        }
                        // A fill child on the font replaces the simple color and transparency
                        // attributes.
                        XmlElement xFill = element.Font.SelectSingleNode("./fill") as XmlElement;
                        if (xFill != null)
                        {
                            FormatFill(shpFillFormat, xFill);
                        }
                        else
                        {
                            if (element.Font.HasAttribute("color"))
                            {
                                shpFillFormat.Solid();
                                Microsoft.Office.Core.ColorFormat colorFormat = shpFillFormat.ForeColor;
                                FormatHelpers.AssignColor(colorFormat, element.Font.GetAttribute("color"));
                                Marshal.ReleaseComObject(colorFormat);
                            }
                            if (element.Font.HasAttribute("transparency"))
                            {
                                float t = FileHelpers.ParseFloat(element.Font.GetAttribute("transparency"));
                                if (shpFillFormat.Transparency != t) shpFillFormat.Transparency = t;
                            }
                        }
                        // An absolute size overrides the passed font size; otherwise relativeSize
                        // multiplies it. For example a passed size of 18, relativeSize 0.8 and
                        // scale 0.5 give 14.4 and a shape size of 7.2. The updated fontSize is
                        // also used by the paragraph indents below.
                        if (element.Font.HasAttribute("size"))
                        {
                            fontSize = FileHelpers.ParseFloat(element.Font.GetAttribute("size"), 12);
                            if (shpFont.Size != fontSize * scale) shpFont.Size = fontSize * scale;
                        }
                        else if (fontSize > 0)
                        {
                            fontSize *= FileHelpers.ParseFloat(element.Font.GetAttribute("relativeSize"), 1);
                            if (shpFont.Size != fontSize * scale) shpFont.Size = fontSize * scale;
                        }
                        if (element.Font.HasAttribute("bold"))
                        {
                            MsoTriState b = FileHelpers.ParseBool(element.Font.GetAttribute("bold"), false) ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                            if (shpFont.Bold != b) shpFont.Bold = b;
                        }
                        if (element.Font.HasAttribute("italic"))
                        {
                            MsoTriState i = FileHelpers.ParseBool(element.Font.GetAttribute("italic"), false) ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                            if (shpFont.Italic != i) shpFont.Italic = i;
                        }
                        if (element.Font.HasAttribute("underlineStyle"))
                        {
                            MsoTextUnderlineType c = (MsoTextUnderlineType)FileHelpers.ParseInt(element.Font.GetAttribute("underlineStyle"), 0);
                            if (shpFont.UnderlineStyle != c) shpFont.UnderlineStyle = c;
                        }
                        if (element.Font.HasAttribute("spacing"))
                        {
                            float fSp = FileHelpers.ParseFloat(element.Font.GetAttribute("spacing"), 0);
                            if (shpFont.Spacing != fSp * scale) shpFont.Spacing = fSp * scale;
                        }
                        if (element.Font.HasAttribute("allcaps"))
                        {
                            MsoTriState a = FileHelpers.ParseBool(element.Font.GetAttribute("allcaps"), false) ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                            if (shpFont.Allcaps != a) shpFont.Allcaps = a;
                        }
                        if (element.Font.HasAttribute("caps"))
                        {
                            // caps must hold an integer, because int.Parse throws on anything
                            // else.
                            MsoTextCaps c = (MsoTextCaps)int.Parse(element.Font.GetAttribute("caps"));
                            if (shpFont.Caps != c) shpFont.Caps = c;
                        }
                        Marshal.ReleaseComObject(shpLineFormat);
                        Marshal.ReleaseComObject(shpFillFormat);
                        Marshal.ReleaseComObject(shpFont);
                        Marshal.ReleaseComObject(shpTextRange);
                    }
                    else if (fontSize > 0)
                    {
                        Microsoft.Office.Core.TextRange2 shpTextRange = shpTextFrame.TextRange;
                        Microsoft.Office.Core.Font2 shpFont = shpTextRange.Font;
                        if (shpFont.Size != fontSize * scale) shpFont.Size = fontSize * scale;
                        Marshal.ReleaseComObject(shpFont);
                        Marshal.ReleaseComObject(shpTextRange);
                    }
                    // Bullets are shown unless visible is explicitly false. A picture attribute
                    // gives a picture bullet from the style path; otherwise the bullet becomes an
                    // unnumbered character bullet with optional font and color.
                    if (element.BulletFormat != null)
                    {
                        Microsoft.Office.Core.TextRange2 shpTextRange = shpTextFrame.TextRange;
                        Microsoft.Office.Core.ParagraphFormat2 shpParagraphFormat = shpTextRange.ParagraphFormat;
                        Microsoft.Office.Core.BulletFormat2 shpBulletFormat = shpParagraphFormat.Bullet;
                        bool bFV = FileHelpers.ParseBool(element.BulletFormat.GetAttribute("visible"), true);
                        if (bFV)
                        {
                            if (shpBulletFormat.Visible != MsoTriState.msoTrue) shpBulletFormat.Visible = MsoTriState.msoTrue;
                            if (element.BulletFormat.HasAttribute("picture"))
                                shpBulletFormat.Picture(StyleManager.GetStyle(false).Path + element.BulletFormat.GetAttribute("picture"));
                            else
                            {
                                if (shpBulletFormat.Type != MsoBulletType.msoBulletUnnumbered)
                                    shpBulletFormat.Type = MsoBulletType.msoBulletUnnumbered;
                                if (element.BulletFormat.HasAttribute("character"))
                                {
                                    int bC = FileHelpers.ParseInt(element.BulletFormat.GetAttribute("character"), 0);
                                    if (shpBulletFormat.Character != bC)
                                        shpBulletFormat.Character = bC;
                                }
                                Microsoft.Office.Core.Font2 shpBFFont = shpBulletFormat.Font;
                                if (element.BulletFormat.HasAttribute("font"))
                                {
                                    string bFF = element.BulletFormat.GetAttribute("font");
                                    if (shpBFFont.Name != bFF)
                                        shpBFFont.Name = bFF;
                                }
                                if (element.BulletFormat.HasAttribute("useTextFont") && FileHelpers.ParseBool(element.BulletFormat.GetAttribute("useTextFont"), true) && shpBulletFormat.UseTextFont != MsoTriState.msoTrue)
                                    shpBulletFormat.UseTextFont = MsoTriState.msoTrue;
                                if (element.BulletFormat.HasAttribute("color"))
                                {
                                    Microsoft.Office.Core.FillFormat bFFillFormat = shpBFFont.Fill;
                                    Microsoft.Office.Core.ColorFormat bFCColorFormat = bFFillFormat.ForeColor;
                                    FormatHelpers.AssignColor(bFCColorFormat, element.BulletFormat.GetAttribute("color"));
                                    Marshal.ReleaseComObject(bFCColorFormat);
                                    Marshal.ReleaseComObject(bFFillFormat);
                                }
                                if (element.BulletFormat.HasAttribute("useTextColor") && FileHelpers.ParseBool(element.BulletFormat.GetAttribute("useTextColor"), true) && shpBulletFormat.UseTextColor != MsoTriState.msoTrue)
                                    shpBulletFormat.UseTextColor = MsoTriState.msoTrue;
                                Marshal.ReleaseComObject(shpBFFont);
                            }
                            if (element.BulletFormat.HasAttribute("relativeSize"))
                            {
                                float bRS = FileHelpers.ParseFloat(element.BulletFormat.GetAttribute("relativeSize"), 1);
                                if (shpBulletFormat.RelativeSize != bRS)
                                    shpBulletFormat.RelativeSize = bRS;
                            }
                        }
                        else if (shpBulletFormat.Visible != MsoTriState.msoFalse) shpBulletFormat.Visible = MsoTriState.msoFalse;
                        Marshal.ReleaseComObject(shpBulletFormat);
                        Marshal.ReleaseComObject(shpParagraphFormat);
                        Marshal.ReleaseComObject(shpTextRange);
                    }
                    // Paragraph indents are expressed in multiples of the font size, so they
                    // follow the size chosen above.
                    if (element.ParagraphFormat != null)
                    {
                        Microsoft.Office.Core.TextRange2 shpTextRange = shpTextFrame.TextRange;
                        Microsoft.Office.Core.ParagraphFormat2 shpParagraphFormat = shpTextRange.ParagraphFormat;
                        if (element.ParagraphFormat.HasAttribute("textDirection"))
                        {
                            MsoTextDirection td = (MsoTextDirection)FileHelpers.ParseInt(element.ParagraphFormat.GetAttribute("textDirection"), 1);
                            if (shpParagraphFormat.TextDirection != td)
                                shpParagraphFormat.TextDirection = td;
                        }
                        if (element.ParagraphFormat.HasAttribute("alignment"))
                        {
                            MsoParagraphAlignment eA = (MsoParagraphAlignment)FileHelpers.ParseInt(element.ParagraphFormat.GetAttribute("alignment"), 1);
                            if (shpParagraphFormat.Alignment != eA)
                                shpParagraphFormat.Alignment = eA;
                        }
                        if (element.ParagraphFormat.HasAttribute("rightIndent"))
                        {
                            // The right indent is given in font-size units, so 0.5 at size 12 and
                            // scale 1 gives 6 points.
                            float eRI = FileHelpers.ParseFloat(element.ParagraphFormat.GetAttribute("rightIndent"), 0) * fontSize * scale;
                            if (shpParagraphFormat.RightIndent != eRI)
                                shpParagraphFormat.RightIndent = eRI;
                        }
                        float leftIndent, firstLineIndent;
                        // A value containing ';' goes through the font-size helper; any other
                        // value is an expression multiplied by the font size but not by scale,
                        // since its variables are already scaled. For example "1.5" at size 12
                        // gives 18 points. A missing attribute evaluates to 0 but is never
                        // applied.
                        if (element.ParagraphFormat.GetAttribute("leftIndent").Contains(";"))
                            leftIndent = FormatHelpers.ParseFloatForFontSize(element.ParagraphFormat.GetAttribute("leftIndent"), fontSize, 0) * fontSize * scale;
                        else
                            leftIndent = EvaluateAndScale(element.ParagraphFormat.GetAttribute("leftIndent"), item, selected, column) * fontSize;
                        if (element.ParagraphFormat.GetAttribute("firstLineIndent").Contains(";"))
                            firstLineIndent = FormatHelpers.ParseFloatForFontSize(element.ParagraphFormat.GetAttribute("firstLineIndent"), fontSize, 1) * fontSize * scale;
                        else
                            firstLineIndent = EvaluateAndScale(element.ParagraphFormat.GetAttribute("firstLineIndent"), item, selected, column) * fontSize;
                        // A positive rounding value snaps the indent through the centimetre
                        // helper; the default of -1 leaves it unrounded.
                        int leftIndentRound = FileHelpers.ParseInt(element.ParagraphFormat.GetAttribute("leftIndentRound"), -1);
                        int firstLineIndentRound = FileHelpers.ParseInt(element.ParagraphFormat.GetAttribute("firstLineIndentRound"), -1);
                        if (leftIndentRound > 0) leftIndent = PowerPointHelpers.PointsToFractionalCentimeters(leftIndent, leftIndentRound);
                        if (firstLineIndentRound > 0) firstLineIndent = PowerPointHelpers.PointsToFractionalCentimeters(firstLineIndent, firstLineIndentRound);
                        if (element.ParagraphFormat.HasAttribute("firstLineIndent"))
                            shpParagraphFormat.FirstLineIndent = firstLineIndent;
                        if (element.ParagraphFormat.HasAttribute("leftIndent"))
                            shpParagraphFormat.LeftIndent = leftIndent;
                        // Spacing is set only when both the rule and the value are given. With the
                        // line rule the value counts in lines and stays unscaled; without it the
                        // value is in points and is scaled by the slide scale and FontScale.
                        if (element.ParagraphFormat.HasAttribute("lineRuleBefore") && element.ParagraphFormat.HasAttribute("spaceBefore"))
                        {
                            bool pLRB = FileHelpers.ParseBool(element.ParagraphFormat.GetAttribute("lineRuleBefore"), true);
                            float pSB = FileHelpers.ParseFloat(element.ParagraphFormat.GetAttribute("spaceBefore"), 0);
                            if (pLRB)
                            {
                                if (shpParagraphFormat.LineRuleBefore != MsoTriState.msoTrue) shpParagraphFormat.LineRuleBefore = MsoTriState.msoTrue;
                                if (shpParagraphFormat.SpaceBefore != pSB) shpParagraphFormat.SpaceBefore = pSB;
                            }
                            else
                            {
                                if (shpParagraphFormat.LineRuleBefore != MsoTriState.msoFalse) shpParagraphFormat.LineRuleBefore = MsoTriState.msoFalse;
                                if (shpParagraphFormat.SpaceBefore != pSB * scale * agenda.FontScale) shpParagraphFormat.SpaceBefore = pSB * scale * agenda.FontScale;
                            }
                        }
                        if (element.ParagraphFormat.HasAttribute("lineRuleWithin") && element.ParagraphFormat.HasAttribute("spaceWithin"))
                        {
                            bool pLRW = FileHelpers.ParseBool(element.ParagraphFormat.GetAttribute("lineRuleWithin"), true);
                            float pSW = FileHelpers.ParseFloat(element.ParagraphFormat.GetAttribute("spaceWithin"), 1);
                            if (pLRW)
                            {
                                if (shpParagraphFormat.LineRuleWithin != MsoTriState.msoTrue) shpParagraphFormat.LineRuleWithin = MsoTriState.msoTrue;
                                if (shpParagraphFormat.SpaceWithin != pSW) shpParagraphFormat.SpaceWithin = pSW;
                            }
                            else
                            {
                                if (shpParagraphFormat.LineRuleWithin != MsoTriState.msoFalse) shpParagraphFormat.LineRuleWithin = MsoTriState.msoFalse;
                                if (shpParagraphFormat.SpaceWithin != pSW * scale * agenda.FontScale) shpParagraphFormat.SpaceWithin = pSW * scale * agenda.FontScale;
                            }
                        }
                        if (element.ParagraphFormat.HasAttribute("lineRuleAfter") && element.ParagraphFormat.HasAttribute("spaceAfter"))
                        {
                            bool pLRA = FileHelpers.ParseBool(element.ParagraphFormat.GetAttribute("lineRuleAfter"), true);
                            float pSA = FileHelpers.ParseFloat(element.ParagraphFormat.GetAttribute("spaceAfter"), 0);
                            if (pLRA)
                            {
                                if (shpParagraphFormat.LineRuleAfter != MsoTriState.msoTrue) shpParagraphFormat.LineRuleAfter = MsoTriState.msoTrue;
                                if (shpParagraphFormat.SpaceAfter != pSA) shpParagraphFormat.SpaceAfter = pSA;
                            }
                            else
                            {
                                if (shpParagraphFormat.LineRuleAfter != MsoTriState.msoFalse) shpParagraphFormat.LineRuleAfter = MsoTriState.msoFalse;
                                if (shpParagraphFormat.SpaceAfter != pSA * scale * agenda.FontScale) shpParagraphFormat.SpaceAfter = pSA * scale * agenda.FontScale;
                            }
                        }
                        Marshal.ReleaseComObject(shpParagraphFormat);
                        Marshal.ReleaseComObject(shpTextRange);
                    }
                }
                // Right-to-left layouts swap the two margins and mirror the text direction and the
                // left or right alignment; centered or justified text keeps its alignment.
                if (agenda.Layout.Settings.RightToLeft)
                {
                    float marginLeft = shpTextFrame.MarginLeft;
                    if (shpTextFrame.MarginLeft != shpTextFrame.MarginRight)
                    {
                        shpTextFrame.MarginLeft = shpTextFrame.MarginRight;
                    }
                    if (shpTextFrame.MarginRight != marginLeft)
                    {
                        shpTextFrame.MarginRight = marginLeft;
                    }
                    if (shpTextFrame.HasText == MsoTriState.msoTrue)
                    {
                        Microsoft.Office.Core.TextRange2 shpTextRange = shpTextFrame.TextRange;
                        ParagraphFormat2 shpParagraphFormat = shpTextRange.ParagraphFormat;
                        MsoParagraphAlignment alignment = shpParagraphFormat.Alignment;
                        if (shpParagraphFormat.TextDirection == MsoTextDirection.msoTextDirectionLeftToRight)
                        {
                            shpParagraphFormat.TextDirection = MsoTextDirection.msoTextDirectionRightToLeft;
                        }
                        else if (shpParagraphFormat.TextDirection == MsoTextDirection.msoTextDirectionRightToLeft)
                        {
                            shpParagraphFormat.TextDirection = MsoTextDirection.msoTextDirectionLeftToRight;
                        }
                        if (alignment == MsoParagraphAlignment.msoAlignLeft)
                        {
                            shpParagraphFormat.Alignment = MsoParagraphAlignment.msoAlignRight;
                        }
                        else if (alignment == MsoParagraphAlignment.msoAlignRight)
                        {
                            shpParagraphFormat.Alignment = MsoParagraphAlignment.msoAlignLeft;
                        }
                        Marshal.ReleaseComObject(shpParagraphFormat);
                        Marshal.ReleaseComObject(shpTextRange);
                    }
                }
                Marshal.ReleaseComObject(shpTextFrame);
            }
            // The geometry from the position attributes is evaluated with the item, selection and
            // column context, and a value is written only when it differs by more than 0.01.
            if (element.Position != null)
            {
                bool dimensionsChanged = false;
                if (element.Position.XmlElement.HasAttribute("width"))
                {
                    float pW = EvaluateAndScale(element.Position.XmlElement.GetAttribute("width"), item, selected, column);
                    if (Math.Abs(pW - shp.Width) > 0.01)
                    {
                        shp.Width = pW;
                        dimensionsChanged = true;
                    }
                }
                if (element.Position.XmlElement.HasAttribute("height"))
                {
                    float pH = EvaluateAndScale(element.Position.XmlElement.GetAttribute("height"), item, selected, column);
                    if (Math.Abs(pH - shp.Height) > 0.01)
                    {
                        shp.Height = pH;
                        dimensionsChanged = true;
                    }
                }
                if (shp.HasTextFrame == MsoTriState.msoTrue && shp.Visible == MsoTriState.msoTrue)
                {
                    // The position's autoSize attribute applies only to visible shapes and only
                    // when it is not None.
                    MsoAutoSize autoSize = (MsoAutoSize)FileHelpers.ParseInt(element.Position.XmlElement.GetAttribute("autoSize"), 0);
                    if (autoSize != MsoAutoSize.msoAutoSizeNone)
                    {
                        TextFrame2 shpTextFrame = shp.TextFrame2;
                        if (shpTextFrame.AutoSize != autoSize) shpTextFrame.AutoSize = autoSize;
                        Marshal.ReleaseComObject(shpTextFrame);
                    }
                }
                // The left position is offset by agenda.Left, except for titles and subtitles,
                // which use slide coordinates. A right attribute is consulted only when there is
                // no left attribute.
                if (element.Position.XmlElement.HasAttribute("left"))
                {
                    float pL = EvaluateAndScale(element.Position.XmlElement.GetAttribute("left"), item, selected, column);
                    // don't offset right/left adjustments viewed in preview mode (title/subtitle)
                    if (!element.IsTitle && !element.IsSubtitle)
                    {
                        pL += agenda.Left;
                        // Mirrors the left edge in the layout area, with the shape width already
                        // applied.
                        if (agenda.Layout.Settings.RightToLeft)
                        {
                            pL = (agenda.Layout.Position.Left + agenda.Layout.Position.Right) - pL - shp.Width;
                        }
                    }
                    if (Math.Abs(pL - shp.Left) > 0.01)
                    {
                        shp.Left = pL;
                        dimensionsChanged = true;
                    }
                }
                else if (element.Position.XmlElement.HasAttribute("right"))
                {
                    float pR = EvaluateAndScale(element.Position.XmlElement.GetAttribute("right"), item, selected, column);
                    // don't offset right/left adjustments viewed in preview mode (title/subtitle)
                    if (!element.IsTitle && !element.IsSubtitle)
                    {
                        pR += agenda.Left;
                        if (agenda.Layout.Settings.RightToLeft)
                        {
                            pR = (agenda.Layout.Position.Left + agenda.Layout.Position.Right) - pR + shp.Width;
                        }
                    }
                    if (Math.Abs(pR - (shp.Left + shp.Width)) > 0.01)
                    {
                        shp.Left = pR - shp.Width;
                        dimensionsChanged = true;
                    }
                }
                if (element.Position.XmlElement.HasAttribute("top"))
                {
                    float pT = EvaluateAndScale(element.Position.XmlElement.GetAttribute("top"), item, selected, column);
                    // don't offset top/bottom adjustments viewed in preview mode (title/subtitle)
                    if (!element.IsTitle && !element.IsSubtitle)
                    {
                        // Layout-level elements, with no item, are offset from the agenda top; row
                        // elements are offset from the row top passed in.
                        pT += item == null ? agenda.Top : itemTop;
                    }
                    if (Math.Abs(pT - shp.Top) > 0.01)
                    {
                        shp.Top = pT;
                        dimensionsChanged = true;
                    }
                }
                else if (element.Position.XmlElement.HasAttribute("bottom"))
                {
                    float pB = EvaluateAndScale(element.Position.XmlElement.GetAttribute("bottom"), item, selected, column);
                    // don't offset top/bottom adjustments viewed in preview mode (title/subtitle)
                    if (!element.IsTitle && !element.IsSubtitle)
                    {
                        pB += item == null ? agenda.Top : itemTop;
                    }
                    if (Math.Abs(pB - (shp.Top + shp.Height)) > 0.01)
                    {
                        shp.Top = pB - shp.Height;
                        dimensionsChanged = true;
                    }
                }
                // Geometry changes are written into the shape's tags again, without new text.
                if (dimensionsChanged)
                {
                    Tags grTags = shp.Tags;
                    AgendaWizardHelpers.TagElement(shp, grTags, null);
                    Marshal.ReleaseComObject(grTags);
                }
                if (element.Position.Rotation != 0) shp.Rotation = element.Position.Rotation;
                // Flipping toggles the state, so it is applied only when the current state differs
                // from the requested one.
                if (element.Position.HorizontalFlip && shp.HorizontalFlip == MsoTriState.msoFalse || element.Position.HorizontalFlip == false && shp.HorizontalFlip == MsoTriState.msoTrue)
                    shp.Flip(MsoFlipCmd.msoFlipHorizontal);
                if (element.Position.VerticalFlip && shp.VerticalFlip == MsoTriState.msoFalse || element.Position.VerticalFlip == false && shp.VerticalFlip == MsoTriState.msoTrue)
                    shp.Flip(MsoFlipCmd.msoFlipVertical);
            }
            if (element.BringToFront)
                shp.ZOrder(MsoZOrderCmd.msoSendToBack);
        }

        /// <summary>
        /// Takes a dynamic fill so one routine serves both the PowerPoint and the Office fill
        /// objects. Visible fills become a two-color gradient when a back color exists, a one-color
        /// gradient when a degree exists, or solid otherwise. Invisible fills are made solid where
        /// possible and then hidden.
        /// </summary>
        void FormatFill(dynamic ff, XmlElement xFill)
        {
            // Captured before any change, so the color assignment knows whether the fill was solid
            // on arrival.
            bool notSolid = (MsoFillType)ff.Type != MsoFillType.msoFillSolid;
            if (FileHelpers.ParseBool(xFill.GetAttribute("visible"), false))
            {
                // A gradient needs both style and variant; without a back color or a degree no
                // gradient is applied and the fill type stays as it was.
                if (xFill.HasAttribute("gradientStyle") && xFill.HasAttribute("gradientVariant"))
                {
                    if (xFill.HasAttribute("backColor"))
                    {
                        ff.TwoColorGradient((MsoGradientStyle)FileHelpers.ParseInt(xFill.GetAttribute("gradientStyle")), FileHelpers.ParseInt(xFill.GetAttribute("gradientVariant")));
                        ColorFormat bCFormat = ff.BackColor;
                        FormatHelpers.AssignColor(bCFormat, xFill.GetAttribute("backColor"));
                        Marshal.ReleaseComObject(bCFormat);
                    }
                    else if (xFill.HasAttribute("gradientDegree"))
                        ff.OneColorGradient((MsoGradientStyle)FileHelpers.ParseInt(xFill.GetAttribute("gradientStyle")), FileHelpers.ParseInt(xFill.GetAttribute("gradientVariant")), FileHelpers.ParseFloat(xFill.GetAttribute("gradientDegree")));
                }
                else if (notSolid)
                    ff.Solid();

                if (xFill.HasAttribute("foreColor"))
                {
                    ColorFormat fCFormat = ff.ForeColor;
                    FormatHelpers.AssignColor(fCFormat, xFill.GetAttribute("foreColor"), null, notSolid);
                    Marshal.ReleaseComObject(fCFormat);
                }
                if (xFill.HasAttribute("transparency"))
                    ff.Transparency = FileHelpers.ParseFloat(xFill.GetAttribute("transparency"), 0);
                ff.Visible = MsoTriState.msoTrue;
            }
            else
            {
                // Making the fill solid can fail on some shapes; the failure is ignored so that
                // hiding still happens.
                try { ff.Solid(); } catch { }
                ff.Visible = MsoTriState.msoFalse;
            }
        }

        /// <summary>
        /// Applies a line description through a dynamic object, so it serves both shape lines and
        /// font outlines. Lines are hidden unless visible parses as true.
        /// </summary>
        void FormatLine(dynamic lf, XmlElement xLine, Shape shp = null)
        {
            if (FileHelpers.ParseBool(xLine.GetAttribute("visible"), false))
            {
                if (xLine.HasAttribute("weight"))
                    lf.Weight = FileHelpers.ParseFloat(xLine.GetAttribute("weight"), 0.75f);
                if (xLine.HasAttribute("style"))
                    lf.Style = (MsoLineStyle)FileHelpers.ParseInt(xLine.GetAttribute("style"), 1);
                if (xLine.HasAttribute("dashStyle"))
                    lf.DashStyle = (MsoLineDashStyle)FileHelpers.ParseInt(xLine.GetAttribute("dashStyle"), 1);
                // Arrowheads are applied only with a shape given that is a connector; font
                // outlines and plain shapes skip them.
                if (shp != null && shp.Connector == MsoTriState.msoTrue)
                {
                    if (xLine.HasAttribute("beginArrowheadStyle"))
                        lf.BeginArrowheadStyle = (MsoArrowheadStyle)FileHelpers.ParseInt(xLine.GetAttribute("beginArrowheadStyle"), 1);
                    if (xLine.HasAttribute("endArrowheadStyle"))
                        lf.EndArrowheadStyle = (MsoArrowheadStyle)FileHelpers.ParseInt(xLine.GetAttribute("endArrowheadStyle"), 1);
                    if (xLine.HasAttribute("beginArrowheadWidth"))
                        lf.BeginArrowheadWidth = (MsoArrowheadWidth)FileHelpers.ParseInt(xLine.GetAttribute("beginArrowheadWidth"), 2);
                    if (xLine.HasAttribute("endArrowheadWidth"))
                        lf.EndArrowheadWidth = (MsoArrowheadWidth)FileHelpers.ParseInt(xLine.GetAttribute("endArrowheadWidth"), 2);
                    if (xLine.HasAttribute("beginArrowheadLength"))
                        lf.BeginArrowheadLength = (MsoArrowheadLength)FileHelpers.ParseInt(xLine.GetAttribute("beginArrowheadLength"), 2);
                    if (xLine.HasAttribute("endArrowheadLength"))
                        lf.EndArrowheadLength = (MsoArrowheadLength)FileHelpers.ParseInt(xLine.GetAttribute("endArrowheadLength"), 2);
                }
                if (xLine.HasAttribute("foreColor"))
                {
                    string foreColor = xLine.GetAttribute("foreColor");
                    dynamic lfForeColor = lf.ForeColor;
                    // An HTML color is converted to RGB, and anything else is read as a theme
                    // color index with 1 as the fallback.
                    if (telteZo.Helpers.ColorHelpers.IsHtml(foreColor))
                        lfForeColor.RGB = telteZo.Helpers.ColorHelpers.ToRgb(telteZo.Helpers.ColorHelpers.FromHtml(foreColor));
                    else
                        lfForeColor.ObjectThemeColor = (MsoThemeColorIndex)FileHelpers.ParseInt(foreColor, 1);
                    Marshal.ReleaseComObject(lfForeColor);
                }
                if (xLine.HasAttribute("transparency"))
                    lf.Transparency = FileHelpers.ParseFloat(xLine.GetAttribute("transparency"), 0);
                lf.Visible = MsoTriState.msoTrue;
            }
            else
                lf.Visible = MsoTriState.msoFalse;
        }

        #endregion

        #region Evaluation

        /// <summary>
        /// Measures text on a temporary rectangle on the separating scratch slide. The standard
        /// formatting is applied first and the element's own second, so the element overrides it,
        /// both at scale 1 and with the agenda font size. The shape is hidden, so FormatElement
        /// fits it to the text and the returned size is the text's natural size.
        /// </summary>
        SizeF GetElementSize(string text, Element element, AgendaItem item, bool selected)
        {
            Shapes eeShapes = tempSlides[AgendaSlideType.SeparatingSlide].Shapes;
            Shape eeShape = eeShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 1, 1);
            eeShape.Visible = MsoTriState.msoFalse;
            TextFrame2 eeTextFrame = eeShape.TextFrame2;
            Microsoft.Office.Core.TextRange2 eeTextRange = eeTextFrame.TextRange;
            eeTextRange.Text = text;
            FormatElement(eeShape, layout.Standard, agenda.FontSize, 1, item, selected);
            FormatElement(eeShape, element, agenda.FontSize, 1, item, selected);
            // Read before deletion; the sizes are in unscaled points.
            SizeF size = new SizeF(eeShape.Width, eeShape.Height);
            eeShape.Delete();
            Marshal.ReleaseComObject(eeTextRange);
            Marshal.ReleaseComObject(eeTextFrame);
            Marshal.ReleaseComObject(eeShape);
            Marshal.ReleaseComObject(eeShapes);
            return size;
        }

        /// <summary>
        /// Replaces the % tokens in an element's value with item and agenda data. Item numbers use
        /// the element's per-level formats when present, with the last format reused for deeper
        /// levels. Without an item the item tokens become empty, and the agenda name, title and
        /// subtitle are filled in either way.
        /// </summary>
        string Evaluate(Element element, AgendaItem item)
        {
            string text = element.Value;
            if (item != null)
            {
                if (element.ItemNoFormats.Length > 0)
                {
                    int level = item.Level;
                    // Level 1 takes the first format. For example with two formats, a level 3 item
                    // uses the second, which is the last one.
                    string format = level - 1 < element.ItemNoFormats.Length ? element.ItemNoFormats[level - 1] : element.ItemNoFormats.Last();
                    text = text.Replace("%itemNoString%", item.Agenda.FormatItemNo(format, item.ItemNos));
                }
                else
                    text = text.Replace("%itemNoString%", item.ItemNoString);
                text = text.Replace("%itemNo%", item.OldItemNo.ToString());
                text = text.Replace("%subItemNo%", item.OldSubItemNo.ToString());
                text = text.Replace("%topic%", item.Topic);
                text = text.Replace("%responsible%", item.Responsible);
                text = text.Replace("%freeColumn%", item.FreeColumn);
                text = text.Replace("%timeSlot%", item.TimeSlot);
                text = text.Replace("%duration%", item.Duration.ToString());
                text = text.Replace("%pageNo%", item.PageNoString);
            }
            else
            {
                text = text.Replace("%itemNoString%", "");
                text = text.Replace("%itemNo%", "");
                text = text.Replace("%subItemNo%", "");
                text = text.Replace("%topic%", "");
                text = text.Replace("%responsible%", "");
                text = text.Replace("%freeColumn%", "");
                text = text.Replace("%timeSlot%", "");
                text = text.Replace("%pageNo%", "");
            }
            text = text.Replace("%agendaName%", agenda.Name);
            text = text.Replace("%agendaTitle%", agenda.Title);
            text = text.Replace("%agendaSubtitle%", agenda.Subtitle);
            return text;
        }

        /// <summary>
        /// Evaluates a layout expression. Known variable names are replaced by their numeric
        /// values, and DataTable.Compute does the arithmetic. For example with item height 40 and
        /// scale 0.5, "itemHeight/2" becomes "20/2" and returns 10. An empty expression returns 0
        /// without evaluation.
        /// </summary>
        float EvaluateAndScale(string expression, AgendaItem item = null, bool selected = false, Column column = null)
        {
            if (expression == "") return 0;
            if (agenda != null)
            {
                // Names are replaced in this order as plain substrings, so a name that is the
                // prefix of another must come after it; topicLeftSpacing, for instance, is
                // replaced before topicLeft.
                ParseVariable(ref expression, "fontSize", agenda.FontSize);
                ParseVariable(ref expression, "scale", agenda.Scale);
                ParseVariable(ref expression, "fontScale", agenda.FontScale);
                ParseVariable(ref expression, "slideWidth", agenda.SlideWidth);
                ParseVariable(ref expression, "slideHeight", agenda.SlideHeight);
                ParseVariable(ref expression, "areaLeft", agenda.Layout.Position.Left);
                ParseVariable(ref expression, "areaTop", agenda.Layout.Position.Top);
                ParseVariable(ref expression, "areaRight", agenda.Layout.Position.Right);
                ParseVariable(ref expression, "areaBottom", agenda.Layout.Position.Bottom);
                ParseVariable(ref expression, "areaWidth", agenda.Layout.Position.Width);
                ParseVariable(ref expression, "areaHeight", agenda.Layout.Position.Height);
                ParseVariable(ref expression, "agendaLeft", agenda.Left);
                ParseVariable(ref expression, "agendaTop", agenda.Top);
                ParseVariable(ref expression, "agendaRight", agenda.Right);
                ParseVariable(ref expression, "agendaBottom", agenda.Bottom);
                // Agenda, heading and column variables are already multiplied by the scale, so
                // callers must not scale the result again.
                ParseVariable(ref expression, "agendaWidth", agenda.Width * agenda.Scale);
                ParseVariable(ref expression, "agendaHeight", agenda.Height * agenda.Scale);
                ParseVariable(ref expression, "headingHeight", agenda.HeadingHeight * agenda.Scale);
                ParseVariable(ref expression, "headingBottomSpacing", agenda.HeadingBottomSpacing * agenda.Scale);
                ParseVariable(ref expression, "itemNoLeftSpacing", agenda.Columns[Field.ItemNo].LeftSpacing * agenda.Scale);
                ParseVariable(ref expression, "itemNoWidth", agenda.Columns[Field.ItemNo].Width * agenda.Scale);
                ParseVariable(ref expression, "itemNoRightSpacing", agenda.Columns[Field.ItemNo].RightSpacing * agenda.Scale);
                ParseVariable(ref expression, "itemNoLeft", agenda.Columns[Field.ItemNo].Left * agenda.Scale);
                ParseVariable(ref expression, "columnsLeftSpacing", agenda.Columns.LeftSpacing * agenda.Scale);
                ParseVariable(ref expression, "columnsRightSpacing", agenda.Columns.RightSpacing * agenda.Scale);
                ParseVariable(ref expression, "topicLeftSpacing", agenda.Columns[Field.Topic].LeftSpacing * agenda.Scale);
                ParseVariable(ref expression, "topicWidth", agenda.Columns[Field.Topic].Width * agenda.Scale);
                ParseVariable(ref expression, "topicRightSpacing", agenda.Columns[Field.Topic].RightSpacing * agenda.Scale);
                ParseVariable(ref expression, "topicLeft", agenda.Columns[Field.Topic].Left * agenda.Scale);
                ParseVariable(ref expression, "responsibleLeftSpacing", agenda.Columns[Field.Responsible].LeftSpacing * agenda.Scale);
                ParseVariable(ref expression, "responsibleWidth", agenda.Columns[Field.Responsible].Width * agenda.Scale);
                ParseVariable(ref expression, "responsibleRightSpacing", agenda.Columns[Field.Responsible].RightSpacing * agenda.Scale);
                ParseVariable(ref expression, "responsibleLeft", agenda.Columns[Field.Responsible].Left * agenda.Scale);
                ParseVariable(ref expression, "freeColumnLeftSpacing", agenda.Columns[Field.FreeColumn].LeftSpacing * agenda.Scale);
                ParseVariable(ref expression, "freeColumnWidth", agenda.Columns[Field.FreeColumn].Width * agenda.Scale);
                ParseVariable(ref expression, "freeColumnRightSpacing", agenda.Columns[Field.FreeColumn].RightSpacing * agenda.Scale);
                ParseVariable(ref expression, "freeColumnLeft", agenda.Columns[Field.FreeColumn].Left * agenda.Scale);
                ParseVariable(ref expression, "timeSlotLeftSpacing", agenda.Columns[Field.TimeSlot].LeftSpacing * agenda.Scale);
                ParseVariable(ref expression, "timeSlotWidth", agenda.Columns[Field.TimeSlot].Width * agenda.Scale);
                ParseVariable(ref expression, "timeSlotRightSpacing", agenda.Columns[Field.TimeSlot].RightSpacing * agenda.Scale);
                ParseVariable(ref expression, "timeSlotLeft", agenda.Columns[Field.TimeSlot].Left * agenda.Scale);
                ParseVariable(ref expression, "pageNoLeftSpacing", agenda.Columns[Field.PageNo].LeftSpacing * agenda.Scale);
                ParseVariable(ref expression, "pageNoWidth", agenda.Columns[Field.PageNo].Width * agenda.Scale);
                ParseVariable(ref expression, "pageNoRightSpacing", agenda.Columns[Field.PageNo].RightSpacing * agenda.Scale);
                ParseVariable(ref expression, "pageNoLeft", agenda.Columns[Field.PageNo].Left * agenda.Scale);
            }
            // Item variables exist only when an item is given; itemTopSpacing and
            // itemBottomSpacing use the unselected values.
            if (item != null)
            {
                ParseVariable(ref expression, "level", item.Level);
                ParseVariable(ref expression, "itemHeight", (selected ? item.HeightSelected : item.Height) * agenda.Scale);
                ParseVariable(ref expression, "itemSingleHeight", (selected ? item.SingleHeightSelected : item.SingleHeight) * agenda.Scale);
                ParseVariable(ref expression, "itemTopSpacing", item.TopSpacing * agenda.Scale);
                ParseVariable(ref expression, "itemBottomSpacing", item.BottomSpacing * agenda.Scale);
                ParseVariable(ref expression, "itemTotalHeight", item.TotalHeight * agenda.Scale);
            }
            if (column != null)
            {
                ParseVariable(ref expression, "columnWidth", column.Width * agenda.Scale);
                ParseVariable(ref expression, "columnLeft", column.Left * agenda.Scale);
                ParseVariable(ref expression, "columnLeftSpacing", column.LeftSpacing * agenda.Scale);
                ParseVariable(ref expression, "columnRightSpacing", column.RightSpacing * agenda.Scale);
                ParseVariable(ref expression, "columnIndent", column.Indent * agenda.Scale);
            }
            // Only EvaluateException is caught, logged and turned into 0; any other exception from
            // Compute propagates to the caller.
            using (DataTable dt = new DataTable())
            {
                try
                {
                    return Convert.ToSingle(dt.Compute(expression, null));
                }
                catch (EvaluateException ex)
                {
                    UiHelpers.LogError(ex);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive replacement with invariant formatting, so decimals always use
        /// '.', which the expression evaluator parses.
        /// </summary>
        void ParseVariable(ref string expression, string variable, float value)
        {
            expression = expression.Replace(variable, value.ToString(CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
