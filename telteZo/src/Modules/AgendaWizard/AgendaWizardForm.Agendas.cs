/*
 * Manages the agenda wizard's agendas as a whole. It imports agendas from a presentation's tags or
 * from an XML file into the xPpt document, each in a new tab, exports the visible agenda as
 * tab-separated text or all of xPpt as XML, and deletes agendas. On OK it rebuilds the open
 * presentation. Each tab's Tag holds its Agenda, and one extra tab page without an Agenda stays
 * last, so new tabs are moved in front of it. OK runs in a fixed order: SaveSlideOrder, deletion
 * of queued slides, AgendaCreator per agenda, SortPresentation, UpdateSections, then saving to
 * tags, with deletedSlides, attachedSlides and firstAgendaSlideIndex carrying state between these
 * steps.
 */
using telteZo.Forms;
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using rendavo = telteZo.Helpers;
using System.Xml;
using talraNex;
using DevExpress.XtraTab;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using Alphaleonis.Win32.Filesystem;
using System.Diagnostics;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml.Linq;
using DevExpress.XtraGrid.Views.Grid;
using System.Runtime.InteropServices;
using DevExpress.XtraBars;

namespace telteZo.Modules.AgendaWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class AgendaWizardForm : XtraForm
    {
        /// <summary>
        /// Builds a new-format agenda element in xDoc from an older XML string whose agenda sits at
        /// /TellaNix/agenda, renaming attributes as it copies them: timeFormat becomes
        /// timeFormatId, startWith becomes startItemNo, singleSlide becomes
        /// createSingleAgendaSlide, and so on. Attributes missing on the old element keep whatever
        /// CreateBlankXmlAgenda set. The old title feeds both name and title.
        /// ImportFromPptx_ItemClick does not use the returned element; it imports the whole
        /// InnerXml of xDoc.
        /// </summary>
        private XmlElement MigrateOldAgenda(string oldAgendaXml, SafeXmlDocument xDoc)
        {
            SafeXmlDocument xmlDoc = new SafeXmlDocument();
            xmlDoc.LoadXml(oldAgendaXml);
            // If the string has no /TellaNix/agenda node, oldAgenda is null and the first
            // HasAttribute call throws. From ImportFromPptx_ItemClick that exception is caught and
            // shown as a pptx error.
            XmlElement oldAgenda = (XmlElement)xmlDoc.SelectSingleNode("/TellaNix/agenda");

            // The blank agenda is made in xDoc, the target document, so every element appended
            // below belongs to it. The old document xmlDoc is only read.
            XmlElement agenda = AgendaCreator.CreateBlankXmlAgenda(xXml, xDoc);

            if (oldAgenda.HasAttribute("title"))
            {
                agenda.SetAttribute("name", oldAgenda.GetAttribute("title"));
            }

            if (oldAgenda.HasAttribute("title"))
            {
                agenda.SetAttribute("title", oldAgenda.GetAttribute("title"));
            }

            if (oldAgenda.HasAttribute("subtitle"))
            {
                agenda.SetAttribute("subtitle", oldAgenda.GetAttribute("subtitle"));
            }

            if (oldAgenda.HasAttribute("startTime"))
            {
                agenda.SetAttribute("startTime", oldAgenda.GetAttribute("startTime"));
            }

            if (oldAgenda.HasAttribute("timeFormat"))
            {
                agenda.SetAttribute("timeFormatId", oldAgenda.GetAttribute("timeFormat"));
            }

            if (oldAgenda.HasAttribute("startWith"))
            {
                agenda.SetAttribute("startItemNo", oldAgenda.GetAttribute("startWith"));
            }

            if (oldAgenda.HasAttribute("singleSlide"))
            {
                agenda.SetAttribute("createSingleAgendaSlide", oldAgenda.GetAttribute("singleSlide"));
            }

            if (oldAgenda.HasAttribute("separatingSlides"))
            {
                agenda.SetAttribute("createSeparatingSlides", oldAgenda.GetAttribute("separatingSlides"));
            }

            if (oldAgenda.HasAttribute("backupSlide"))
            {
                agenda.SetAttribute("createBackupSlide", oldAgenda.GetAttribute("backupSlide"));
            }

            if (oldAgenda.HasAttribute("singleSlideID"))
            {
                agenda.SetAttribute("singleSlideId", oldAgenda.GetAttribute("singleSlideID"));
            }

            if (oldAgenda.HasAttribute("backupSlideID"))
            {
                agenda.SetAttribute("backupSlideId", oldAgenda.GetAttribute("backupSlideID"));
            }

            // One new item is appended per old item, in document order. text is renamed to topic,
            // break to isBreak and slideID to agendaSlideId, and the other item attributes keep
            // their names.
            XmlElement items = xDoc.CreateElement("items");
            agenda.AppendChild(items);

            foreach (XmlElement oldItem in xmlDoc.SelectNodes("/TellaNix/agenda/items/item"))
            {
                XmlElement item = xDoc.CreateElement("item");
                items.AppendChild(item);

                if (oldItem.HasAttribute("duration"))
                {
                    item.SetAttribute("duration", oldItem.GetAttribute("duration"));
                }

                if (oldItem.HasAttribute("level"))
                {
                    item.SetAttribute("level", oldItem.GetAttribute("level"));
                }

                if (oldItem.HasAttribute("generateAgendaSlide"))
                {
                    item.SetAttribute("generateAgendaSlide", oldItem.GetAttribute("generateAgendaSlide"));
                }

                if (oldItem.HasAttribute("showAgendaItem"))
                {
                    item.SetAttribute("showAgendaItem", oldItem.GetAttribute("showAgendaItem"));
                }

                if (oldItem.HasAttribute("break"))
                {
                    item.SetAttribute("isBreak", oldItem.GetAttribute("break"));
                }

                if (oldItem.HasAttribute("text"))
                {
                    item.SetAttribute("topic", oldItem.GetAttribute("text"));
                }

                if (oldItem.HasAttribute("responsible"))
                {
                    item.SetAttribute("responsible", oldItem.GetAttribute("responsible"));
                }

                if (oldItem.HasAttribute("slideID"))
                {
                    item.SetAttribute("agendaSlideId", oldItem.GetAttribute("slideID"));
                }            
            }

            return agenda;
        }

        /// <summary>
        /// Wraps the element in an Agenda and resolves its layout by looking up the agenda's
        /// LayoutId under /rendavo/layouts of the element's own document. If no layout element
        /// matches, the first entry of the layouts list is used. Example: an agenda with LayoutId
        /// "3" in a document holding only layout "1" gets layouts[0].
        /// </summary>
        private Agenda CreateAgenda(XmlElement xAgenda)
        {
            Agenda agenda = new Agenda(xAgenda);
            XmlElement xLayout = (XmlElement)xAgenda.OwnerDocument.SelectSingleNode(String.Format("/rendavo/layouts/layout[@id='{0}']", agenda.LayoutId));
            agenda.Layout = (xLayout == null) ? layouts[0] : new Layout(xLayout);
            
            return agenda;
        }

        /// <summary>
        /// Creates a tab captioned with the agenda name and stores the agenda in Tag, where every
        /// other method reads it back. Moving the tab to index Count - 2 keeps the trailing page
        /// last. Example: with tabs A, B and the trailing page T, the new tab C is added at index
        /// 3, then moved to index 2, giving A, B, C, T.
        /// </summary>
        private XtraTabPage AddTab(Agenda agenda)
        {
            XtraTabPage tab = Tabs.TabPages.Add(agenda.Name);
            tab.Tag = agenda;
            Tabs.TabPages.Move(Tabs.TabPages.Count - 2, tab);
            return tab;
        }

        /// <summary>
        /// Lets the user pick one .pptx through PowerPoint's own file dialog and reads two
        /// presentation tags from it. rendavo_AgendaWizard holds a whole agendas document, as
        /// OkButton_Click writes it. rendavo_AgendaWizardXml holds a single agenda in the older
        /// format, which is migrated first.
        /// </summary>
        private void ImportFromPptx_ItemClick(object sender, ItemClickEventArgs e)
        {
            Microsoft.Office.Core.FileDialog dlg = PowerPointHelpers.PptApp.get_FileDialog(MsoFileDialogType.msoFileDialogFilePicker);
            dlg.AllowMultiSelect = false;
            FileDialogFilters filters = dlg.Filters;
            filters.Clear();
            filters.Add(resources.GetString("FileDialogFilter_Pptx"), "*.pptx");
            dlg.Title = resources.GetString("ImportFromPptx_Caption");

            // FileDialog.Show returns -1 when the user confirms the dialog and 0 when they cancel.
            if (dlg.Show() == -1)
            {
                FileDialogSelectedItems items = dlg.SelectedItems;

                if (items.Count == 1)
                {
                    Presentations presentations = PowerPointHelpers.PptApp.Presentations;
                    Presentation sourcePres = null;

                    try
                    {
                        // The arguments are ReadOnly false, Untitled true and WithWindow false, so
                        // the file opens as an untitled presentation with no visible window.
                        sourcePres = presentations.Open(items.Item(1), MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);

                        if (sourcePres != null)
                        {
                            Tags tags = sourcePres.Tags;
                            string agendasXml = tags["rendavo_AgendaWizard"];
                            string agendaXml = tags["rendavo_AgendaWizardXml"];
                            // Every COM object taken from PowerPoint here, namely tags,
                            // presentations, items, filters and the dialog, is released explicitly
                            // with Marshal.ReleaseComObject once it is no longer needed.
                            Marshal.ReleaseComObject(tags);

                            // The old single-agenda tag is checked first, so when both tags hold
                            // text the old one is used and the newer one is ignored. The migrated
                            // agenda goes into a fresh document from AgendaCreator.CreateNewXml,
                            // whose InnerXml is then imported like a regular export.
                            if (agendaXml.Length > 0)
                            {
                                SafeXmlDocument agendasDoc = AgendaCreator.CreateNewXml();
                                MigrateOldAgenda(agendaXml, agendasDoc);
                                ImportAgendas(agendasDoc.InnerXml);
                            }
                            else if (agendasXml.Length > 0)
                            {
                                ImportAgendas(agendasXml);
                            }
                            else
                            {
                                UiHelpers.ShowInformation(resources.GetString("ImportFromPptx_NoAgendasFound"));
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                        UiHelpers.ShowError(resources.GetString("ImportFromPptx_PptxError"));
                    }
                    finally
                    {
                        // Runs whether reading succeeded or threw, so the windowless source
                        // presentation is closed and released in both cases.
                        if (sourcePres != null)
                        {
                            sourcePres.Close();
                            Marshal.ReleaseComObject(sourcePres);
                        }
                    }

                    Marshal.ReleaseComObject(presentations);
                }

                Marshal.ReleaseComObject(items);
            }

            Marshal.ReleaseComObject(filters);
            Marshal.ReleaseComObject(dlg);            
        }

        /// <summary>
        /// Reads the whole chosen file as text and hands it to ImportAgendas. Errors while reading
        /// the file are logged and shown here; errors in the XML itself are caught inside
        /// ImportAgendas and get their own message.
        /// </summary>
        private void ImportFromXml_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = "xml";
                dlg.CheckFileExists = true;
                dlg.Title = resources.GetString("ImportFromXml_Caption");
                dlg.Filter = resources.GetString("FileDialogFilter_Xml") + " (*.xml)|*.xml";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // File resolves to Alphaleonis.Win32.Filesystem.File through the using
                        // directives, not to System.IO.File.
                        string xml = File.ReadAllText(dlg.FileName);
                        ImportAgendas(xml);
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                        UiHelpers.ShowError(resources.GetString("ImportFromXml_XmlError"));
                    }
                }
            }
        }

        /// <summary>
        /// Parses the XML, commits the visible tab, then copies each /rendavo/contents/agenda into
        /// xPpt, blanks its slide ids, brings along its layout when xPpt has none with that id, and
        /// opens a tab for it. Parsing comes first, so malformed XML changes nothing in the form. A
        /// failure later in the loop is logged and shown, and agendas already appended stay in xPpt
        /// and in their tabs.
        /// </summary>
        private void ImportAgendas(string xml)
        {
            try
            {
                SafeXmlDocument newAgendas = new SafeXmlDocument();
                newAgendas.LoadXml(xml);

                //Save changes in current visible agenda
                Agenda curAgenda = Tabs.SelectedTabPage.Tag as Agenda;
                // An agenda without items is deleted with its tab instead of saved, so an empty
                // tab is not kept beside the imported ones.
                if (curAgenda.AgendaItems.Count > 0)
                {
                    SaveTab(Tabs.SelectedTabPage);
                }
                else
                {
                    DeleteCurrentAgenda();
                }

                // Runs after the visible tab is saved or deleted and before any imported agenda is
                // appended to xPpt.
                SaveAgenda();

                //Now add all new agendas
                XmlElement contents = (XmlElement)xPpt.SelectSingleNode("/rendavo/contents");
                XmlElement layouts = (XmlElement)xPpt.SelectSingleNode("/rendavo/layouts");

                int agendaCount = 0;
                foreach (XmlElement newCurAgenda in newAgendas.SelectNodes("/rendavo/contents/agenda"))
                {
                    //add the current agenda
                    XmlElement newCurAgendaCopy = (XmlElement)xPpt.ImportNode(newCurAgenda, true);
                    contents.AppendChild(newCurAgendaCopy);

                    //reset the slide IDs
                    foreach (XmlAttribute agendaSlideIdAttr in newCurAgendaCopy.SelectNodes(".//@agendaSlideId"))
                    {
                        agendaSlideIdAttr.Value = string.Empty;
                    }

                    foreach (XmlAttribute backupSlideIdAttr in newCurAgendaCopy.SelectNodes(".//@backupSlideId"))
                    {
                        backupSlideIdAttr.Value = string.Empty;
                    }

                    foreach (XmlAttribute singleSlideIdAttr in newCurAgendaCopy.SelectNodes(".//@singleSlideId"))
                    {
                        singleSlideIdAttr.Value = string.Empty;
                    }

                    //if the layout doesn't exist yet in the current agendas, then add it
                    XmlElement curLayout = (XmlElement)xPpt.SelectSingleNode(String.Format("/rendavo/layouts/layout[@id='{0}']", newCurAgenda.GetAttribute("layoutId")));
                    if (curLayout == null)
                    {
                        XmlElement newLayout = (XmlElement)newAgendas.SelectSingleNode(String.Format("/rendavo/layouts/layout[@id='{0}']", newCurAgenda.GetAttribute("layoutId")));
                        if (newLayout != null)
                        {
                            XmlElement newLayoutCopy = (XmlElement)xPpt.ImportNode(newLayout, true);
                            layouts.AppendChild(newLayoutCopy);
                        }
                    }

                    AddTab(CreateAgenda(newCurAgendaCopy));
                    agendaCount++;
                }

                // Exactly one agenda uses the singular message. Any other count, zero included, is
                // inserted into the plural message.
                if (agendaCount == 1)
                {
                    UiHelpers.ShowInformation(resources.GetString("ImportAgendas_Success_Single"));
                }
                else
                {
                    UiHelpers.ShowInformation(String.Format(resources.GetString("ImportAgendas_Success"), agendaCount));
                }

                //Activate last table
                Tabs.SelectedTabPageIndex = Math.Max(Tabs.TabPages.Count - 2, 0);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                UiHelpers.ShowError(resources.GetString("ImportAgendas_XmlError"));
            }
        }

        /// <summary>
        /// Saves the visible tab, then copies its items as tab-separated text with one row per
        /// item. Only checked columns are included, in the order of agenda.Columns.Values. A header
        /// row of the column labels in the agenda's culture comes first, but only when the layout
        /// has headings. Example: with two checked columns labelled L1 and L2 and items (a, x) and
        /// (b, y), the result is L1\tL2, a\tx and b\ty on three lines, with no trailing line break.
        /// </summary>
        private void ExportToClipboard_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveTab(Tabs.SelectedTabPage);

            Agenda agenda = (Agenda)Tabs.SelectedTabPage.Tag;

            // An agenda with no items shows a warning and leaves the clipboard unchanged.
            if (agenda.AgendaItems.Count == 0)
            {
                UiHelpers.ShowWarning(resources.GetString("ExportToClipboard_NoAgendaItemsWarning"));
                return;
            }

            StringBuilder sb = new StringBuilder();

            if (agenda.Layout.Headings.Count > 0)
            {
                foreach (Column col in agenda.Columns.Values)
                {
                    if (col.Checked)
                    {
                        sb.Append(col.GetLabelInCulture(agenda.Culture));
                        sb.Append("\t");
                    }
                }

                // When a column was appended, the last character is its tab separator, and it is
                // removed here.
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }

                sb.AppendLine();
            }

            foreach (AgendaItem agendaItem in agenda.AgendaItems)
            {
                foreach (Column col in agenda.Columns.Values)
                {
                    if (col.Checked)
                    {
                        sb.Append(agendaItem.Columns[col.Field].Value);
                        sb.Append("\t");
                    }
                }

                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }

                sb.AppendLine();
            }

            if (sb.Length > 0)
            {
                // Removes the final line break. The two characters match the "\r\n" that
                // AppendLine writes as Environment.NewLine on Windows.
                sb.Remove(sb.Length - 2, 2);
            }

            Clipboard.SetText(sb.ToString());

            UiHelpers.ShowInformation(resources.GetString("ExportToClipboard_Success"));
        }

        /// <summary>
        /// Commits the visible tab, then writes the whole of xPpt, with every agenda and layout
        /// under /rendavo, to the chosen file. This is the same shape that ImportAgendas reads
        /// back.
        /// </summary>
        private void ExportToXml_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveTab(Tabs.SelectedTabPage);
            SaveAgenda();

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "xml";
                dlg.Filter = resources.GetString("FileDialogFilter_Xml") + " (*.xml)|*.xml";
                dlg.CheckPathExists = true;
                dlg.Title = resources.GetString("ExportToXml_Caption");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    xPpt.Save(dlg.FileName);
                    UiHelpers.ShowInformation(resources.GetString("ExportToXml_Success"));
                }
            }
        }

        /// <summary>
        /// Removes the visible agenda. When only the trailing page is left (Count == 1), it creates
        /// a blank agenda in xPpt and selects it, so deleting the last agenda leaves one empty
        /// agenda instead of none.
        /// </summary>
        private void DeleteAgenda_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteCurrentAgenda();
            
            //Create new agenda if all agendas are deleted
            if (Tabs.TabPages.Count == 1)
            {
                XmlElement agenda = AgendaCreator.CreateBlankXmlAgenda(xXml, xPpt);
                AddTab(CreateAgenda(agenda));
                Tabs.SelectedTabPageIndex = 0;
            }
        }

        /// <summary>
        /// Queues every slide of the visible agenda in deletedSlides: each item's agenda slide, the
        /// single slide and the backup slide. It deletes their sections in the presentation at
        /// once, then removes the tab. The queued slides themselves are deleted later, in
        /// OkButton_Click. When the selected tab holds no Agenda, as the trailing page does,
        /// nothing happens.
        /// </summary>
        private void DeleteCurrentAgenda()
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;

            if (agenda != null)
            {
                foreach (AgendaItem agendaItem in agenda.AgendaItems)
                {
                    deletedSlides.Add(agendaItem.AgendaSlideId);
                    DeleteSection(agendaItem.SectionId);
                }

                if (!String.IsNullOrEmpty(agenda.SingleSlideId))
                {
                    deletedSlides.Add(agenda.SingleSlideId);
                }

                if (!String.IsNullOrEmpty(agenda.BackupSlideId))
                {
                    deletedSlides.Add(agenda.BackupSlideId);
                    DeleteSection(agenda.BackupSectionId);
                }

                Tabs.TabPages.Remove(Tabs.SelectedTabPage);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Applies every agenda tab to the open presentation behind a progress window. Any
        /// exception closes the progress window and is reported as a warning.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            bool firstAgendaSlideIsFirstSlide = false;
            // The selected slide is remembered by id rather than by index, because slides are
            // deleted and moved below. It is reselected after the wizard closes.
            int currentSlideId = PowerPointHelpers.GetCurrentSlideId();

            // Only the visible tab is committed here. It must reach its Agenda before
            // SaveSlideOrder reads the agendas' flags.
            SaveTab(Tabs.SelectedTabPage);

            this.Hide();

            Progress f = new Progress(false);
            f.Title = resources.GetString("ProgressTitle");
            f.Heading = resources.GetString("ProgressHeading");
            f.Info = "";
            f.Show();
            f.Refresh();

            try
            {
                //First save new order to xml-Document
                SaveSlideOrder();

                // SaveSlideOrder has run just above. It fills deletedSlides with slides that are
                // no longer wanted and records which slides follow each agenda slide, both of
                // which the deletion loop and SortPresentation depend on.
                Slides slides = ppt.Slides;

                //Delete old slides
                foreach (string id in deletedSlides)
                {
                    // An id whose slide is no longer in the presentation is skipped.
                    Slide oldSlide = AgendaWizardHelpers.FindSlideById(ppt, id);
                    if (oldSlide != null)
                    {
                        oldSlide.Delete();
                        Marshal.ReleaseComObject(oldSlide);
                    }
                }

                Marshal.ReleaseComObject(slides);

                bool createPageNumberTag = false;

                // AgendaCreator runs once for each agenda with at least one visible item; the
                // others get no slides created. If any of those agendas shows the page-number
                // column, the page-number tag is set later.
                foreach (XtraTabPage tab in Tabs.TabPages)
                {
                    Agenda agenda = tab.Tag as Agenda;

                    if (agenda != null && agenda.VisibleAgendaItems.Count > 0)
                    {
                        if (agenda.Columns[Field.PageNo].Checked)
                        {
                            createPageNumberTag = true;
                        }

                        AgendaCreator creator = new AgendaCreator(ppt, agenda, f);
                        creator.CreateAgenda();
                    }
                }

                //Sort Presentation
                f.Info = resources.GetString("ProgressInfo_SortingPresentation");
                // Sorting runs after creation so that the agenda slides can be found by id. The
                // slides SaveSlideOrder attached to them move along with them.
                SortPresentation();

                //Update sections
                UpdateSections();

                //Update xml
                SaveAgenda();

                // The full xPpt goes into the newer tag and the old single-agenda tag is removed,
                // so ImportFromPptx_ItemClick on this presentation will read the newer format.
                Tags tags = ppt.Tags;
                tags.Add("rendavo_AgendaWizard", xPpt.OuterXml);
                tags.Delete("rendavo_AgendaWizardXml");

                // A value of "1" marks the presentation for page-number updates, and the numbers
                // are updated at once. Without the page-number column the tag is removed.
                if (createPageNumberTag)
                {
                    tags.Add("rendavo_agendaWizard_updatePageNumbers", "1");
                    f.Info = resources.GetString("ProgressInfo_UpdatingPageNumbers");
                    AgendaWizardHelpers.UpdatePageNumbers(ppt);
                }
                else
                {
                    tags.Delete("rendavo_agendaWizard_updatePageNumbers");
                }
                    
                Marshal.ReleaseComObject(tags);

                UpdateIndicators();
                f.Close();
                Close();
                PowerPointHelpers.SelectSlideId(currentSlideId);
                if (firstAgendaSlideIsFirstSlide)
                {
                    UiHelpers.ShowInformation(resources.GetString("OkButton_Click_MovedToEnd"));
                }
            }
            catch (Exception ex)
            {
                f.Close();
                UiHelpers.ReportError(ex, EventLogEntryType.Warning);
            }
        }

        private void UpdateIndicators()
        {
            AgendaWizardHelpers.UpdateIndicators(ppt, true);
        }

        /// <summary>
        /// Records, before any slide is moved or deleted, which slides follow which agenda slide.
        /// Each slide whose rendavo_slideID tag is in the known set opens a group, and every later
        /// slide up to the next such slide is attached to it by SlideID. Slides before the first
        /// agenda slide join no group. Example: title(1), agenda A(2), content(3), content(4),
        /// agenda B(5) gives A -&gt; [id of 3, id of 4] and B -&gt; []. It also moves ids of slides
        /// that are no longer wanted into deletedSlides and clears them on the agenda, so
        /// OkButton_Click must call this before deleting slides.
        /// </summary>
        private void SaveSlideOrder()
        {
            // allSlides holds every agenda slide id the wizard knows of, wanted or not. Because of
            // that, a slide about to be deleted still opens its own group in the scan below, and
            // the slides after it are not attached to the previous agenda slide.
            List<string> allSlides = new List<string>();

            //Provides a list with all slides to be attached
            foreach (XtraTabPage tab in Tabs.TabPages)
            {
                Agenda agenda = tab.Tag as Agenda;

                if (agenda != null)
                {
                    if (!String.IsNullOrEmpty(agenda.SingleSlideId))
                    {
                        allSlides.Add(agenda.SingleSlideId);

                        //Update slide-references in XML
                        if (!agenda.CreateSingleAgendaSlide || agenda.AgendaItems.Count == 0)
                        {
                            deletedSlides.Add(agenda.SingleSlideId);
                            agenda.SingleSlideId = String.Empty;
                        }
                    }

                    foreach (AgendaItem agendaItem in agenda.AgendaItems)
                    {
                        if (!String.IsNullOrEmpty(agendaItem.AgendaSlideId))
                        {
                            allSlides.Add(agendaItem.AgendaSlideId);

                            //Update slide-references in XML
                            if (!agenda.CreateSeparatingSlides || !agendaItem.GenerateAgendaSlide)
                            {
                                deletedSlides.Add(agendaItem.AgendaSlideId);
                                DeleteSection(agendaItem.SectionId);
                                agendaItem.AgendaSlideId = String.Empty;
                            }
                        }
                    }

                    if (!String.IsNullOrEmpty(agenda.BackupSlideId))
                    {
                        allSlides.Add(agenda.BackupSlideId);

                        //Update slide-references in XML
                        if (!agenda.CreateBackupSlide || agenda.AgendaItems.Count == 0)
                        {
                            deletedSlides.Add(agenda.BackupSlideId);
                            DeleteSection(agenda.BackupSectionId);
                            agenda.BackupSlideId = String.Empty;
                        }
                    }
                }
            }

            // deletedSlides can also hold ids queued by DeleteCurrentAgenda for tabs already
            // removed. Adding them lets those slides open groups too, so their content does not
            // move with another agenda.
            allSlides.AddRange(deletedSlides);

            //Provides a list which slide should directly follow which slide.
            attachedSlides = new Dictionary<string, List<int>>();
            // SlideIndex starts at 1, so 0 means that no agenda slide has been found yet.
            firstAgendaSlideIndex = 0;

            Slides slides = ppt.Slides;
            string currentSlideId = null;

            foreach (Slide slide in slides)
            {
                Tags tags = slide.Tags;
                string curSlideId = tags["rendavo_slideID"];

                // The ContainsKey test means a second slide carrying an id already seen, such as a
                // copied slide, opens no new group. It is attached to the current group instead.
                if (!string.IsNullOrEmpty(curSlideId) && allSlides.Contains(curSlideId) && !attachedSlides.ContainsKey(curSlideId))
                {
                    attachedSlides.Add(curSlideId, new List<int>());
                    currentSlideId = curSlideId;

                    if (firstAgendaSlideIndex == 0)
                    {
                        firstAgendaSlideIndex = slide.SlideIndex;
                    }
                }
                else
                {
                    if (currentSlideId != null)
                    {
                        // Attached slides are stored by SlideID, which stays stable, rather than
                        // by SlideIndex, which shifts as slides are deleted and moved.
                        attachedSlides[currentSlideId].Add(slide.SlideID);
                    }
                }

                Marshal.ReleaseComObject(tags);
                Marshal.ReleaseComObject(slide);
            }

            Marshal.ReleaseComObject(slides);
        }

        /// <summary>
        /// Walks the tabs in order and places each agenda's slides from one running index. The
        /// single slide comes first, then each generating item's slide, then the backup slide, each
        /// followed by its attached slides. The start is firstAgendaSlideIndex, or
        /// layouts.FirstAgendaSlideIndex when that is 0; if both are 0, nothing moves. Example:
        /// start 2, a single slide with nothing attached, then item A with two attached slides:
        /// single goes to 2, A to 3, its slides to 4 and 5, and the next slide to 6.
        /// </summary>
        private void SortPresentation()
        {
            int currentIndex = firstAgendaSlideIndex;

            if (currentIndex == 0)
            {
               currentIndex = layouts.FirstAgendaSlideIndex;
            }

            if (currentIndex > 0)
            {
                foreach (XtraTabPage tab in Tabs.TabPages)
                {
                    Agenda agenda = tab.Tag as Agenda;

                    if (agenda != null)
                    {
                        if (agenda.CreateSingleAgendaSlide && !String.IsNullOrEmpty(agenda.SingleSlideId))
                        {
                            currentIndex = SortSlides(agenda.SingleSlideId, attachedSlides, currentIndex);
                        }

                        if (agenda.CreateSeparatingSlides)
                        {
                            foreach (AgendaItem agendaItem in agenda.AgendaItems)
                            {
                                if (agendaItem.GenerateAgendaSlide)
                                {
                                    // PageNo is set to the target index before the move. If the
                                    // slide is not found, PageNo still gets that index, and the
                                    // next slide is placed at the same index.
                                    agendaItem.PageNo = currentIndex;
                                    currentIndex = SortSlides(agendaItem.AgendaSlideId, attachedSlides, currentIndex);
                                }
                            }
                        }

                        if (agenda.CreateBackupSlide && !String.IsNullOrEmpty(agenda.BackupSlideId))
                        {
                            currentIndex = SortSlides(agenda.BackupSlideId, attachedSlides, currentIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the slide to currentIndex, then each attached slide right after it, and returns
        /// the next free index. If the slide is not found, the index comes back unchanged and its
        /// attached slides stay where they are.
        /// </summary>
        private int SortSlides(string slideId, Dictionary<string, List<int>> attachedSlides, int currentIndex)
        {
            Slide slide = AgendaWizardHelpers.FindSlideById(ppt, slideId);

            if (slide != null)
            {
                slide.MoveTo(currentIndex);
                currentIndex++;
                Marshal.ReleaseComObject(slide);

                if (attachedSlides.ContainsKey(slideId))
                {
                    foreach (int sId in attachedSlides[slideId])
                    {
                        // Attached entries are SlideIDs, so FindBySlideID finds them regardless of
                        // how earlier moves have shifted indexes.
                        Slide attSlide = ppt.Slides.FindBySlideID(sId);
                        attSlide.MoveTo(currentIndex);
                        currentIndex++;
                        Marshal.ReleaseComObject(attSlide);
                    }
                }
            }

            return currentIndex;
        }

        /// <summary>
        /// Rebuilds the sections of each agenda. It deletes the section recorded for each item and
        /// for the backup slide, keeping their slides, and clears the stored id. When sections are
        /// enabled, it adds a section before each generated agenda slide and before the backup
        /// slide, and stores the new ids for the next run. The item section name is the item
        /// number, a space, and the topic with "\r\n" turned into spaces; for example, item number
        /// 2 and topic "Budget\r\nReview" give "2 Budget Review".
        /// </summary>
        private void UpdateSections()
        {
            //Disable sections in previous version due to unsolved number in section-id
            if (!ppt.Name.EndsWith(".ppt", StringComparison.Ordinal) && !ppt.Name.EndsWith(".pot", StringComparison.Ordinal))
            {
                SectionProperties sections = ppt.SectionProperties;

                foreach (XtraTabPage tab in Tabs.TabPages)
                {
                    Agenda agenda = tab.Tag as Agenda;

                    if (agenda != null)
                    {
                        foreach (AgendaItem agendaItem in agenda.AgendaItems)
                        {
                            //Delete section for agendaItems
                            if (!String.IsNullOrEmpty(agendaItem.SectionId))
                            {
                                // Scans from the last section to the first and stops at the first
                                // match. Delete(i, false) removes only the section, not its
                                // slides, and an exception from Delete just ends the search.
                                for (int i = sections.Count; i > 0; i--)
                                {
                                    if (sections.SectionID(i).Equals(agendaItem.SectionId))
                                    {
                                        try
                                        {
                                            sections.Delete(i, false);
                                            break;
                                        }
                                        catch { break; }
                                    }
                                }
                                // The stored id is cleared even when no section with that id was
                                // found.
                                agendaItem.SectionId = null;
                            }

                            //If requested, create new section befor agendaItem
                            if (agenda.CreateSections && agenda.CreateSeparatingSlides)
                            {
                                if (agendaItem.GenerateAgendaSlide)
                                {
                                    Slide slide = AgendaWizardHelpers.FindSlideById(ppt, agendaItem.AgendaSlideId);
                                    if (slide != null)
                                    {
                                        // AddBeforeSlide returns the new section's index, and
                                        // SectionID turns it into the id that is stored for the
                                        // next run.
                                        int newSectionId = sections.AddBeforeSlide(slide.SlideIndex, agendaItem.ItemNoString + " " + agendaItem.Topic.Replace("\r\n", " "));
                                        agendaItem.SectionId = sections.SectionID(newSectionId);
                                        Marshal.ReleaseComObject(slide);
                                    }
                                }
                            }
                        }

                        if (!String.IsNullOrEmpty(agenda.BackupSectionId))
                        {
                            for (int i = sections.Count; i > 0; i--)
                            {
                                if (sections.SectionID(i).Equals(agenda.BackupSectionId))
                                {
                                    sections.Delete(i, false);
                                    break;
                                }
                            }
                            agenda.BackupSectionId = null;
                        }

                        if (agenda.CreateSections && agenda.CreateBackupSlide && !String.IsNullOrEmpty(agenda.BackupSlideId))
                        {
                            Slide backupSlide = AgendaWizardHelpers.FindSlideById(ppt, agenda.BackupSlideId);
                            if (backupSlide != null)
                            {
                                int newSectionId = sections.AddBeforeSlide(backupSlide.SlideIndex, agenda.BackupSlideTitle);
                                agenda.BackupSectionId = sections.SectionID(newSectionId);
                                Marshal.ReleaseComObject(backupSlide);
                            }
                        }
                    }
                }

                Marshal.ReleaseComObject(sections);
            }
        }

        /// <summary>
        /// Removes the section with this id but keeps its slides. A null id, or an id that matches
        /// no section, changes nothing.
        /// </summary>
        private void DeleteSection(string sectionId)
        {
            if (sectionId != null)
            {
                SectionProperties sections = ppt.SectionProperties;

                for (int i = sections.Count; i > 0; i--)
                {
                    if (sections.SectionID(i).Equals(sectionId))
                    {
                        sections.Delete(i, false);
                        break;
                    }
                }
                Marshal.ReleaseComObject(sections);
            }
        }

        /// <summary>
        /// Loads the tab's Agenda into the editors and binds its items to the grid. It then
        /// recomputes levels, item numbers and time slots, and sizes the columns.
        /// </summary>
        private void PopulateTab(XtraTabPage tab)
        {
            Agenda agenda = tab.Tag as Agenda;

            NameText.Text = agenda.Name;
            Title.Text = agenda.Title;
            Subtitle.Text = agenda.Subtitle;
            StartTime.Time = agenda.StartTime;
            StartItemNo.EditValue = agenda.StartItemNo;

            ShowPageNumber.Checked = agenda.Columns[Field.PageNo].Checked;
            ShowTimeSlot.Checked = agenda.Columns[Field.TimeSlot].Checked;
            ShowFreeColumn.Checked = agenda.Columns[Field.FreeColumn].Checked;
            ShowResponsible.Checked = agenda.Columns[Field.Responsible].Checked;

            CreateBackupSlide.Checked = agenda.CreateBackupSlide;
            CreateSeparatingSlides.Checked = agenda.CreateSeparatingSlides;
            HideSeparatingSlides.Checked = agenda.HideSeparatingSlides;
            CreateSingleAgendaSlide.Checked = agenda.CreateSingleAgendaSlide;

            CreateSections.Checked = agenda.CreateSections;
            // Sections can be turned on only when they are available and separating slides are on,
            // because UpdateSections creates item sections only in front of separating slides.
            this.CreateSections.Enabled = this.sectionsAvailable && agenda.CreateSeparatingSlides;

            Layout agendaLayout = layouts.Find(l => l.Id == agenda.LayoutId);

            //If layout is not available, an external layout is used.
            //For external layout, add entry in layouts.
            if (agendaLayout != null)
            {
                agenda.Layout = agendaLayout;
            }
            else
            {
                agendaLayout = agenda.Layout;
                agendaLayout.External = true;
                // A layout that is not in the list is marked External and stays in the list for
                // later tabs. The tooltip below is set whenever any listed layout is External.
                layouts.Add(agendaLayout);
            }

            Subtitle.Visible = (agendaLayout.Subtitle != null);
            SubtitleLabel.Visible = (agendaLayout.Subtitle != null);
            IncreaseLevelButton.Visible = (agendaLayout.Settings.AllowedLevels > 1);
            DecreaseLevelButton.Visible = (agendaLayout.Settings.AllowedLevels > 1);

            LayoutEdit.Properties.Items.Clear();
            LayoutEdit.ToolTip = string.Empty;

            foreach (Layout layout in layouts)
            {
                LayoutEdit.Properties.Items.Add(layout);
                if (layout.External)
                {
                    LayoutEdit.ToolTip = resources.GetString("LayoutEdit_Tooltip");
                }
            }

            LayoutEdit.SelectedItem = agendaLayout;
            LayoutEdit.Width = LayoutEdit.CalcBestSize().Width;

            PopulateSizingModes(agenda.Layout, agenda.SizingModeId);
            PopulateTimeFormats(agenda.Layout, agenda.TimeFormatId);
            PopulateFontSizes(agenda.Layout.Settings.AllowedFontSizes);

            // Index 0 stands for automatic sizing; otherwise the stored size is selected by its
            // text.
            if (agenda.FontSizeAuto)
            {
                FontSize.SelectedIndex = 0;
            }
            else
            {
                FontSize.EditValue = agenda.FontSize.ToString();
            }

            PopulateHeadings(agenda, agenda.Layout);
            PopulateShowColumns(agenda, agenda.Layout);

            Contents.DataSource = agenda.AgendaItems;

            agenda.UpdateLevelsAndParents();
            UpdateItemNumbers(true);
            UpdateTimeSlots(true);

            freeColumn.Width = ContentsView.CalcColumnBestWidth(freeColumn);
            responsible.Width = ContentsView.CalcColumnBestWidth(responsible);
            topic.Width = 350;

            PopulateIndicators(agenda);
        }

        /// <summary>
        /// Shows the indicators checkbox only when the layout has indicators, and checks it only
        /// when the agenda also asks for them. The caption comes from the indicators' label in the
        /// current culture when that label is not blank; otherwise the existing text stays.
        /// </summary>
        private void PopulateIndicators(Agenda agenda)
        {
            bool indicatorsAvailable = agenda.Layout.Indicators != null && agenda.Layout.Indicators.Count > 0;
            CreateIndicators.Visible = indicatorsAvailable;
            CreateIndicators.Checked = indicatorsAvailable && agenda.CreateIndicators;

            if (indicatorsAvailable && agenda.Layout.Indicators.Xml != null && !String.IsNullOrWhiteSpace(agenda.Layout.Indicators.Xml.GetAttributeInCurrentCulture("label")))
            {
                CreateIndicators.Text = agenda.Layout.Indicators.Xml.GetAttributeInCurrentCulture("label");
                CreateIndicators.Width = CreateIndicators.CalcBestSize().Width;
            }
        }
    }
}
