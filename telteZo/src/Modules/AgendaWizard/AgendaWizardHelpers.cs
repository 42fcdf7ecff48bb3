/*
 * Keeps agenda wizard output in a PowerPoint presentation consistent through COM interop, with
 * tags on the presentation, slides and shapes as the shared state. TagElement records each
 * generated shape's text and geometry, and CheckForManualChanges compares shapes against those
 * records. UpdatePageNumbers refreshes page-number fields, resolving slide ids with FindSlideById.
 * The public UpdateIndicators reads agenda XML from a presentation tag, builds Agenda and Layout
 * objects and hands them to a private slide walk that adds, refreshes or removes indicators on the
 * slides that follow each agenda slide. Progress and breadcrumb text is rebuilt segment by segment
 * through GetOrInsertAfter and GetOrInsertBefore.
 */
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.AgendaWizard;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using telteZo.Modules.FormatWizard;
using System.Security.Policy;

namespace telteZo.Modules.AgendaWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    /// <summary>
    /// The class keeps no mutable fields. State between calls lives in PowerPoint tags and in the
    /// Agenda objects passed in, and COM objects are released explicitly as soon as they are no
    /// longer needed.
    /// </summary>
    public static class AgendaWizardHelpers
    {
        /// <summary>
        /// Tag name that marks a shape as an indicator. Its value is the id of the layout element
        /// that produced the shape, or "1" when that id is not 36 characters long.
        /// </summary>
        private const string RENDAVO_INDICATOR_TAG = "rendavo_agendawizard_indicator";

        /// <summary>
        /// Supplies the display names for the sizing mode and time format catalogs by resource key,
        /// so the names follow the resource set in use.
        /// </summary>
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.AgendaWizard.AgendaWizardHelpers));

        #region public members
        #region getter-only properties
        /// <summary>
        /// returns a catalog of all avaliable options for the SizingMode setting
        /// </summary>
        public static Dictionary<SizingModeId, SizingMode> SizingModes
        {
            get
            {
                // A new dictionary is built on every read, so a caller may change the returned
                // catalog without affecting other callers. It has two entries keyed by id, each
                // carrying its name from resources.
                Dictionary<SizingModeId, SizingMode> catalog = new Dictionary<SizingModeId, SizingMode>();

                SizingMode fitToSlide = new SizingMode(resources.GetString("SizingMode_FitToSlide"), SizingModeId.FitToSlide);
                SizingMode autoCollapse = new SizingMode(resources.GetString("SizingMode_AutoCollapse"), SizingModeId.AutoCollapse);

                catalog.Add(fitToSlide.Id, fitToSlide);
                catalog.Add(autoCollapse.Id, autoCollapse);

                return catalog;
            }
        }

        /// <summary>
        /// returns a catalog of all avaliable options for the TimeFormat setting
        /// </summary>
        public static Dictionary<TimeFormatId, TimeFormat> TimeFormats
        {
            get
            {
                // Same pattern as SizingModes: a new dictionary on every read, with three entries
                // keyed by id.
                Dictionary<TimeFormatId, TimeFormat> catalog = new Dictionary<TimeFormatId, TimeFormat>();

                TimeFormat twentyfourHours = new TimeFormat(resources.GetString("TimeFormat_TwentyfourHours"), TimeFormatId.TwentyfourHours);
                TimeFormat twelveHours = new TimeFormat(resources.GetString("TimeFormat_TwelveHours"), TimeFormatId.TwelveHours);
                TimeFormat minutes = new TimeFormat(resources.GetString("TimeFormat_Minutes"), TimeFormatId.Minutes);

                catalog.Add(twentyfourHours.Id, twentyfourHours);
                catalog.Add(twelveHours.Id, twelveHours);
                catalog.Add(minutes.Id, minutes);

                return catalog;
            }
        }
        #endregion

        #region static methods
        /// <summary>
        /// Maps a lowercase keyword to Field by exact, case-sensitive matching. Any other text,
        /// including null, gives Field.Unknown instead of throwing; for example "timeslot" gives
        /// TimeSlot, while "TimeSlot" gives Unknown.
        /// </summary>
        public static Field ParseField(string text)
        {
            switch (text)
            {
                case "itemno":
                    return Field.ItemNo;
                case "topic":
                    return Field.Topic;
                case "responsible":
                    return Field.Responsible;
                case "freecolumn":
                    return Field.FreeColumn;
                case "timeslot":
                    return Field.TimeSlot;
                case "pageno":
                    return Field.PageNo;
                default:
                    return Field.Unknown;
            }
        }

        /// <summary>
        /// Matches case-sensitively like ParseField, but falls back to AutoShape rather than to an
        /// unknown value. Any unrecognized or null type string is therefore treated as an ordinary
        /// shape.
        /// </summary>
        public static ElementType ParseElementType(string text)
        {
            switch (text)
            {
                case "textbox":
                    return ElementType.TextBox;
                case "line":
                    return ElementType.Line;
                case "picture":
                    return ElementType.Picture;
                default:
                    return ElementType.AutoShape;
            }
        }

        /// <summary>
        /// Returns a Slide that the caller must release, or null when the id is blank, nothing
        /// matches, or any COM or parse error occurs; the outer catch swallows those errors. For
        /// example "256" is looked up as native slide id 256, while a 36-character id is found by
        /// scanning slide tags.
        /// </summary>
        public static Slide FindSlideById(Presentation ppt, string slideId)
        {
            if (string.IsNullOrWhiteSpace(slideId))
                return null;

            Slides slds = null;
            try
            {
                slds = ppt.Slides;

                // Ids shorter than 36 characters are numeric native slide ids; longer ones are
                // matched against the rendavo_slideID tag.
                if (slideId.Length < 36)
                {
                    // Just for backward compat.
                    return slds.FindBySlideID(int.Parse(slideId));
                }
                else
                {
                    // Each slide in the loop is released unless it is the one returned.
                    // returnCalled tells the finally block to leave the match alive, because
                    // ownership passes to the caller.
                    foreach (Slide sld in slds)
                    {
                        Tags tgs = null;
                        bool returnCalled = false;
                        try
                        {
                            tgs = sld.Tags;
                            // The comparison is ordinal and exact, so only a slide whose tag holds
                            // exactly this id is returned.
                            if (tgs["rendavo_slideID"] == slideId)
                            {
                                returnCalled = true;
                                return sld;
                            }
                        }
                        finally
                        {
                            if (tgs != null) Marshal.ReleaseComObject(tgs);
                            if (!returnCalled)
                                Marshal.ReleaseComObject(sld);
                        }
                    }
                }
            }
            catch { }
            finally
            {
                // The collection is also released on the early return from inside the loop,
                // because finally runs on return.
                if (slds != null) Marshal.ReleaseComObject(slds);
            }
            return null;
        }

        /// <summary>
        /// Records in the shape's tags what CheckForManualChanges later compares against: the
        /// content with a "/" prefix, and the geometry as "Left/Top/Width/Height". A null content
        /// leaves the content tag alone, an empty one removes it, and a tag is written only when
        /// its value differs. For example content "Budget" is stored as "/Budget", and a shape at
        /// 10, 20.5, 300, 40 is stored as "10/20.5/300/40".
        /// </summary>
        public static void TagElement(Shape shp, Tags tgs, string content = null)
        {
            // Elements that don't need to regenerate their content will skip the regeneration step.
            // So the only way we can identify manual change on their content is to put the original
            // content in a tag.
            string contentOld = tgs["rendavo_agendaWizard_content"];
            if (content != null)
            {
                if (content.Length > 0)
                {
                    // The stored value is compared in its prefixed form, so an unchanged content
                    // tag is not written again.
                    if (contentOld != "/" + content)
                        tgs.Add("rendavo_agendaWizard_content", "/" + content);
                }
                else if (contentOld.Length > 0)
                {
                    tgs.Delete("rendavo_agendaWizard_content");
                }
            }

            // Elements will regenerate their content in most cases. But if previous regeneration
            // failed, we need to detect manual changes on properties.
            string propertiesOld = tgs["rendavo_agendaWizard_properties"];
            // Invariant culture keeps the decimal point a dot on every system. The same geometry
            // therefore always gives the same string, and the comparison in CheckForManualChanges
            // does not depend on locale settings.
            string pProperties = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}", shp.Left.ToString(CultureInfo.InvariantCulture), shp.Top.ToString(CultureInfo.InvariantCulture), shp.Width.ToString(CultureInfo.InvariantCulture), shp.Height.ToString(CultureInfo.InvariantCulture));
            if (propertiesOld != pProperties)
                tgs.Add("rendavo_agendaWizard_properties", pProperties);
        }

        /// <summary>
        /// Runs only when the presentation carries the updatePageNumbers tag. On each slide that
        /// has a rendavo_slideID tag, it rewrites every shape whose agenda-wizard tag has the form
        /// "item_&lt;id&gt;_PageNo" with the page number of the referenced slide, formatted by
        /// AgendaItem.PageNoToString. It then re-tags the shape so the new text is not taken for a
        /// manual change.
        /// </summary>
        public static void UpdatePageNumbers(Presentation ppt)
        {
            Tags tgs = ppt.Tags;
            string updatePageNumbers = tgs["rendavo_agendaWizard_updatePageNumbers"];
            Marshal.ReleaseComObject(tgs);

            if (string.IsNullOrEmpty(updatePageNumbers))
                return;

            PageSetup ps = ppt.PageSetup;
            // Page numbers honour the presentation's starting number, so a slide's index and its
            // displayed number can differ.
            int firstSlideNumber = ps.FirstSlideNumber;
            Marshal.ReleaseComObject(ps);

            // Caches page numbers by slide id, so a slide referenced by several page-number shapes
            // is searched for only once. Ids that cannot be found are not cached and are looked up
            // again each time.
            Dictionary<string, int> pageNumbers = new Dictionary<string, int>();

            Slides slds = ppt.Slides;
            foreach (Slide sld in slds)
            {
                Tags tgsSld = null;
                try
                {
                    // Tag access is wrapped so that a failing slide is skipped instead of aborting
                    // the whole update.
                    tgsSld = sld.Tags;
                }
                catch { }
                if (tgsSld != null)
                {
                    if (tgsSld["rendavo_slideID"].Length > 0)
                    {
                        // slides processed by rendavo may be indexed
                        Shapes shps = sld.Shapes;
                        foreach (Shape shp in shps)
                        {
                            Tags tgsShp = null;
                            try
                            {
                                tgsShp = shp.Tags;
                            }
                            catch { }
                            if (tgsShp != null)
                            {
                                string ele = tgsShp["rendavo_agendaWizard"];
                                // Ordinal comparisons keep the tag matching independent of
                                // culture.
                                if (ele.StartsWith("item_", StringComparison.Ordinal) && ele.EndsWith("_PageNo", StringComparison.Ordinal))
                                {
                                    var format = tgsShp["rendavo_agendaWizard_pageNoFormat"];
                                    // The tag is "item_" plus a 36-character id plus "_PageNo", 48
                                    // characters in all, so the 36 characters from position 5 hold
                                    // the id. A tag of 40 characters or fewer yields an empty id;
                                    // FindSlideById answers that with null, which leaves pageNo at
                                    // -1.
                                    string slideId = ele.Length > 40 ? ele.Substring(5, 36) : "";

                                    int pageNo = -1;
                                    if (pageNumbers.ContainsKey(slideId))
                                    {
                                        pageNumbers.TryGetValue(slideId, out pageNo);
                                    }
                                    else
                                    {
                                        Slide sldRef = FindSlideById(ppt, slideId);
                                        if (sldRef != null)
                                        {
                                            // With FirstSlideNumber 1 and the target at index 5
                                            // the page number is 5; with FirstSlideNumber 0 it is
                                            // 4.
                                            pageNo = firstSlideNumber + sldRef.SlideIndex - 1;
                                            pageNumbers.Add(slideId, pageNo);
                                            Marshal.ReleaseComObject(sldRef);
                                        }
                                    }

                                    TextFrame tf = null;
                                    try
                                    {
                                        tf = shp.TextFrame;
                                    }
                                    catch { }
                                    if (tf != null)
                                    {
                                        TextRange tr = tf.TextRange;
                                        // If the target slide is missing, the text is cleared and
                                        // TagElement receives an empty content, which removes the
                                        // stored content tag. An empty page field is then not
                                        // reported as a manual change later.
                                        if (pageNo > -1)
                                        {
                                            string text = AgendaItem.PageNoToString(pageNo, format);
                                            if (tr.Text != text)
                                                tr.Text = text;
                                            // Tagging uses the text read back from the range
                                            // rather than the formatted string, so the stored
                                            // value matches what CheckForManualChanges will read.
                                            TagElement(shp, tgsShp, tr.Text);
                                        }
                                        else
                                        {
                                            if (tr.Text != "")
                                                tr.Text = "";
                                            TagElement(shp, tgsShp, "");
                                        }
                                        Marshal.ReleaseComObject(tr);
                                        Marshal.ReleaseComObject(tf);
                                    }
                                }
                                Marshal.ReleaseComObject(tgsShp);
                            }
                            Marshal.ReleaseComObject(shp);
                        }
                        Marshal.ReleaseComObject(shps);
                    }
                    Marshal.ReleaseComObject(tgsSld);
                }
                Marshal.ReleaseComObject(sld);
            }
            Marshal.ReleaseComObject(slds);
        }

        #region indicators
        /// <summary>
        /// Walks every slide in order and carries state from one slide to the next. An agenda slide
        /// whose agenda has indicator templates switches indicators on, and the topic slides after
        /// it get indicators for that agenda item. A backup slide, or an agenda without templates,
        /// switches them off, and indicators on slides outside an active run are removed. At the
        /// end, the presentation tag records whether any agenda produced indicators, which decides
        /// whether the public overload runs again without force.
        /// </summary>
        private static void UpdateIndicators(Presentation ppt, List<Agenda> agendas)
        {
            Slides slds = null;
            Tags presTags = null;
            try
            {
                slds = ppt.Slides;
                presTags = ppt.Tags;

                // Collect all agenda items that should have the agenda indicators
                List<AgendaItem> items = agendas.SelectMany(a => a.AgendaItems).Where(i => i.GenerateAgendaSlide).ToList();

                // Update the Item no. of all items of all agendas
                agendas.ForEach(a => a.UpdateItemNumbers());

                // Update the native Ids of sldIds of all agendas
                foreach (Agenda a in agendas)
                {
                    // Each item gets the native id of its agenda slide, which Progress indicators
                    // later use as a link target. Items whose slide is not found keep their
                    // previous SlideId.
                    foreach (AgendaItem i in a.AgendaItems)
                    {
                        Slide sld = FindSlideById(ppt, i.AgendaSlideId);
                        if (sld != null)
                        {
                            i.SlideId = sld.SlideID;
                            Marshal.ReleaseComObject(sld);
                        }
                    }
                    a.UpdateNativeSlideIds(ppt);
                }

                // These values survive from slide to slide and form the walk's state.
                // generateIndicator only ever changes to true and is read after the loop.
                AgendaItem lastAgendaItem = null;
                List<Indicator> indicatorTemplates = null;
                bool generateIndicator = false;
                bool uiIsActive = false;
                // PowerPoint collections are 1-based, so the loop runs from 1 to Count.
                for (int i = 1; i <= slds.Count; i++)
                {
                    Slide sld = null;
                    Shapes shps = null;
                    Tags sldTags = null;
                    // Holds the indicator shapes found on this slide, keyed by element id. Entries
                    // still here are released in the finally block; entries that the update code
                    // removes become that code's responsibility.
                    Dictionary<string, Shape> indicatorShapes = new Dictionary<string, Shape>();
                    try
                    {
                        sld = slds[i];
                        // The shape loop below counts down from Count because shapes may be
                        // deleted inside it, and deleting from the end keeps the lower indices
                        // valid.
                        shps = sld.Shapes;

                        // Collect all indicator shapes on the current slide
                        for (int j = shps.Count; j > 0; j--)
                        {
                            Shape shp = null;
                            Tags shpTags = null;
                            try
                            {
                                shp = shps[j];
                                shpTags = shp.Tags;
                                // Only the first shape with a given 36-character tag value is
                                // kept. An empty value means the shape is not an indicator. A
                                // repeated id, or a value of any other length such as "1", gets
                                // the shape deleted on the spot.
                                string tag = shpTags[RENDAVO_INDICATOR_TAG];

                                // Don't record shapes that are not indicators
                                if (tag == "")
                                {
                                    // Released here because shapes that are not indicators are not
                                    // stored anywhere else.
                                    Marshal.ReleaseComObject(shp);
                                    continue;
                                }

                                // If the tag is an id, we accept it
                                if (tag.Length == 36 && !indicatorShapes.ContainsKey(tag))
                                    indicatorShapes.Add(tag, shp);
                                else
                                {
                                    // this shape is not an indicator of an AgendaWizard
                                    // or is not unique
                                    shp.Delete();
                                    Marshal.ReleaseComObject(shp);
                                }
                            }
                            finally
                            {
                                // Only the tag object is released here; the shapes that were kept
                                // stay alive in the dictionary.
                                if (shpTags != null)
                                    Marshal.ReleaseComObject(shpTags);
                            }
                        }

                        sldTags = sld.Tags;
                        string slideId = sldTags["RENDAVO_SLIDEID"];
                        AgendaItem item = null;
                        // A slide without the id tag leaves item null and the state unchanged, so
                        // the branch below treats it as a topic slide or a backup slide, or leaves
                        // it alone.
                        if (!string.IsNullOrWhiteSpace(slideId))
                        {
                            // Only items that generate their own agenda slide are searched, so an
                            // agenda slide of any other item does not start or end a run.
                            item = items.FirstOrDefault(itm => itm.AgendaSlideId == slideId);
                            if (item != null)
                            {
                                // Templates are remembered even when the agenda has indicators
                                // turned off, so that later cleaning knows which title patterns to
                                // strip.
                                indicatorTemplates = item.Agenda.Layout.Indicators;
                                if (item.Agenda.CreateIndicators && indicatorTemplates != null && indicatorTemplates.Count > 0)
                                {
                                    generateIndicator = true;
                                    uiIsActive = true;
                                }
                                else
                                {
                                    uiIsActive = false;
                                    lastAgendaItem = null;
                                }
                            }
                        }

                        // Example run: the agenda slide for item 2 switches the state on, and the
                        // two topic slides after it get indicators for item 2. The agenda slide
                        // for item 3 then applies to the next topic slide. A backup slide switches
                        // the state off, and every remaining slide is cleaned.
                        if (uiIsActive)
                        {
                            if (item != null)
                            {
                                // this is an agenda slide
                                lastAgendaItem = item;
                            }
                            else if (agendas.Any(a => !string.IsNullOrWhiteSpace(a.BackupSlideId) && a.BackupSlideId == slideId))
                            {
                                // this is a backup slide
                                uiIsActive = false;
                                // Forgetting the last item means no later slide can reuse it until
                                // another agenda slide is met.
                                lastAgendaItem = null;
                            }
                            else if (lastAgendaItem != null)
                            {
                                // this is a topic slide
                                dynamic customLayout = sld.CustomLayout;
                                // The custom layout is read as dynamic, and its name is matched
                                // against each template's LayoutPattern. The first matching
                                // template wins; a slide whose layout matches none has its
                                // indicators removed.
                                string clName = customLayout.Name;
                                Marshal.ReleaseComObject(customLayout);
                                Indicator matchingIndicatorTemplate = indicatorTemplates != null ? indicatorTemplates.FirstOrDefault(ind => Regex.IsMatch(clName, ind.LayoutPattern)) : null;
                                if (matchingIndicatorTemplate != null)
                                    UpdateIndicators(clName, shps, indicatorShapes, matchingIndicatorTemplate, lastAgendaItem);
                                else
                                    CleanIndicators(indicatorShapes, indicatorTemplates, shps);
                            }
                        }
                        else
                            CleanIndicators(indicatorShapes, indicatorTemplates, shps);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one slide is logged, and the walk continues with the next
                        // slide.
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        // Releases the shapes still in the dictionary, including those just
                        // deleted by cleanup.
                        foreach (Shape shp in indicatorShapes.Values)
                            Marshal.ReleaseComObject(shp);
                        if (sldTags != null)
                            Marshal.ReleaseComObject(sldTags);
                        if (shps != null)
                            Marshal.ReleaseComObject(shps);
                        if (sld != null)
                            Marshal.ReleaseComObject(sld);
                    }
                }
                // The tag value "1" makes the public UpdateIndicators run on later calls even
                // without force; deleting the tag stops that.
                if (generateIndicator)
                    presTags.Add("rendavo_agendawizard_indicators", "1");
                else
                    presTags.Delete("rendavo_agendawizard_indicators");
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (presTags != null)
                    Marshal.ReleaseComObject(presTags);
                if (slds != null)
                    Marshal.ReleaseComObject(slds);
            }
        }

        /// <summary>
        /// Deletes every collected indicator shape. Then, for each Title template, it strips the
        /// text matching TitlePattern from the slide title, undoing the prefix added for Title
        /// indicators. With a pattern such as "^\d+\.\s", the title "2. Budget" becomes "Budget".
        /// </summary>
        private static void CleanIndicators(Dictionary<string, Shape> indicatorShapes, List<Indicator> indicators, Shapes shps)
        {
            foreach (Shape shp in indicatorShapes.Values)
            {
                shp.Delete();
            }
            // indicators is null until some agenda slide has been met; in that case only the
            // shapes are deleted.
            if (indicators != null)
            {
                foreach (Indicator ind in indicators)
                {
                    if (ind.Type == IndicatorType.Title && shps.HasTitle == MsoTriState.msoTrue)
                    {
                        Shape titleShape = shps.Title;
                        if (titleShape.HasTextFrame == MsoTriState.msoTrue)
                        {
                            TextFrame2 tf2 = titleShape.TextFrame2;
                            TextRange2 tr = tf2.TextRange;
                            if (Regex.IsMatch(tr.Text, ind.TitlePattern))
                            {
                                string s = Regex.Replace(tr.Text, ind.TitlePattern, "");
                                // Assigning only when the text changed leaves an unchanged title
                                // untouched.
                                if (tr.Text != s)
                                    tr.Text = s;
                            }
                            Marshal.ReleaseComObject(tr);
                            Marshal.ReleaseComObject(tf2);
                        }
                        Marshal.ReleaseComObject(titleShape);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a placeholder near the element's configured position, using the element's
        /// "epsilon" attribute as the tolerance and 2 when it is absent. Without a position it
        /// returns null, and the caller skips the element.
        /// </summary>
        private static Shape FindPlaceholder(Shapes shps, Element element)
        {
            var pos = element.Position;
            if (pos != null)
                return PowerPointHelpers.FindPlaceholder(shps, pos.Left, pos.Top, pos.Width, pos.Height,
                 FileHelpers.ParseFloat(element.Xml.GetAttribute("epsilon"), 2f));
            else
                return null;
        }

        /// <summary>
        /// Applies one indicator template to a topic slide. Title templates rewrite the slide title
        /// and return. Other templates walk the elements whose LayoutPattern matches the layout
        /// name. Placeholder elements are filled in place. Every other element reuses the shape
        /// stored under its id or creates a new one, gets preset formatting, and then receives
        /// either static text with a link or text generated from the item. Collected shapes that no
        /// element used are deleted at the end.
        /// </summary>
        private static void UpdateIndicators(string clName, Shapes shps, Dictionary<string, Shape> indicatorShapes, Indicator indicator, AgendaItem item)
        {
            if (indicator.Type == IndicatorType.Title)
            {
                // Break items get no title prefix.
                if (!item.IsBreak && shps.HasTitle == MsoTriState.msoTrue)
                {
                    Shape titleShape = shps.Title;
                    if (titleShape.HasTextFrame == MsoTriState.msoTrue)
                    {
                        TextFrame2 tf2 = titleShape.TextFrame2;
                        TextRange2 tr = tf2.TextRange;
                        string s1 = tr.Text;
                        // Removing the old prefix first lets the update run repeatedly without
                        // stacking prefixes, provided TitlePattern matches what TitleFormat adds.
                        // For example TitleFormat "{0} {1}", item number "2." and title "Budget"
                        // give "2. Budget".
                        s1 = Regex.Replace(s1, indicator.TitlePattern, "");
                        string s2 = string.Format(indicator.TitleFormat, item.ItemNoString, s1);
                        if (s1 != s2)
                            tr.Text = s2;
                        Marshal.ReleaseComObject(tr);
                        Marshal.ReleaseComObject(tf2);
                    }
                    Marshal.ReleaseComObject(titleShape);
                }
                return;
            }
            // Get the elements of the current layout, that have to be updated
            var elements = indicator.Elements.Where(e => Regex.IsMatch(clName, e.LayoutPattern));
            foreach (Element ele in elements)
            {
                if (ele.UsePlaceholder)
                {
                    // Usage of placeholder
                    Shape shp = FindPlaceholder(shps, ele);
                    if (shp != null)
                    {
                        UpdateIndicators(shp, indicator, ele, item);
                        Marshal.ReleaseComObject(shp);
                    }
                }
                else
                {
                    var pos = ele.Position;

                    if (pos != null)
                    {
                        // The element id is the key to the existing shape, and a newly created
                        // shape is tagged with it so the next pass finds it again.
                        string id = ele.Xml.GetAttribute("id");

                        Shape shp;
                        if (!indicatorShapes.TryGetValue(id, out shp))
                        {
                            shp = AgendaCreator.CreateElement(shps, ele, pos.Left, pos.Top, pos.Width, pos.Height);
                            Tags shpTags = shp.Tags;
                            // An id that is not 36 characters long is stored as "1". The
                            // collection step does not accept that value, so such a shape is
                            // deleted and created again on each pass.
                            shpTags.Add(RENDAVO_INDICATOR_TAG, id.Length == 36 ? id : "1");
                            Marshal.ReleaseComObject(shpTags);
                        }

                        // Preset formatting is reapplied on every pass, not only when the shape is
                        // created.
                        FormatWizard.FormatWizard.ApplyPreset(shp, ele.Xml, false);

                        // Static elements show the element's fixed Value, written only when it is
                        // not empty, and get a link to the agenda. Other elements receive text
                        // generated from the item.
                        if (ele.Static)
                        {
                            if (ele.Type == ElementType.AutoShape || ele.Type == ElementType.TextBox)
                            {
                                if (!string.IsNullOrEmpty(ele.Value))
                                {
                                    var tf = shp.TextFrame2;
                                    var tr = tf.TextRange;
                                    if (tr.Text != ele.Value)
                                        tr.Text = ele.Value;
                                    Marshal.ReleaseComObject(tr);
                                    Marshal.ReleaseComObject(tf);
                                }
                            }
                            AgendaCreator.AddLink(shp, ele, item.Agenda);
                        }
                        else
                            UpdateIndicators(shp, indicator, ele, item);
                        // Removing the id hands the release of this shape to this method and keeps
                        // it out of the deletion loop below.
                        if (indicatorShapes.ContainsKey(id))
                            indicatorShapes.Remove(id);
                        Marshal.ReleaseComObject(shp);
                    }
                }
            }
            // Remove indicators that are not used on current slide
            foreach (Shape shp in indicatorShapes.Values)
            {
                shp.Delete();
            }
        }

        /// <summary>
        /// Dispatches on the indicator type for text-based indicators. Title is handled by the
        /// caller, and any other type leaves the shape untouched. The text frame and range are
        /// released on every path through finally.
        /// </summary>
        private static void UpdateIndicators(Shape shp, Indicator indicator, Element element, AgendaItem item)
        {
            TextFrame2 tf = null;
            TextRange2 tr = null;
            try
            {
                tf = shp.TextFrame2;
                tr = tf.TextRange;

                switch (indicator.Type)
                {
                    case IndicatorType.Topic:
                        UpdateIndicatorsTopic(tr, element, item);
                        break;
                    case IndicatorType.Progress:
                        UpdateIndicatorsProgress(shp, tf, tr, indicator, element, item);
                        break;
                    case IndicatorType.Breadcrumbs:
                        UpdateIndicatorsBreadcrumbs(tr, indicator, element, item);
                        break;
                }
            }
            finally
            {
                if (tr != null) Marshal.ReleaseComObject(tr);
                if (tf != null) Marshal.ReleaseComObject(tf);
            }
        }

        /// <summary>
        /// Fills the element's Value template: "%topic%" becomes the topic with runs of whitespace
        /// collapsed to one space, "%itemNo%" becomes the item number, and the result is trimmed.
        /// For example Value "%itemNo% %topic%" with item "2." and topic "Q3   results" gives "2.
        /// Q3 results".
        /// </summary>
        private static void UpdateIndicatorsTopic(TextRange2 tr, Element element, AgendaItem item)
        {
            string s = element.Value;
            s = s.Replace("%topic%", Regex.Replace(item.Topic, @"\s{2,}", " "));
            s = s.Replace("%itemNo%", item.ItemNoString);
            s = s.Trim();
            if (tr.Text != s)
                tr.Text = s;
        }

        /// <summary>
        /// Builds a progress line from the agenda's non-break items that are at level 1, are the
        /// current item, or are its ancestors. Each item is shown as a number and an optional
        /// topic, joined by the separator and framed by optional leading and trailing separators.
        /// The current item always shows its topic; other items show theirs only when the whole
        /// line fits. The text is updated in place, segment by segment.
        /// </summary>
        private static void UpdateIndicatorsProgress(Shape shp, TextFrame2 tf, TextRange2 tr, Indicator indicator, Element element, AgendaItem item)
        {
            // Each specific font falls back to the standard font, except the active and all-topics
            // number fonts, which fall back to the item number font.
            XmlElement xFontStandard = element.Xml.SelectSingleNode("./font[not(@indicator)]") as XmlElement;
            XmlElement xFontSeparator = element.Xml.SelectSingleNode("./font[@indicator='separator']") as XmlElement ?? xFontStandard;
            XmlElement xFontItemNo = element.Xml.SelectSingleNode("./font[@indicator='itemNo']") as XmlElement ?? xFontStandard;
            XmlElement xFontActiveItem = element.Xml.SelectSingleNode("./font[@indicator='activeItem']") as XmlElement ?? xFontStandard;
            XmlElement xFontActiveItemNo = element.Xml.SelectSingleNode("./font[@indicator='activeItemNo']") as XmlElement ?? xFontItemNo;
            XmlElement xFontAllTopicItem = element.Xml.SelectSingleNode("./font[@indicator='allTopicsItem']") as XmlElement ?? xFontStandard;
            XmlElement xFontAllTopicItemNo = element.Xml.SelectSingleNode("./font[@indicator='allTopicsItemNo']") as XmlElement ?? xFontItemNo;
            string separator = indicator.Xml.GetAttribute("separator");
            string leadingSeparator = indicator.Xml.GetAttribute("leadingSeparator");
            string trailingSparator = indicator.Xml.GetAttribute("trailingSeparator");
            string itemNoFormat = indicator.Xml.GetAttribute("itemNoFormat");
            string activeItemFormat = indicator.Xml.GetAttribute("activeItemFormat");
            string activeItemNoFormat = indicator.Xml.GetAttribute("activeItemNoFormat");
            string allTopicsItemFormat = indicator.Xml.GetAttribute("allTopicsItemFormat");
            // Unlike the other attributes, a missing allTopicsItemNoFormat falls back to
            // itemNoFormat; an attribute that is present but empty stays empty.
            string allTopicsItemNoFormat = indicator.Xml.HasAttribute("allTopicsItemNoFormat") ?
                indicator.Xml.GetAttribute("allTopicsItemNoFormat") : itemNoFormat;
            bool link = FileHelpers.ParseBool(element.Xml.GetAttribute("link"), false);

            // With current item 2.1 in an agenda of 1, 2, 2.1, 2.2 and 3, where 1, 2 and 3 are at
            // level 1, the list is 1, 2, 2.1 and 3. Item 2.2 is left out because it is neither at
            // level 1 nor an ancestor.
            List<AgendaItem> agendaItems = item.Agenda.AgendaItems.Where(i =>
                    !i.IsBreak && (i == item || i.Level == 1 || item.IsDescendantOf(i))
                ).ToList();

            bool simple = false;
            // This pass measures the text the all-topics form would produce and sets simple when
            // it fits within the shape width minus its left and right margins. For example a width
            // of 500 with margins of 7.2 each leaves 485.6 points: a measured 470 selects the
            // all-topics form, while 490 selects the number-only form.
            if (indicator.ProgressAllTopics)
            {
                float width = 0f;
                Font2 fnt = tr.Font;
                if (!string.IsNullOrEmpty(leadingSeparator))
                    width = width + GetWidth(leadingSeparator, fnt, xFontSeparator, xFontStandard);
                float separatorWidth = GetWidth(separator, fnt, xFontSeparator, xFontStandard);
                for (int i = 0; i < agendaItems.Count; i++)
                {
                    AgendaItem ai = agendaItems[i];
                    bool hasNoItemNo = false;
                    if (ai == item)
                    {
                        // Trailing dots are trimmed before formatting, so number "2." with format
                        // "{0} " gives "2 ". An empty format gives "", and that part is skipped.
                        string itemNo = string.Format(activeItemNoFormat, ai.ItemNoString.Trim('.'));
                        if (!string.IsNullOrEmpty(itemNo))
                        {
                            width = width + GetWidth(itemNo, fnt, xFontActiveItemNo, xFontStandard);
                            hasNoItemNo = true;
                        }
                        string topic = string.Format(activeItemFormat, Regex.Replace(ai.Topic, @"\s{2,}", " "));
                        if (!string.IsNullOrEmpty(topic))
                        {
                            width = width + GetWidth(topic, fnt, xFontActiveItem, xFontStandard);
                            hasNoItemNo = true;
                        }
                    }
                    else
                    {
                        string itemNo = string.Format(allTopicsItemNoFormat, ai.ItemNoString.Trim('.'));
                        if (!string.IsNullOrEmpty(itemNo))
                        {
                            width = width + GetWidth(itemNo, fnt, xFontAllTopicItemNo, xFontStandard);
                            hasNoItemNo = true;
                        }
                        string topic = string.Format(allTopicsItemFormat, Regex.Replace(ai.Topic, @"\s{2,}", " "));
                        if (!string.IsNullOrEmpty(topic))
                        {
                            width = width + GetWidth(topic, fnt, xFontAllTopicItem, xFontStandard);
                            hasNoItemNo = true;
                        }
                    }
                    // A separator is counted after every item except the last one that produced
                    // text, mirroring the rendering loop below.
                    if (i < agendaItems.Count - 1 & hasNoItemNo && !string.IsNullOrEmpty(separator))
                        width = width + separatorWidth;
                }
                if (!string.IsNullOrEmpty(trailingSparator))
                    width = width + GetWidth(trailingSparator, fnt, xFontSeparator, xFontStandard);
                if (width < (shp.Width - tf.MarginLeft - tf.MarginRight))
                    simple = true;
                Marshal.ReleaseComObject(fnt);
            }

            // index counts the characters already confirmed or written from the start of the
            // range. Every segment goes through GetOrInsertAfter, which keeps the existing text
            // wherever it already matches.
            int index = 0;
            if (!string.IsNullOrEmpty(leadingSeparator))
            {
                TextRange2 tr1 = GetOrInsertAfter(tr, leadingSeparator, ref index);
                FormatFont(tr1, xFontSeparator, xFontStandard);
                Marshal.ReleaseComObject(tr1);
            }
            TextRange2 sep = null;
            for (int i = 0; i < agendaItems.Count; i++)
            {
                AgendaItem ai = agendaItems[i];
                bool hasNoItemNo = false;
                if (ai == item)
                {
                    string itemNo = string.Format(activeItemNoFormat, ai.ItemNoString.Trim('.'));
                    if (!string.IsNullOrEmpty(itemNo))
                    {
                        TextRange2 tr1 = GetOrInsertAfter(tr, itemNo, ref index);
                        FormatFont(tr1, xFontActiveItemNo, xFontStandard);
                        Marshal.ReleaseComObject(tr1);
                        hasNoItemNo = true;
                    }
                    string topic = string.Format(activeItemFormat, Regex.Replace(ai.Topic, @"\s{2,}", " "));
                    if (!string.IsNullOrEmpty(topic))
                    {
                        TextRange2 tr1 = GetOrInsertAfter(tr, topic, ref index);
                        FormatFont(tr1, xFontActiveItem, xFontStandard);
                        Marshal.ReleaseComObject(tr1);
                        hasNoItemNo = true;
                    }
                }
                else
                {
                    // Outside the all-topics form, other items show only their number, in the
                    // ordinary number format and font.
                    string itemNo = string.Format(simple ? allTopicsItemNoFormat : itemNoFormat, ai.ItemNoString.Trim('.'));
                    if (!string.IsNullOrEmpty(itemNo))
                    {
                        TextRange2 tr1 = GetOrInsertAfter(tr, itemNo, ref index);
                        // Links point to the native slide id stored during the slide walk, so only
                        // items whose agenda slide was found get one.
                        if (link && ai.SlideId > 0)
                            AgendaCreator.AddLink(tr1, ai.SlideId);
                        FormatFont(tr1, simple ? xFontAllTopicItemNo : xFontItemNo, xFontStandard);
                        Marshal.ReleaseComObject(tr1);
                        hasNoItemNo = true;
                    }
                    if (simple)
                    {
                        string topic = string.Format(allTopicsItemFormat, Regex.Replace(ai.Topic, @"\s{2,}", " "));
                        if (!string.IsNullOrEmpty(topic))
                        {
                            TextRange2 tr1 = GetOrInsertAfter(tr, topic, ref index);
                            if (link && ai.SlideId > 0)
                                AgendaCreator.AddLink(tr1, ai.SlideId);
                            FormatFont(tr1, xFontAllTopicItem, xFontStandard);
                            Marshal.ReleaseComObject(tr1);
                            hasNoItemNo = true;
                        }
                    }
                }
                if (i < agendaItems.Count - 1 && hasNoItemNo && !string.IsNullOrEmpty(separator))
                {
                    // Only the most recent separator range is held: the previous one is released
                    // before it is replaced, and the last one after the loop.
                    if (sep != null)
                        Marshal.ReleaseComObject(sep);
                    sep = GetOrInsertAfter(tr, separator, ref index);
                    FormatFont(sep, xFontSeparator, xFontStandard);
                }
            }
            if (sep != null)
                Marshal.ReleaseComObject(sep);
            if (!string.IsNullOrEmpty(trailingSparator))
            {
                TextRange2 tr1 = GetOrInsertAfter(tr, trailingSparator, ref index);
                FormatFont(tr1, xFontSeparator, xFontStandard);
                Marshal.ReleaseComObject(tr1);
            }
            // Removes anything beyond the built text, such as segments left over from a longer
            // previous version.
            if (tr.Length > index)
            {
                TextRange2 tr1 = tr.get_Characters(index + 1, tr.Length - index);
                tr1.Delete();
                Marshal.ReleaseComObject(tr1);
                if (tr.Length < index)
                    tr.InsertAfter(new string(' ', index - tr.Length));
            }
        }

        /// <summary>
        /// Measures text width in points with GDI+. The name, size, bold and italic come from the
        /// merged XML font where it sets them, and from the range's current font otherwise.
        /// Measuring uses the screen device context, the generic typographic format and a
        /// 10000-point layout width. For example an XML font with only bold="true" is measured in
        /// the range's own name and size, in bold.
        /// </summary>
        private static float GetWidth(string text, Font2 fnt, XmlElement xFont, XmlElement xFontStandard = null)
        {
            // No merge is needed when the specific font is the standard element itself. Otherwise
            // the two elements are merged, with the specific font passed second.
            XmlElement x = xFontStandard != null && xFontStandard != xFont ? XmlHelpers.MergeXmlElementsCloned(xFontStandard, xFont) : xFont;
            string name = x.GetAttribute("name");
            if (name == "") name = fnt.Name;
            float size = FileHelpers.ParseFloat(x.GetAttribute("size"), 0f);
            if (size == 0) size = fnt.Size;
            bool bold = FileHelpers.ParseBool(x.GetAttribute("bold"), fnt.Bold == MsoTriState.msoTrue);
            bool italic = FileHelpers.ParseBool(x.GetAttribute("italic"), fnt.Italic == MsoTriState.msoTrue);
            System.Drawing.Font f = new System.Drawing.Font(name, size, (bold ? FontStyle.Bold : FontStyle.Regular) | (italic ? FontStyle.Italic : FontStyle.Regular));
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                g.PageUnit = GraphicsUnit.Point;
                SizeF sz = g.MeasureString(text, f, 10000, StringFormat.GenericTypographic);
                return sz.Width;
            }
        }

        /// <summary>
        /// Reuses the characters at index when they equal text; otherwise deletes everything from
        /// index on and appends text. Either way index advances by text.Length, and a range over
        /// the segment is returned for the caller to format and release. Characters are numbered
        /// from 1, hence index + 1. For example with existing text "1 | 2" and index 0, text "1"
        /// returns character 1 and sets index to 1, while text "3" deletes all five characters and
        /// appends "3".
        /// </summary>
        public static TextRange2 GetOrInsertAfter(TextRange2 tr, string text, ref int index)
        {
            // The length check runs before Substring, so the substring never reaches past the end
            // of the text.
            if (tr.Length >= text.Length + index && tr.Text.Substring(index, text.Length).Equals(text, StringComparison.Ordinal))
            {
                TextRange2 tr1 = tr.get_Characters(index + 1, text.Length);
                index = index + text.Length;
                return tr1;
            }
            else
            {
                TextRange2 tr1 = null;
                try
                {
                    if (tr.Length > index)
                    {
                        tr1 = tr.get_Characters(index + 1, tr.Length - index);
                        tr1.Delete();
                        if (tr.Length < index)
                            tr.InsertAfter(new string(' ', index - tr.Length));
                    }
                    TextRange2 tr2 = tr.InsertAfter(text);
                    index = index + text.Length;
                    return tr2;
                }
                finally
                {
                    if (tr1 != null) Marshal.ReleaseComObject(tr1);
                }
            }
        }

        /// <summary>
        /// Mirror of GetOrInsertAfter working from the end: index counts the characters confirmed
        /// from the right, and a match is tested just in front of them. On a mismatch, everything
        /// before those characters is deleted and text is inserted at the start. For example with
        /// existing text "A &gt; B" and index 0, text "B" checks position 4, returns character 5
        /// and sets index to 1.
        /// </summary>
        public static TextRange2 GetOrInsertBefore(TextRange2 tr, string text, ref int index)
        {
            if (tr.Length >= text.Length + index && tr.Text.Substring(tr.Length - text.Length - index, text.Length).Equals(text, StringComparison.Ordinal))
            {
                TextRange2 tr1 = tr.get_Characters(tr.Length - text.Length - index + 1, text.Length);
                index = index + text.Length;
                return tr1;
            }
            else
            {
                TextRange2 tr1 = null;
                try
                {
                    if (tr.Length > index)
                    {
                        tr1 = tr.get_Characters(1, tr.Length - index);
                        tr1.Delete();
                        if (tr.Length < index)
                            tr.InsertBefore(new string(' ', index - tr.Length));
                    }
                    TextRange2 tr2 = tr.InsertBefore(text);
                    index = index + text.Length;
                    return tr2;
                }
                finally
                {
                    if (tr1 != null) Marshal.ReleaseComObject(tr1);
                }
            }
        }

        /// <summary>
        /// Applies the standard font merged with the specific one. The specific font is applied
        /// alone when no standard font is passed or both are the same element.
        /// </summary>
        private static void FormatFont(TextRange2 tr, XmlElement xFont, XmlElement xFontStandard = null)
        {
            XmlElement x = xFontStandard != null && xFontStandard != xFont ? XmlHelpers.MergeXmlElementsCloned(xFontStandard, xFont) : xFont;
            FormatHelpers.FormatFont(tr, x);
        }

        /// <summary>
        /// Builds a breadcrumb from right to left with GetOrInsertBefore. First comes the trailing
        /// separator, then, for the current item and each parent in turn, the topic with the item
        /// number in front of it and a separator in front of every item that has a parent, and
        /// finally the leading separator. Only the current item uses the active fonts. For example
        /// parent "2." "Budget" and current "2.1." "Costs", with number formats "{0} ", topic
        /// formats "{0}" and separator " &gt; ", give "2 Budget &gt; 2.1 Costs".
        /// </summary>
        private static void UpdateIndicatorsBreadcrumbs(TextRange2 tr, Indicator indicator, Element element, AgendaItem item)
        {
            XmlElement xFontStandard = element.Xml.SelectSingleNode("./font[not(@indicator)]") as XmlElement;
            XmlElement xFontSeparator = element.Xml.SelectSingleNode("./font[@indicator='separator']") as XmlElement ?? xFontStandard;
            XmlElement xFontActiveItem = element.Xml.SelectSingleNode("./font[@indicator='activeItem']") as XmlElement ?? xFontStandard;
            XmlElement xFontActiveItemNo = element.Xml.SelectSingleNode("./font[@indicator='activeItemNo']") as XmlElement ?? xFontStandard;
            string separator = indicator.Xml.GetAttribute("separator");
            string leadingSeparator = indicator.Xml.GetAttribute("leadingSeparator");
            string trailingSeparator = indicator.Xml.GetAttribute("trailingSeparator");
            string itemFormat = indicator.Xml.GetAttribute("itemFormat");
            string itemNoFormat = indicator.Xml.GetAttribute("itemNoFormat");
            string activeItemFormat = indicator.Xml.GetAttribute("activeItemFormat");
            string activeItemNoFormat = indicator.Xml.GetAttribute("activeItemNoFormat");

            int index = 0;
            if (!string.IsNullOrEmpty(trailingSeparator))
            {
                TextRange2 tr1 = GetOrInsertBefore(tr, trailingSeparator, ref index);
                FormatFont(tr1, xFontSeparator, xFontStandard);
                Marshal.ReleaseComObject(tr1);
            }
            AgendaItem ai = item;
            do
            {
                bool isActiveItem = ai == item;
                bool hasItems = false;
                string topic = string.Format(isActiveItem ? activeItemFormat : itemFormat, Regex.Replace(ai.Topic, @"\s{2,}", " "));
                if (!string.IsNullOrEmpty(topic))
                {
                    TextRange2 tr1 = GetOrInsertBefore(tr, topic, ref index);
                    if (isActiveItem)
                        FormatFont(tr1, xFontActiveItem, xFontStandard);
                    else
                        FormatFont(tr1, xFontStandard);
                    Marshal.ReleaseComObject(tr1);
                    hasItems = true;
                }
                string itemNo = string.Format(isActiveItem ? activeItemNoFormat : itemNoFormat, ai.ItemNoString.Trim('.'));
                if (!string.IsNullOrEmpty(itemNo))
                {
                    TextRange2 tr1 = GetOrInsertBefore(tr, itemNo, ref index);
                    if (isActiveItem)
                        FormatFont(tr1, xFontActiveItemNo, xFontStandard);
                    else
                        FormatFont(tr1, xFontStandard);
                    Marshal.ReleaseComObject(tr1);
                    hasItems = true;
                }
                if (hasItems && ai.Parent != null && !string.IsNullOrEmpty(separator))
                {
                    TextRange2 tr1 = GetOrInsertBefore(tr, separator, ref index);
                    FormatFont(tr1, xFontSeparator, xFontStandard);
                    Marshal.ReleaseComObject(tr1);
                }
                ai = ai.Parent;
            } while (ai != null);
            if (!string.IsNullOrEmpty(leadingSeparator))
            {
                TextRange2 tr1 = GetOrInsertBefore(tr, leadingSeparator, ref index);
                FormatFont(tr1, xFontSeparator, xFontStandard);
                Marshal.ReleaseComObject(tr1);
            }
            // Deletes everything in front of the built text, which removes leftovers of a longer
            // previous breadcrumb.
            if (tr.Length > index)
            {
                TextRange2 tr1 = tr.get_Characters(1, tr.Length - index);
                tr1.Delete();
                Marshal.ReleaseComObject(tr1);
                if (tr.Length < index)
                    tr.InsertBefore(new string(' ', index - tr.Length));
            }
        }

        /// <summary>
        /// Public entry point. Runs only when force is set or an earlier walk left the indicators
        /// tag at "1". It reads the agenda XML from the presentation tag and builds each agenda
        /// together with its layout. Exceptions are swallowed, so malformed XML or a missing tag
        /// simply means no update.
        /// </summary>
        public static void UpdateIndicators(Presentation ppt, bool force = false)
        {
            Tags tgs = null;
            try
            {
                tgs = ppt.Tags;

                // check whether indicators were inserted or changed
                bool forceUpdate = tgs["rendavo_agendawizard_indicators"] == "1";
                if (!force && !forceUpdate)  // nothing to do
                    return;

                // gather..
                string agendaWizardNodes = tgs["rendavo_agendawizard"];
                if (string.IsNullOrWhiteSpace(agendaWizardNodes))
                    return;

                SafeXmlDocument xAgendaWizard = new SafeXmlDocument();
                xAgendaWizard.LoadXml(agendaWizardNodes);

                List<Agenda> agendas = new List<Agenda>();

                foreach (XmlElement xAgenda in xAgendaWizard.SelectNodes("/rendavo/contents/agenda"))
                {
                    Agenda agenda = new Agenda(xAgenda);
                    if (agenda.AgendaItems.Count > 0)
                    {
                        // Agendas without items, or without a layout matching their LayoutId, are
                        // left out, so their slides count as having no agenda.
                        XmlElement xLayout = xAgendaWizard.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", agenda.LayoutId)) as XmlElement;
                        if (xLayout != null)
                        {
                            Layout layout = new Layout(xLayout);
                            agenda.Layout = layout;
                            agendas.Add(agenda);
                        }
                    }
                }

                // When the tag is set, the walk runs even without usable agendas, so it can delete
                // stale indicators and clear the tag.
                if (agendas.Count > 0 | forceUpdate)
                    UpdateIndicators(ppt, agendas);
            }
            catch { }
            finally
            {
                if (tgs != null) Marshal.ReleaseComObject(tgs);
            }
        }
        #endregion

        /// <summary>
        /// Returns true as soon as one wizard-created shape differs from what TagElement recorded.
        /// Only slides whose rendavo_slideID appears in the XML as an agenda, single or backup
        /// slide id are inspected. On those slides, shapes with the agenda-wizard tag are checked
        /// for text first and then for position and size. Once a change is found both loops stop,
        /// releasing the element already fetched before leaving.
        /// </summary>
        public static bool CheckForManualChanges(Presentation ppt, SafeXmlDocument xPpt)
        {
            bool changed = false;

            Slides slds = ppt.Slides;
            foreach (Slide sld in slds)
            {
                if (changed)
                {
                    Marshal.ReleaseComObject(sld);
                    break;
                }

                Tags tgs = null;
                try
                {
                    tgs = sld.Tags;
                }
                catch { }

                if (tgs != null)
                {
                    string slideId = tgs["rendavo_slideID"];
                    if (slideId.Length > 0 && xPpt.SelectNodes(string.Format("//*[@agendaSlideId='{0}' or @singleSlideId='{0}' or @backupSlideId='{0}']", slideId)).Count > 0)
                    {
                        // slides created by AgendaWizard may be changed manually
                        Shapes shps = sld.Shapes;
                        foreach (Shape shp in shps)
                        {
                            if (changed)
                            {
                                Marshal.ReleaseComObject(shp);
                                break;
                            }

                            Tags tgsShp = null;
                            try
                            {
                                tgsShp = shp.Tags;
                            }
                            catch { }

                            if (tgsShp != null && tgsShp["rendavo_agendaWizard"].Length > 0)
                            {
                                // shape was created by AgendaWizard
                                if (!changed && tgsShp["rendavo_agendaWizard_content"].Length > 0 && shp.HasTextFrame == MsoTriState.msoTrue)
                                {
                                    // only shapes with text may be changed
                                    TextFrame tf = null;
                                    try
                                    {
                                        tf = shp.TextFrame;
                                    }
                                    catch { }

                                    // Text is compared only when a content tag exists and the
                                    // shape's frame actually holds text. For example a stored
                                    // "/Item\t1" and shape text "Item 1" compare equal, because
                                    // tabs become spaces on both sides.
                                    if (tf != null && tf.HasText == MsoTriState.msoTrue)
                                    {
                                        // shape ist not empty
                                        TextRange tr = tf.TextRange;
                                        // check if shape has the expected content (on the old backups the leading slash is missing)
                                        changed = !CompareIgnoreTabs(tgsShp["rendavo_agendaWizard_content"], "/" + tr.Text);
                                        Marshal.ReleaseComObject(tr);
                                        Marshal.ReleaseComObject(tf);
                                    }
                                }
                                if (!changed)
                                {
                                    // check if shape has the expected position and size
                                    string expectedProperties = tgsShp["rendavo_agendaWizard_properties"];
                                    // Shapes without a recorded geometry are never reported for
                                    // their position or size.
                                    if (expectedProperties.Length > 0)
                                    {
                                        // no content changes, check properties
                                        changed = !expectedProperties.Equals(string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}", shp.Left.ToString(CultureInfo.InvariantCulture), shp.Top.ToString(CultureInfo.InvariantCulture), shp.Width.ToString(CultureInfo.InvariantCulture), shp.Height.ToString(CultureInfo.InvariantCulture)));
                                    }
                                }
                                Marshal.ReleaseComObject(tgsShp);
                            }
                            Marshal.ReleaseComObject(shp);
                        }
                        Marshal.ReleaseComObject(shps);
                    }
                    Marshal.ReleaseComObject(tgs);
                }
                Marshal.ReleaseComObject(sld);
            }
            Marshal.ReleaseComObject(slds);

            return changed;
        }

        /// <summary>
        /// Normalises both strings the same way before an ordinal comparison: tabs become spaces,
        /// vertical tabs are dropped, and the character U+0096 becomes a hyphen.
        /// </summary>
        private static bool CompareIgnoreTabs(string s1, string s2)
        {
            // Hint on two lines won't be saved:
            // - separator char: \v
            // - foreign char: \x96, \r in line of ppt, shouldn't be changed!
            string s11 = s1.Replace("\t", " ").Replace("\v", "").Replace('\u0096', '-');
            string s22 = s2.Replace("\t", " ");
            s22 = s22.Replace("\v", "");
            s22 = s22.Replace('\u0096', '-');
            return s11.Equals(s22);

        }

        /// <summary>
        /// Deletes the agenda-wizard tags from the presentation, each slide and each shape, leaving
        /// the shapes and their text in place. Afterwards FindSlideById can no longer find these
        /// slides by tag, and CheckForManualChanges skips them.
        /// </summary>
        public static void CleanAgendas(Presentation pres)
        {
            Tags tgs = pres.Tags;
            tgs.Delete("rendavo_AgendaWizard");
            Marshal.ReleaseComObject(tgs);
            Slides slds = pres.Slides;

            foreach (Slide sld in slds)
            {
                Tags tgs2 = sld.Tags;
                tgs2.Delete("rendavo_slideID");
                Marshal.ReleaseComObject(tgs2);

                Shapes shps = sld.Shapes;
                foreach(Shape shp in shps)
                { 
                    Tags tgs3 = shp.Tags;
                    tgs3.Delete("rendavo_agendaWizard");
                    tgs3.Delete("rendavo_agendaWizard_content");
                    tgs3.Delete("rendavo_agendaWizard_properties");
                    Marshal.ReleaseComObject(tgs3);
                    Marshal.ReleaseComObject(shp);
                }
                Marshal.ReleaseComObject(shps);

                Marshal.ReleaseComObject(sld);
            }
              Marshal.ReleaseComObject(slds);

        }

        /// <summary>
        /// "0" gives Off and "1" gives On. Any other integer, non-numeric text, empty string or
        /// null gives Both.
        /// </summary>
        public static HeadingsMode ParseHeadingsMode(string text)
        {
            if (int.TryParse(text, out int mode))
            {
                switch (mode)
                {
                    case 0:
                        return HeadingsMode.Off;
                    case 1:
                        return HeadingsMode.On;
                    default:
                        return HeadingsMode.Both;
                }
            }
            else
                return HeadingsMode.Both;
        }
        #endregion
        #endregion
    }
}
