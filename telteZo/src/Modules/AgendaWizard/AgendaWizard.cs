/*
 * Handles the agenda commands for PowerPoint: opening the agenda wizard, refreshing page numbers
 * and indicators, moving selected or hidden slides to the end, and converting agenda slides tagged
 * with VCTAGENDA* markers into the wizard's XML format. Execute receives a command id and calls
 * one private method. The conversion stores its XML in the presentation tag rendavo_AgendaWizard,
 * gives each converted slide a slide-id tag that points back into that XML, and then opens the
 * wizard. Page numbers and indicators are also refreshed on every save through a PowerPoint event
 * hook, which the constructor attaches only once per process.
 */
using telteZo.Helpers;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    public class AgendaWizard : Module
    {
        /// <summary>
        /// Shared across all instances so that the save handler is attached once, however many
        /// times the module is constructed.
        /// </summary>
        private static bool initialized;

        /// <summary>
        /// A second construction returns at once; attaching the handler again would run the
        /// save-time updates twice per save.
        /// </summary>
        public AgendaWizard()
        {
            if (initialized) return;
            initialized = true;
            PowerPointHelpers.PptApp.PresentationBeforeSave += AgendaWizard_PresentationBeforeSave;
        }
        public override void Execute(string id, object sender, string tag)
        {
            // Ids not listed here do nothing.
            switch (id)
            {
                case "ShowAgendaWizard": this.ShowAgendaWizard(); break;
                case "UpdatePageNumbers": this.UpdatePageNumbers(); break;
                case "UpdateIndicators": this.UpdateIndicators(); break;
                case "MoveToEndOfPresentation": this.MoveToEndOfPresentation(); break;
                case "MoveAllHiddenSlidesToEndOfPresentation": this.MoveAllHiddenSlidesToEndOfPresentation(); break;
                case "Convert3rdPartyAgenda": this.Convert3rdPartyAgenda(); break;
            }
        }

        /// <summary>
        /// One agenda entry collected from the tagged shapes during conversion. Id and SlideId are
        /// new GUIDs: Id links children to their parent in the XML, and SlideId links an agenda
        /// slide to its item.
        /// </summary>
        private class VctAgendaItem
        {
            public string Text { get; set; }
            public int Index { get; set; }
            public int Level { get; set; }
            public VctAgendaItem Parent { get; set; }
            public string SlideId { get; set; }
            public string Id { get; set; }

            public VctAgendaItem(int index, string text, VctAgendaItem parent, int level)
            {
                this.Index = index;
                this.Text = text;
                this.Parent = parent;
                this.Level = level;
                this.Id = Guid.NewGuid().ToString();
                this.SlideId = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Runs in three passes. It collects items from tagged slides, writes them as wizard XML,
        /// then retags the agenda slides and removes their old shapes. Each COM object is released
        /// as soon as it is no longer used.
        /// </summary>
        private void Convert3rdPartyAgenda()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true)) return;

            Microsoft.Office.Interop.PowerPoint.Presentation pres = null;
            Microsoft.Office.Interop.PowerPoint.Slides slides = null;
            Microsoft.Office.Interop.PowerPoint.Tags tags = null;

            try
            {
                pres = PowerPointHelpers.PptApp.ActivePresentation;
                slides = pres.Slides;
                tags = pres.Tags;

                // If wizard XML already exists, the presentation has already been converted or
                // built with the wizard, so nothing is touched.
                if (!string.IsNullOrWhiteSpace(tags["rendavo_AgendaWizard"]))
                {
                    UiHelpers.ShowInformation(ResourceManager.GetString("Convert3rdPartyAgenda_EEAgendaFound"));
                    return;
                }

                bool createSingleAgendaSlide = false;
                // Starts below any real indent so the first tagged shape always opens level 1.
                float lastIndent = float.MinValue;
                int levelCounter = 0;
                // levelMap maps level number to indent, indexMap maps agenda page number to the
                // SlideIndex of the first slide carrying it, and items maps item number to the
                // collected item.
                var levelMap = new Dictionary<int, float>();
                var indexMap = new Dictionary<int, int>();
                var items = new Dictionary<int, VctAgendaItem>();
                string title = null;
                string subtitle = null;

                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in slides)
                {
                    Microsoft.Office.Interop.PowerPoint.Tags tags2 = null;
                    Microsoft.Office.Interop.PowerPoint.Shapes shapes = null;

                    try
                    {
                        tags2 = slide.Tags;
                        string idx = tags2["VCTAGENDAPAGE"];
                        if (!string.IsNullOrEmpty(idx))
                        {
                            int sIndex;
                            // Slides whose page tag is not an integer are skipped entirely.
                            if (int.TryParse(idx, out sIndex))
                            {
                                // Only the first slide with a given page number is kept; later
                                // duplicates are left untagged and unconverted.
                                if (!indexMap.ContainsKey(sIndex)) indexMap.Add(sIndex, slide.SlideIndex);
                                // Page number 0 marks a single overview agenda slide rather than a
                                // slide for one item.
                                if (sIndex == 0) createSingleAgendaSlide = true;

                                string agendaItemIndex = slide.Tags["VCTAGENDAITEM"];
                                string agendaLabel = slide.Tags["VCTAGENDALABEL"];

                                // Setting title to "" right away makes the master lookup run only
                                // for the first agenda slide, even when no heading shape is found.
                                if (title == null)
                                {
                                    title = "";
                                    subtitle = "";

                                    Microsoft.Office.Interop.PowerPoint.Master master = slide.Master;
                                    Microsoft.Office.Interop.PowerPoint.Shapes masterShapes = master.Shapes;

                                    // Only the first master shape tagged as heading is used. Its
                                    // first paragraph becomes the title and its second the
                                    // subtitle, and the shape is deleted from the master before
                                    // the loop breaks.
                                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shp  in masterShapes)
                                    {
                                        bool isHeading = false;
                                        
                                        if (!string.IsNullOrEmpty(PowerPointHelpers.GetTag(shp, "VCTAGENDAHEADING")))
                                        {
                                            isHeading = true;
                                            Microsoft.Office.Interop.PowerPoint.TextFrame2 tfr2 = shp.TextFrame2;
                                            Microsoft.Office.Core.TextRange2 txr2Obj = tfr2.TextRange;
                                            Microsoft.Office.Core.TextRange2 txr2Paragraphs = txr2Obj.Paragraphs[-1, -1];
                                            if (txr2Paragraphs.Count >= 1)
                                            {
                                                Microsoft.Office.Core.TextRange2 txr2 = txr2Paragraphs.Item(1);
                                                title = txr2.Text;
                                                Marshal.ReleaseComObject(txr2);
                                            }
                                            if (txr2Paragraphs.Count > 1)
                                            {
                                                Microsoft.Office.Core.TextRange2 txr2 = txr2Paragraphs.Item(2);
                                                subtitle = txr2.Text;
                                                Marshal.ReleaseComObject(txr2);
                                            }
                                            Marshal.ReleaseComObject(txr2Paragraphs);
                                            Marshal.ReleaseComObject(txr2Obj);
                                            Marshal.ReleaseComObject(tfr2);

                                            shp.Delete();
                                        }
                                        Marshal.ReleaseComObject(shp);

                                        if (isHeading) break;
                                    }
                                    
                                    Marshal.ReleaseComObject(masterShapes);
                                    Marshal.ReleaseComObject(master);
                                }

                                shapes = slide.Shapes;
                                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
                                {
                                    Microsoft.Office.Interop.PowerPoint.Tags itemTags = null;
                                    Microsoft.Office.Interop.PowerPoint.TextFrame2 textFrame2 = null;
                                    Microsoft.Office.Core.TextRange2 textRange2 = null;
                                    Microsoft.Office.Core.ParagraphFormat2 paragraphFormat = null; 

                                    try
                                    {
                                        string itIndex = shape.Tags["VCTAGENDAITEM"];
                                        string itPos = shape.Tags["VCTAGENDATEXTPOS"];
                                        int itIdx;
                                        // A shape counts as an item only if it has an integer item
                                        // number and a non-empty text tag, and that number has not
                                        // been collected on an earlier slide.
                                        if (!string.IsNullOrEmpty(itIndex)
                                            && !string.IsNullOrEmpty(itPos)
                                            && int.TryParse(itIndex, out itIdx)
                                            && !items.ContainsKey(itIdx))
                                        {
                                            textFrame2 = shape.TextFrame2;
                                            textRange2 = textFrame2.TextRange;
                                            paragraphFormat = textRange2.ParagraphFormat;
                                            float indent = paragraphFormat.LeftIndent;
                                            // Levels come from indents that rise in order of first
                                            // appearance. For indents 0, 18, 0, 36 the map becomes
                                            // {1:0, 2:18, 3:36}. A smaller indent never adds a
                                            // level.
                                            if (indent > lastIndent)
                                            {
                                                lastIndent = indent;
                                                levelCounter++;
                                                levelMap.Add(levelCounter, lastIndent);
                                            }
                                            const float delta = 1f;
                                            // Matches within one point. An indent that fits no
                                            // stored level gives the default pair, so the item
                                            // gets level 0.
                                            int level = levelMap.FirstOrDefault(kvp => Math.Abs(kvp.Value - indent) < delta).Key;
                                            // The parent is the collected item with the highest
                                            // number whose level is lower. With item 1 at level 1
                                            // and item 2 at level 2, item 2's parent is item 1,
                                            // and level-1 items get no parent.
                                            VctAgendaItem parent = items.OrderBy(kvp => kvp.Key).LastOrDefault(kvp => kvp.Value.Level < level).Value;

                                            // The VCTAGENDATEXTPOS tag value becomes the item
                                            // text.
                                            items.Add(itIdx, new VctAgendaItem(itIdx, itPos, parent, level));
                                        }
                                    }
                                    catch (Exception ex2)
                                    {
                                        UiHelpers.LogError(ex2);
                                    }
                                    finally
                                    {
                                        if (paragraphFormat != null) Marshal.ReleaseComObject(paragraphFormat);
                                        if (textRange2 != null) Marshal.ReleaseComObject(textRange2);
                                        if (textFrame2 != null) Marshal.ReleaseComObject(textFrame2);
                                        if (itemTags != null) Marshal.ReleaseComObject(itemTags);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (shapes != null) Marshal.ReleaseComObject(shapes);
                        if (tags2 != null) Marshal.ReleaseComObject(tags2);
                    }

                    Marshal.ReleaseComObject(slide);
                }

                if (items.Count == 0)
                {
                    UiHelpers.ShowInformation(ResourceManager.GetString("Convert3rdPartyAgenda_No3rdPartyAgendaFound"));
                    return;
                }

                // A style must be chosen first because the wizard configuration is loaded from the
                // current style.
                StyleManager.GetOrSelectStyle();
                
                SafeXmlDocument cfgXmlDocBase = FileHelpers.LoadXmlDocumentInCurrentStyle("AgendaWizard.xml");
                SafeXmlDocument neuDocXml = AgendaCreator.CreateNewXml();
                var wizEl = AgendaCreator.CreateBlankXmlAgenda(cfgXmlDocBase, neuDocXml);
                var itemsListEl = neuDocXml.CreateElement("items");
                wizEl.AppendChild(itemsListEl);
                var singleSlideId = Guid.NewGuid().ToString();
                wizEl.SetAttribute("title", title != null ? title : "");
                wizEl.SetAttribute("subtitle", subtitle != null ? subtitle : "");
                // Separating and backup slides are always switched on for converted agendas; only
                // the single agenda slide depends on whether page 0 was found.
                wizEl.SetAttribute("createSingleAgendaSlide", createSingleAgendaSlide ? "1" : "0");
                wizEl.SetAttribute("createSeparatingSlides", "1");
                wizEl.SetAttribute("createBackupSlide", "1");
                wizEl.SetAttribute("singleSlideId", (createSingleAgendaSlide ? singleSlideId : ""));

                // Items are written in item-number order. A parent always has a lower number than
                // its children, so each parent element comes before its children.
                foreach (VctAgendaItem item in items.Values.OrderBy(i => i.Index))
                {
                    // An item gets its own agenda slide only if a slide carried the same page
                    // number.
                    bool hasAgendaSlide = indexMap.ContainsKey(item.Index);

                    XmlElement itNode = neuDocXml.CreateElement("item");
                    itemsListEl.AppendChild(itNode);
                    itNode.SetAttribute("duration", "0");
                    itNode.SetAttribute("id", item.Id);
                    itNode.SetAttribute("parentId", (item.Parent != null ? item.Parent.Id : ""));
                    itNode.SetAttribute("level", item.Level.ToString());
                    itNode.SetAttribute("generateAgendaSlide", (hasAgendaSlide ? "1" : "0"));
                    itNode.SetAttribute("showAgendaItem", "1"); 
                    itNode.SetAttribute("isBreak", "0"); 
                    itNode.SetAttribute("topic", item.Text); 
                    itNode.SetAttribute("responsible", ""); 
                    itNode.SetAttribute("agendaSlideId", (hasAgendaSlide ? item.SlideId : ""));
                }

                // The SlideIndex values stored earlier are still valid, because no slides were
                // added, removed or moved since the scan.
                foreach (KeyValuePair<int, int> kvp in indexMap)
                {
                    Microsoft.Office.Interop.PowerPoint.Slide sld = slides[kvp.Value];
                    
                    Microsoft.Office.Interop.PowerPoint.Tags stags = sld.Tags;
                    // Page 0 is linked to the single-slide id written into the wizard element;
                    // every other page is linked to the SlideId of its item.
                    string eeSlideId = (kvp.Key == 0 ? singleSlideId : items[kvp.Key].SlideId);
                    stags.Add("RENDAVO_SLIDEID", eeSlideId);
                    stags.Delete("VCTAGENDAPAGE");
                    stags.Delete("VCTAGENDAITEM");
                    stags.Delete("VCTAGENDALABEL");
                    Marshal.ReleaseComObject(stags);

                    Microsoft.Office.Interop.PowerPoint.Shapes shapes = sld.Shapes;
                    // Runs backwards because deleting a shape shifts the indices of the shapes
                    // after it.
                    for (int cnt = shapes.Count; cnt > 0; cnt--)
                    {
                        Microsoft.Office.Interop.PowerPoint.Shape shp = shapes[cnt];
                        // Removes the old agenda shapes, recognised by name prefix or by item tag,
                        // so the wizard can build its own content on the slide.
                        if (shp.Name.StartsWith("VctAg", StringComparison.Ordinal) || 
                            !string.IsNullOrWhiteSpace(PowerPointHelpers.GetTag(shp, "VCTAGENDAITEM")))
                        {
                            shp.Delete();
                        }
                        Marshal.ReleaseComObject(shp);
                    }
                    Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(sld);
                }

                // The XML is written only after every slide has been retagged, and the wizard
                // opened next reads it from here.
                tags.Add("rendavo_AgendaWizard", neuDocXml.OuterXml);
                ShowAgendaWizard();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (pres != null) Marshal.ReleaseComObject(pres);
            }
        }

        /// <summary>
        /// Cancel is never set, and errors are logged rather than thrown, so the save always goes
        /// ahead.
        /// </summary>
        private void AgendaWizard_PresentationBeforeSave(Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
        {
            try
            {
                // Sonderfall: Ist das Fenster ausgeblendet, Aktualisierung wegschalten.
                if (PowerPointHelpers.PptApp.Visible == MsoTriState.msoFalse) return;
                // Sonderfall: Wenn die Agendadatei auf SharePoint liegt (URL nicht lokal verfügbar) oder wir keine Schreibrechte haben, Abbruch.
                if (PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres)) return;

                // Page numbers are updated before indicators, the same order as the manual
                // commands offer.
                AgendaWizardHelpers.UpdatePageNumbers(Pres);
                AgendaWizardHelpers.UpdateIndicators(Pres, false);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Asks before opening when the presentation still has agenda XML under the tag
        /// rendavo_AgendaWizardXml; the question defaults to No. With no such tag, the wizard opens
        /// without asking.
        /// </summary>
        private void ShowAgendaWizard()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true)) return;
            Microsoft.Office.Interop.PowerPoint.Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
            Microsoft.Office.Interop.PowerPoint.Tags tags = pres.Tags;
            bool ClickedYes = true;
            string strXml = tags["rendavo_AgendaWizardXml"];
            if (!string.IsNullOrEmpty(strXml))
            {
                ClickedYes = UiHelpers.AskQuestion(ResourceManager.GetString("ShowAgendaWizard_OldAgendaWarning"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, icon: MessageBoxIcon.Question) == DialogResult.Yes;
            }
            // The COM references are released before the modal dialog opens, so none are held
            // while the wizard runs.
            Marshal.ReleaseComObject(tags);
            Marshal.ReleaseComObject(pres);
            if (ClickedYes)
            {
                StyleManager.GetOrSelectStyle();
                // Like the conversion, the wizard needs a selected style before it loads.
                AgendaWizardForm wizard = new AgendaWizardForm();
                PowerPointHelpers.GlueFormToTaskPane(wizard);
                // ShowDialog blocks until the wizard closes, and the form is disposed right after.
                wizard.ShowDialog();
                wizard.Dispose();
            }
        }

        private void UpdatePageNumbers()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true)) return;

            Microsoft.Office.Interop.PowerPoint.Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
            AgendaWizardHelpers.UpdatePageNumbers(pres);
            Marshal.ReleaseComObject(pres);
        }

        /// <summary>
        /// Refreshes indicators only when the presentation tag marks them as enabled with "1";
        /// otherwise it shows a notice. There is no catch here, so errors go to the caller after
        /// the finally block releases the COM objects.
        /// </summary>
        private void UpdateIndicators()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true)) return;

            Microsoft.Office.Interop.PowerPoint.Presentation pres = null;
            Microsoft.Office.Interop.PowerPoint.Tags tags = null;
            try
            {
                pres = PowerPointHelpers.PptApp.ActivePresentation;
                tags = pres.Tags;

                if (tags["rendavo_agendawizard_indicators"] == "1") AgendaWizardHelpers.UpdateIndicators(pres, false);
                else UiHelpers.ShowInformation(ResourceManager.GetString("UpdateIndicators_NotFound"));
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
                if (pres != null) Marshal.ReleaseComObject(pres);
            }
        }

        /// <summary>
        /// Moves the selected slides to the end, then selects the slide just before where the
        /// selection used to start, so the view stays near that spot.
        /// </summary>
        private void MoveToEndOfPresentation()
        {
            if (PowerPointHelpers.HasSlideSelection(1, int.MaxValue, true))
            {
                Microsoft.Office.Interop.PowerPoint.Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
                Microsoft.Office.Interop.PowerPoint.Slides slides = pres.Slides;
                Microsoft.Office.Interop.PowerPoint.DocumentWindow dw = PowerPointHelpers.PptApp.ActiveWindow;
                Microsoft.Office.Interop.PowerPoint.Selection sel = dw.Selection;
                Microsoft.Office.Interop.PowerPoint.SlideRange sldRange = sel.SlideRange;
                Microsoft.Office.Interop.PowerPoint.Slide firstSldObj = sldRange[1];
                // Read before the move, because the slide's index changes afterwards.
                int slideIndexBeforeMove = firstSldObj.SlideIndex;

                sldRange.MoveTo(slides.Count);

                // For a selection starting at slide 5, slide 4 gets selected. For a selection
                // starting at slide 1, the clamp selects slide 1, which is now the first slide
                // that was not moved.
                slides[Math.Max(1, slideIndexBeforeMove - 1)].Select();
                Marshal.ReleaseComObject(firstSldObj);
                Marshal.ReleaseComObject(sldRange);
                Marshal.ReleaseComObject(sel);
                Marshal.ReleaseComObject(dw);
                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(pres);
            }
        }

        /// <summary>
        /// Moves hidden slides to the end, but only those before the wizard's backup slide. A slide
        /// selection is required before anything runs.
        /// </summary>
        private void MoveAllHiddenSlidesToEndOfPresentation()
        {
            if (PowerPointHelpers.HasSlideSelection(1, int.MaxValue, true))
            {
                Microsoft.Office.Interop.PowerPoint.Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
                Microsoft.Office.Interop.PowerPoint.Slides slides = pres.Slides;
                List<string> backupSlideIds = new List<string>();

                Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                try { tags = pres.Tags; } catch { }
                if (tags != null)
                {
                    // Collects every backupSlideId attribute value from the stored agenda XML; an
                    // empty tag gives no matches.
                    MatchCollection mCol = Regex.Matches(tags["RENDAVO_AGENDAWIZARD"], "backupSlideId=\"([^\"]+)\"");
                    foreach (Match m in mCol)
                    {
                        if (m.Success) backupSlideIds.Add(m.Groups[1].Value);
                    }
                    Marshal.ReleaseComObject(tags);
                }

                // Count + 1 means every slide is scanned when no backup slide is found.
                int firstHiddenSlideIndex = slides.Count + 1;

                foreach (Microsoft.Office.Interop.PowerPoint.Slide sld in slides)
                {
                    // Each slide is still released when there are no backup ids to compare.
                    if (backupSlideIds.Count > 0)
                    {
                        Microsoft.Office.Interop.PowerPoint.Tags sldTags = null;
                        try { sldTags = sld.Tags; } catch { }
                        if (sldTags != null)
                        {
                            string slideId = sldTags["rendavo_slideId"];
                            if (backupSlideIds.Contains(slideId))
                            {
                                // Overwritten on each match, so the index that remains is that of
                                // the last backup slide found in slide order.
                                firstHiddenSlideIndex = sld.SlideIndex;
                            }
                            Marshal.ReleaseComObject(sldTags);
                        }
                    }
                    Marshal.ReleaseComObject(sld);
                }

                List<int> sldIndices = new List<int>();
                // Only slides before that boundary are checked; hidden slides at or after the
                // backup slide stay in place.
                for (int i = 1; i < firstHiddenSlideIndex; i++)
                {
                    Microsoft.Office.Interop.PowerPoint.Slide sld = slides[i];
                    Microsoft.Office.Interop.PowerPoint.SlideShowTransition trns = sld.SlideShowTransition;
                    // The stored value is the current position, which the Range call below takes
                    // as an index.
                    if (trns.Hidden == MsoTriState.msoTrue) sldIndices.Add(sld.SlideIndex);
                    Marshal.ReleaseComObject(trns);
                    Marshal.ReleaseComObject(sld);
                }

                if (sldIndices.Count > 0)
                {
                    int firstHiddenSldIndex = sldIndices.First();
                    // All hidden slides are moved in one range. For 10 slides with the backup
                    // slide at 8 and slides 3 and 6 hidden, slides 3 and 6 go to the end and slide
                    // 2 is selected.
                    Microsoft.Office.Interop.PowerPoint.SlideRange sldRange = slides.Range(sldIndices.ToArray());
                    sldRange.MoveTo(slides.Count);
                    // The first hidden index is recorded before the move so the selection lands
                    // just before it, clamped to slide 1.
                    slides[Math.Max(1, firstHiddenSldIndex - 1)].Select();
                    Marshal.ReleaseComObject(sldRange);
                }
                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(pres);
            }
        }
    }
}
