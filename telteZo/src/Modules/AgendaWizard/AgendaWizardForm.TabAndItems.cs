/*
 * Lets the agenda wizard edit one agenda per tab. It fills the editor controls from an agenda and
 * its layout, writes them back, rebuilds the combined XML document, and handles editing of agenda
 * items in the grid. Each tab page keeps its Agenda in Tag. The last tab page holds no agenda and
 * acts as an "add" button: Tabs_MouseUp creates a new agenda when it is clicked, and
 * Tabs_SelectedPageChanged neither saves nor populates it. Choosing a layout runs the Populate
 * methods in a fixed order, and almost every item edit ends by calling UpdateItemNumbers and
 * UpdateTimeSlots, which recompute values on the selected tab's agenda and resize the grid
 * columns.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;


namespace telteZo.Modules.AgendaWizard
{
    public partial class AgendaWizardForm : XtraForm
    {
        /// <summary>
        /// Fills the sizing mode combo with the modes the layout allows and selects the one whose
        /// id equals selectedId, falling back to the first entry.
        /// </summary>
        private void PopulateSizingModes(Layout layout, SizingModeId selectedId)
        {
            SizingModeEdit.Properties.Items.Clear();
            // Resetting the index first means that if selectedId is not among the added modes, the
            // index is still -1 when the fallback check below runs.
            SizingModeEdit.SelectedIndex = -1;
            // A null list means the layout puts no limit on sizing modes, so every mode in
            // AgendaWizardHelpers.SizingModes is offered.
            if (layout.Settings.AllowedSizingModeIds == null)
            {
                foreach (SizingMode sizingMode in AgendaWizardHelpers.SizingModes.Values)
                {
                    SizingModeEdit.Properties.Items.Add(sizingMode);
                    if (sizingMode.Id == selectedId)
                        SizingModeEdit.SelectedItem = sizingMode;
                }
            }
            else
            {
                foreach (int allowedSizingModeIndex in layout.Settings.AllowedSizingModeIds)
                {
                    // Allowed ids are stored as ints and cast to the enum. An id that has no entry
                    // in the dictionary is skipped by TryGetValue and does not appear in the list.
                    SizingModeId sizingModeId = (SizingModeId)allowedSizingModeIndex;
                    if (AgendaWizardHelpers.SizingModes.TryGetValue(sizingModeId, out SizingMode sizingMode))
                    {
                        SizingModeEdit.Properties.Items.Add(sizingMode);
                        if (sizingModeId == selectedId)
                            SizingModeEdit.SelectedItem = sizingMode;
                    }
                }
            }
            // If the stored mode was not offered, the first entry is selected. If the list is
            // empty, nothing is selected.
            if (SizingModeEdit.SelectedIndex == -1 && SizingModeEdit.Properties.Items.Count > 0)
                SizingModeEdit.SelectedIndex = 0;
            // Resizes the editor to the width of its widest entry.
            SizingModeEdit.Width = SizingModeEdit.CalcBestSize().Width;
        }

        /// <summary>
        /// Shows a culture picker with one HeadingsItem per layout culture, but only when the
        /// layout has both headings and cultures. Otherwise the label and picker are hidden.
        /// </summary>
        private void PopulateHeadings(Agenda agenda, Layout layout)
        {
            // populatingHeadings stays true while the items are added and selected. The finally
            // block resets it even if filling throws.
            try
            {
                populatingHeadings = true;
                if (layout.Headings.Count > 0 && layout.Cultures.Count > 0)
                {
                    // Items are cleared only in this branch. When the picker is hidden, its old
                    // items are left in place.
                    HeadingsEdit.Properties.Items.Clear();
                    foreach (var culture in layout.Cultures)
                    {
                        var index = HeadingsEdit.Properties.Items.Add(new HeadingsItem(culture));
                        // A culture matches when both are null, or when both exist and have the
                        // same Name. This compares by name, not by instance.
                        if ((agenda.Culture == null && culture == null) || (agenda.Culture != null && culture != null && culture.Name == agenda.Culture.Name))
                            HeadingsEdit.SelectedIndex = index;
                    }
                    // When no culture matched the agenda's culture, the first culture is selected
                    // instead.
                    if (HeadingsEdit.SelectedIndex == -1)
                        HeadingsEdit.SelectedIndex = 0;
                    HeadingsEdit.Width = HeadingsEdit.CalcBestSize().Width;

                    HeadingsLabel.Visible = true;
                    HeadingsEdit.Visible = true;
                }
                else
                {
                    HeadingsLabel.Visible = false;
                    HeadingsEdit.Visible = false;
                }
            }
            finally
            {
                populatingHeadings = false;
            }
        }

        /// <summary>
        /// Works like PopulateSizingModes, but for time formats: a null allowed list offers every
        /// format, and unknown ids are skipped.
        /// </summary>
        private void PopulateTimeFormats(Layout layout, TimeFormatId selectedId)
        {
            TimeFormatEdit.Properties.Items.Clear();
            TimeFormatEdit.SelectedIndex = -1;
            if (layout.Settings.AllowedTimeFormatIds == null)
            {
                foreach (TimeFormat timeFormat in AgendaWizardHelpers.TimeFormats.Values)
                {
                    TimeFormatEdit.Properties.Items.Add(timeFormat);
                    if (timeFormat.Id == selectedId)
                        TimeFormatEdit.SelectedItem = timeFormat;
                }
            }
            else
            {
                foreach (int allowedTimeFormatIndex in layout.Settings.AllowedTimeFormatIds)
                {
                    TimeFormatId timeFormatId = (TimeFormatId)allowedTimeFormatIndex;
                    if (AgendaWizardHelpers.TimeFormats.TryGetValue(timeFormatId, out TimeFormat timeFormat))
                    {
                        TimeFormatEdit.Properties.Items.Add(timeFormat);
                        if (timeFormatId == selectedId)
                            TimeFormatEdit.SelectedItem = timeFormat;
                    }
                }
            }
            // UpdateTimeSlots runs only on this fallback path, where the format shown differs from
            // selectedId. When selectedId was found, no recalculation happens here.
            if (TimeFormatEdit.SelectedIndex == -1 && TimeFormatEdit.Properties.Items.Count > 0)
            {
                TimeFormatEdit.SelectedIndex = 0;
                UpdateTimeSlots();
            }
            TimeFormatEdit.Width = TimeFormatEdit.CalcBestSize().Width;
        }

        /// <summary>
        /// Index 0 is always the localized "Auto" entry. SaveTab and Layout_SelectedIndexChanged
        /// both read index 0 as automatic sizing.
        /// </summary>
        private void PopulateFontSizes(float[] allowedFontSizes)
        {
            FontSize.Properties.Items.Clear();
            FontSize.SelectedIndex = -1;
            FontSize.Properties.Items.Add(resources.GetString("PopulateFontSizes_Auto"));
            // With no limit, the 17 standard sizes are offered and free text entry is allowed
            // (Standard style).
            if (allowedFontSizes == null)
            {
                // float.ToString uses the current culture, so 10.5f shows as "10.5" or "10,5".
                // SaveTab parses the text with float.Parse under the same culture, so the value
                // round-trips.
                float[] fontSizes = { 8, 9, 10, 10.5f, 11, 12, 14, 16, 18, 20, 24, 28, 32, 36, 40, 44, 48 };
                foreach (float fontSize in fontSizes)
                    FontSize.Properties.Items.Add(fontSize.ToString());
                FontSize.Properties.TextEditStyle = TextEditStyles.Standard;
            }
            else
            {
                foreach (float fontSize in allowedFontSizes)
                    FontSize.Properties.Items.Add(fontSize.ToString());
                // With an allowed list, HideTextEditor leaves only the listed sizes selectable.
                FontSize.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            }
        }

        /// <summary>
        /// Sets the grid column captions and the visibility and check states of the option controls
        /// from the layout and agenda columns, then shows grid columns according to the check
        /// boxes.
        /// </summary>
        private void PopulateShowColumns(Agenda agenda, Layout layout)
        {
            string itemNoCaption = layout.Columns[Field.ItemNo].GetLabelInCulture(agenda.Culture);
            string topicCaption = layout.Columns[Field.Topic].GetLabelInCulture(agenda.Culture);
            string responsibleCaption = layout.Columns[Field.Responsible].GetLabelInCulture(agenda.Culture);
            string timeSlotCaption = layout.Columns[Field.TimeSlot].GetLabelInCulture(agenda.Culture);
            // Layout labels are used only when the layout has headings and the agenda has a
            // culture. A blank label also falls back to the resource caption.
            bool useDefaultCaptions = layout.Headings.Count == 0 || agenda.Culture == null;
            itemNo.Caption = useDefaultCaptions || string.IsNullOrWhiteSpace(itemNoCaption) ? resources.GetString("ItemNo_Caption") : itemNoCaption;
            topic.Caption = useDefaultCaptions || string.IsNullOrWhiteSpace(topicCaption) ? resources.GetString("Topic_Caption") : topicCaption;
            responsible.Caption = useDefaultCaptions || string.IsNullOrWhiteSpace(responsibleCaption) ? resources.GetString("Responsible_Caption") : responsibleCaption;
            timeSlot.Caption = useDefaultCaptions || string.IsNullOrWhiteSpace(timeSlotCaption) ? resources.GetString("TimeSlot_Caption") : timeSlotCaption;
            bool showAnyOption = false;
            foreach (Column column in layout.Columns.Values)
            {
                // Visible says whether the layout offers a column at all. Checked is the state
                // read for ItemNo and copied into the check boxes.
                bool columnVisible = column.Visible;
                bool columnChecked = column.Checked;
                switch (column.Field)
                {
                    // The start item number controls follow the layout's ItemNo Checked, not
                    // Visible. SaveTab later writes StartItemNo.Visible back as the agenda's
                    // ItemNo Checked.
                    case Field.ItemNo:
                        StartItemNo.Visible = columnChecked;
                        StartItemNoLabel.Visible = columnChecked;
                        if (columnChecked)
                            showAnyOption = true;
                        break;
                    case Field.Responsible:
                        responsible.Visible = columnVisible;
                        ShowResponsible.Visible = columnVisible;
                        break;
                    case Field.FreeColumn:
                        freeColumn.Visible = columnVisible;
                        ShowFreeColumn.Visible = columnVisible;
                        FreeColumnName.Visible = columnVisible;
                        break;
                    case Field.TimeSlot:
                        duration.Visible = columnVisible;
                        timeSlot.Visible = columnVisible;
                        ShowTimeSlot.Visible = columnVisible;
                        TimeFormatLabel.Visible = columnVisible;
                        TimeFormatEdit.Visible = columnVisible;
                        StartTimeLabel.Visible = columnVisible;
                        StartTime.Visible = columnVisible;
                        EndTimeLabel.Visible = columnVisible;
                        EndTime.Visible = columnVisible;
                        // The options heading is shown only when item numbering is checked or the
                        // time slot column is offered. The other options do not affect it.
                        if (columnVisible)
                            showAnyOption = true;
                        break;
                    case Field.PageNo:
                        ShowPageNumber.Visible = columnVisible;
                        break;
                }
            }
            // OptionsLabel is set once, after the loop has looked at all layout columns.
            OptionsLabel.Visible = showAnyOption;
            // The second pass copies the agenda's own choices into the check boxes. The free
            // column's name and caption come from the agenda in its culture.
            foreach (Column column in agenda.Columns.Values)
            {
                switch (column.Field)
                {
                    case Field.Responsible:
                        ShowResponsible.Checked = column.Checked;
                        break;
                    case Field.FreeColumn:
                        ShowFreeColumn.Checked = column.Checked;
                        FreeColumnName.Text = column.GetLabelInCulture(agenda.Culture);
                        freeColumn.Caption = column.GetLabelInCulture(agenda.Culture);
                        break;
                    case Field.TimeSlot:
                        ShowTimeSlot.Checked = column.Checked;
                        break;
                    case Field.PageNo:
                        ShowPageNumber.Checked = column.Checked;
                        break;
                }
            }
            // These assignments override the layout-based visibility set in the first loop, so
            // grid columns follow the check boxes. Layout_SelectedIndexChanged unchecks columns
            // the layout hides before calling this method.
            responsible.Visible = ShowResponsible.Checked;
            freeColumn.Visible = ShowFreeColumn.Checked;
            duration.Visible = ShowTimeSlot.Checked;
            timeSlot.Visible = ShowTimeSlot.Checked;
            ReorderVisibleColumns();

            // The break column is shown only when the layout setting allows breaks.
            isBreak.Visible = layout.Settings.ShowBreak;
        }

        /// <summary>
        /// Copies the editor controls back into the Agenda stored in the tab's Tag. A tab without
        /// an agenda, such as the trailing add tab, is ignored.
        /// </summary>
        private void SaveTab(DevExpress.XtraTab.XtraTabPage tab)
        {
            Agenda agenda = tab.Tag as Agenda;
            if (agenda == null) return;
            agenda.Name = NameText.Text;
            agenda.Title = Title.Text;
            agenda.Subtitle = Subtitle.Text;
            // Reads LayoutId and the sizing mode from the combos and casts them directly, so it
            // expects each combo to have a selection.
            agenda.Layout = (Layout)LayoutEdit.SelectedItem;
            agenda.LayoutId = agenda.Layout.Id;
            agenda.SizingModeId = ((SizingMode)SizingModeEdit.SelectedItem).Id;
            // Index 0 is the "Auto" entry. In that case the size is taken from the layout's
            // default agenda rather than from the combo.
            if (FontSize.SelectedIndex == 0)
            {
                agenda.FontSizeAuto = true;
                agenda.FontSize = agenda.Layout.Agenda.FontSize;
            }
            else
            {
                agenda.FontSizeAuto = false;
                agenda.FontSize = float.Parse(FontSize.SelectedItem.ToString());
            }
            // A check box the layout hides is not written, so the agenda keeps its earlier value
            // for that column.
            if (ShowResponsible.Visible)
                agenda.Columns[Field.Responsible].Checked = ShowResponsible.Checked;
            if (ShowTimeSlot.Visible)
                agenda.Columns[Field.TimeSlot].Checked = ShowTimeSlot.Checked;
            if (ShowPageNumber.Visible)
                agenda.Columns[Field.PageNo].Checked = ShowPageNumber.Checked;
            if (ShowFreeColumn.Visible)
                agenda.Columns[Field.FreeColumn].Checked = ShowFreeColumn.Checked;
            // Item numbering is stored as whether the start number controls are shown, and those
            // follow the layout's ItemNo Checked.
            agenda.Columns[Field.ItemNo].Checked = StartItemNo.Visible;
            agenda.StartTime = StartTime.Time;
            agenda.TimeFormatId = ((TimeFormat)TimeFormatEdit.SelectedItem).Id;
            agenda.StartItemNo = (int)StartItemNo.Value;
            agenda.CreateBackupSlide = CreateBackupSlide.Checked;
            agenda.CreateSeparatingSlides = CreateSeparatingSlides.Checked;
            agenda.HideSeparatingSlides = HideSeparatingSlides.Checked;
            agenda.CreateSingleAgendaSlide = CreateSingleAgendaSlide.Checked;
            // CreateSections is saved only while its check box is enabled, and CreateIndicators
            // only while its check box is visible. Otherwise the stored values stay unchanged.
            if (CreateSections.Enabled)
                agenda.CreateSections = CreateSections.Checked;
            if (CreateIndicators.Visible)
                agenda.CreateIndicators = CreateIndicators.Checked;
            // The free column name is saved as the label for the agenda's current culture, so
            // other cultures' labels remain.
            agenda.Columns[Field.FreeColumn].SetLabelInCulture(FreeColumnName.Text, agenda.Culture);
        }

        /// <summary>
        /// Rebuilds xPpt from scratch. All layouts go under /rendavo/layouts and all agendas under
        /// /rendavo/contents.
        /// </summary>
        private void SaveAgenda()
        {
            // Replaces the whole document, discarding whatever xPpt held before.
            xPpt = new SafeXmlDocument();

            XmlElement rendavoNode = xPpt.CreateElement("rendavo");
            xPpt.AppendChild(rendavoNode);

            XmlElement layoutsNode = xPpt.CreateElement("layouts");
            rendavoNode.AppendChild(layoutsNode);

            XmlElement contentsNode = xPpt.CreateElement("contents");
            rendavoNode.AppendChild(contentsNode);

            // Agendas are written in tab order, and tabs without an agenda are skipped.
            foreach (DevExpress.XtraTab.XtraTabPage tab in Tabs.TabPages)
            {
                Agenda agenda = tab.Tag as Agenda;
                if (agenda == null)
                    continue;

                // A shallow import copies only the element and its attributes. The columns and
                // items children are rebuilt below.
                XmlElement agendaNode = (XmlElement)xPpt.ImportNode(agenda.XmlElement, false);

                // Looks in the new document for a layout already written by an earlier tab, so
                // each layout id appears once. For example, two agendas with LayoutId 3 produce a
                // single layout element.
                XmlElement layoutNode = (XmlElement)xPpt.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", agenda.LayoutId));
                if (layoutNode == null)
                {
                    // A layout is copied deep, with all its descendants.
                    layoutNode = (XmlElement)xPpt.ImportNode(agenda.Layout.XmlElement, true);
                    layoutsNode.AppendChild(layoutNode);
                }

                // Columns are copied deep from the agenda's own XML element.
                XmlElement columnsNode = (XmlElement)xPpt.ImportNode(agenda.XmlElement.SelectSingleNode("columns"), true);
                agendaNode.AppendChild(columnsNode);

                XmlElement itemsNode = xPpt.CreateElement("items");
                agendaNode.AppendChild(itemsNode);

                foreach (AgendaItem item in agenda.AgendaItems)
                {
                    // Each item is imported shallow, so only its element and attributes are
                    // written, in AgendaItems order.
                    XmlElement itemNode = (XmlElement)xPpt.ImportNode(item.XmlElement, false);
                    itemsNode.AppendChild(itemNode);
                }

                contentsNode.AppendChild(agendaNode);
            }
        }

        /// <summary>
        /// Spinning moves the start time to quarter-hour steps instead of the editor's default
        /// step.
        /// </summary>
        private void StartTime_Spin(object sender, SpinEventArgs e)
        {
            TimeEdit timeEdit = (TimeEdit)sender;
            // Up moves to the next quarter hour: 09:07 adds 8 minutes to reach 09:15, and 09:15
            // adds 15 to reach 09:30.
            if (e.IsSpinUp)
                timeEdit.Time = timeEdit.Time.AddMinutes(15 - timeEdit.Time.Minute % 15);
            else
            {
                try
                {
                    // Down first removes the remainder: 09:07 minus 7 gives 09:00. On an exact
                    // quarter it subtracts 15: 09:00 gives 08:45. In C#, -7 % 15 is -7.
                    timeEdit.Time = timeEdit.Time.AddMinutes(timeEdit.Time.Minute % 15 > 0 ? -timeEdit.Time.Minute % 15 : -15);
                }
                catch { timeEdit.Time = DateTime.MinValue; }
            }
            // Reselects the first five characters of the text after the value changes.
            timeEdit.SelectionStart = 0;
            timeEdit.SelectionLength = 5;
            ((Agenda)Tabs.SelectedTabPage.Tag).StartTime = timeEdit.Time;
            // The new start time shifts every time slot and the end time.
            UpdateTimeSlots();
            // Marking the event handled stops the editor from applying its own spin step on top of
            // this one.
            e.Handled = true;
        }

        /// <summary>
        /// Typed times are stored only when focus leaves the editor, then the slots are
        /// recalculated.
        /// </summary>
        private void StartTime_Leave(object sender, EventArgs e)
        {
            TimeEdit timeEdit = (TimeEdit)sender;
            ((Agenda)Tabs.SelectedTabPage.Tag).StartTime = timeEdit.Time;
            UpdateTimeSlots();
        }

        /// <summary>
        /// The tab caption follows the name while it is typed, using the pending value before it is
        /// committed.
        /// </summary>
        private void NameText_EditValueChanging(object sender, ChangingEventArgs e)
        {
            Tabs.SelectedTabPage.Text = e.NewValue.ToString();
        }

        /// <summary>
        /// Saves the page being left before filling the controls for the new page, so its edits are
        /// not overwritten. The last page is the add tab and is skipped in both steps.
        /// </summary>
        private void Tabs_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (Tabs.TabPages.IndexOf(e.PrevPage) < Tabs.TabPages.Count - 1)
                SaveTab(e.PrevPage);

            if (Tabs.TabPages.IndexOf(e.Page) < Tabs.TabPages.Count - 1)
                PopulateTab(e.Page);
        }

        /// <summary>
        /// Clicking the last tab creates a blank agenda and opens it for naming. The add tab itself
        /// never stays selected.
        /// </summary>
        private void Tabs_MouseUp(object sender, MouseEventArgs e)
        {
            DevExpress.XtraTab.XtraTabControl xtraTabControl = sender as DevExpress.XtraTab.XtraTabControl;
            // The click point is kept in the field p as well as used for the hit test.
            p = new System.Drawing.Point(e.X, e.Y);
            if (xtraTabControl.CalcHitInfo(p).Page == xtraTabControl.TabPages.Last())
            {
                AddTab(CreateAgenda(AgendaCreator.CreateBlankXmlAgenda(xXml, xPpt)));
                // Selects the tab just before the add tab, fills it and puts the cursor in the
                // name field.
                Tabs.SelectedTabPageIndex = Tabs.TabPages.Count - 2;
                PopulateTab(Tabs.SelectedTabPage);
                NameText.Focus();
                NameText.SelectAll();
            }
            // If the add tab became selected by any click, the selection moves back to the tab
            // before it.
            if (xtraTabControl.SelectedTabPageIndex == Tabs.TabPages.Count - 1)
                Tabs.SelectedTabPageIndex = Tabs.TabPages.Count - 2;
        }

        /// <summary>
        /// Applies a newly chosen layout to the current agenda and refreshes every dependent
        /// control. The order of steps matters because later Populate calls read values stored
        /// earlier.
        /// </summary>
        private void Layout_SelectedIndexChanged(object sender, EventArgs e)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda != null)
            {
                Layout layout = (Layout)((ComboBoxEdit)sender).SelectedItem;
                agenda.Layout = layout;
                // Stores the current check box states in the agenda before PopulateShowColumns
                // overwrites the check boxes from it.
                agenda.Columns[Field.PageNo].Checked = ShowPageNumber.Checked;
                agenda.Columns[Field.TimeSlot].Checked = ShowTimeSlot.Checked;
                agenda.Columns[Field.FreeColumn].Checked = ShowFreeColumn.Checked;
                agenda.Columns[Field.Responsible].Checked = ShowResponsible.Checked;
                Subtitle.Visible = layout.Subtitle != null;
                SubtitleLabel.Visible = layout.Subtitle != null;

                NameText.Properties.NullValuePrompt = layout.Settings.NamePrompt;
                Title.Properties.NullValuePrompt = layout.Settings.TitlePrompt;
                Subtitle.Properties.NullValuePrompt = layout.Settings.SubtitlePrompt;

                // Stores the sizing mode currently shown so PopulateSizingModes can reselect it if
                // the new layout allows it. Otherwise the first allowed mode is chosen.
                if (SizingModeEdit.SelectedIndex != -1)
                    agenda.SizingModeId = ((SizingMode)SizingModeEdit.SelectedItem).Id;
                PopulateSizingModes(layout, agenda.SizingModeId);

                PopulateFontSizes(layout.Settings.AllowedFontSizes);
                // Restores the agenda's font choice in the new size list: "Auto" at index 0, or
                // the stored size as text.
                if (agenda.FontSizeAuto)
                    FontSize.SelectedIndex = 0;
                else
                    FontSize.EditValue = agenda.FontSize.ToString();

                PopulateHeadings(agenda, layout);

                // Columns the new layout does not offer are unchecked in the agenda, so their
                // hidden check boxes cannot keep them on.
                if (!layout.Columns[Field.TimeSlot].Visible && agenda.Columns[Field.TimeSlot].Checked)
                    agenda.Columns[Field.TimeSlot].Checked = false;
                if (!layout.Columns[Field.PageNo].Visible && agenda.Columns[Field.PageNo].Checked)
                    agenda.Columns[Field.PageNo].Checked = false;
                if (!layout.Columns[Field.Responsible].Visible && agenda.Columns[Field.Responsible].Checked)
                    agenda.Columns[Field.Responsible].Checked = false;
                if (!layout.Columns[Field.FreeColumn].Visible && agenda.Columns[Field.FreeColumn].Checked)
                    agenda.Columns[Field.FreeColumn].Checked = false;

                // Level buttons appear only when the layout allows more than one level.
                IncreaseLevelButton.Visible = layout.Settings.AllowedLevels > 1;
                DecreaseLevelButton.Visible = layout.Settings.AllowedLevels > 1;
                // Levels and parents are updated before item numbers because the numbering depends
                // on the new levels.
                agenda.UpdateLevelsAndParents();
                agenda.UpdateItemNumbers();
                PopulateShowColumns(agenda, layout);

                // Same as the sizing mode: the shown format is stored first so PopulateTimeFormats
                // can keep it if it is still allowed.
                if (TimeFormatEdit.SelectedIndex != -1)
                    agenda.TimeFormatId = ((TimeFormat)TimeFormatEdit.SelectedItem).Id;

                PopulateTimeFormats(layout, agenda.TimeFormatId);

                PopulateIndicators(agenda);
            }
        }

        private void DeleteItemButton_Click(object sender, EventArgs e)
        {
            DeleteItems();
        }

        /// <summary>
        /// Deletes the selected rows, or the focused row when none is selected, after asking for
        /// confirmation with No as the default.
        /// </summary>
        private void DeleteItems()
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda == null)
                return;
            int[] selectedIndices = GetSelectedIndices();
            if (selectedIndices.Length == 0)
                return;
            if (UiHelpers.AskQuestion(resources.GetString("DeleteItem_Confirm"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.No)
                return;
            // For each deleted item, its slide id is recorded in deletedSlides and its section is
            // deleted before the rows are removed from the agenda.
            for (int i = selectedIndices.Length - 1; i >= 0; i--)
            {
                AgendaItem item = ContentsView.GetRow(selectedIndices[i]) as AgendaItem;
                if (item != null)
                {
                    deletedSlides.Add(item.AgendaSlideId);
                    DeleteSection(item.SectionId);
                }
            }
            agenda.Delete(selectedIndices);
            // Focus goes to the row above the first deleted one, with a minimum of 0. Deleting
            // rows 3 and 5 focuses row 2, and deleting row 0 focuses row 0.
            ContentsView.FocusedRowHandle = Math.Max(selectedIndices[0] - 1, 0);
            UpdateItemNumbers();
            UpdateTimeSlots();
        }

        private void AddItemButton_Click(object sender, EventArgs e)
        {
            AddItem(AgendaInsertMode.After);
        }

        /// <summary>
        /// Inserts a new item before or after an anchor row, then selects it and opens the Topic
        /// editor.
        /// </summary>
        private void AddItem(AgendaInsertMode mode)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda != null)
            {
                int focusedIndex;
                // With several rows selected, the anchor is the first selected row for Before and
                // the last for After. Otherwise the focused row is the anchor.
                if (ContentsView.SelectedRowsCount > 1)
                {
                    int[] selectedIndices = ContentsView.GetSelectedRows();
                    focusedIndex = mode == AgendaInsertMode.Before ? selectedIndices.First() : selectedIndices.Last();
                }
                else
                    focusedIndex = ContentsView.FocusedRowHandle;
                if (focusedIndex >= 0)
                {
                    // Commits any pending cell edit to the item before the agenda changes.
                    ContentsView.PostEditor();
                    AgendaItem item = (AgendaItem)ContentsView.GetRow(focusedIndex);
                    agenda.AddItem(item, mode);
                    UpdateItemNumbers();
                    UpdateTimeSlots();
                    // Before puts the new item at the anchor's index, and After puts it one row
                    // below. With anchor 4 and After, the new row is 5.
                    int newIndex = focusedIndex + (mode == AgendaInsertMode.Before ? 0 : 1);
                    ContentsView.ClearSelection();
                    ContentsView.SelectRow(newIndex);
                    ContentsView.FocusedRowHandle = newIndex;
                }
                else
                {
                    // With no valid focused row, the item is added with a null anchor and row 0 is
                    // focused.
                    agenda.AddItem(null, AgendaInsertMode.After);
                    UpdateItemNumbers();
                    UpdateTimeSlots();
                    ContentsView.FocusedRowHandle = 0;
                }
                ContentsView.FocusedColumn = ContentsView.Columns["Topic"];
                ContentsView.ShowEditor();
            }
        }

        private void DecreaseLevelButton_Click(object sender, EventArgs e)
        {
            ChangeLevel(false);
        }

        private void IncreaseLevelButton_Click(object sender, EventArgs e)
        {
            ChangeLevel(true);
        }

        /// <summary>
        /// Moves the selected or focused rows one level down or up. Only numbers are refreshed
        /// afterwards, because level changes do not touch time slots.
        /// </summary>
        private void ChangeLevel(bool increase)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda == null)
                return;
            int[] selectedIndices = GetSelectedIndices();
            if (selectedIndices.Length == 0)
                return;
            // Commits and closes an open editor so the typed value is in the item before levels
            // change.
            if (ContentsView.IsEditing)
            {
                ContentsView.PostEditor();
                ContentsView.CloseEditor();
            }
            if (increase)
                agenda.IncreaseLevel(selectedIndices);
            else
                agenda.DecreaseLevel(selectedIndices);
            UpdateItemNumbers();
        }

        /// <summary>
        /// Returns the selected row handles, or the focused row when nothing is selected. A
        /// negative focused handle gives an empty array, which callers treat as nothing to do.
        /// </summary>
        private int[] GetSelectedIndices()
        {
            int[] selectedIndices = ContentsView.GetSelectedRows();
            if (selectedIndices.Length == 0 && ContentsView.FocusedRowHandle >= 0)
                selectedIndices = new int[] { ContentsView.FocusedRowHandle };
            return selectedIndices;
        }

        private List<AgendaItem> GetSelectedItems()
        {
            List<AgendaItem> selectedItems = new List<AgendaItem>();
            if (Tabs.SelectedTabPage.Tag is Agenda agenda)
            {
                // Row handles are used directly as positions in AgendaItems, and handles outside
                // the list's range are dropped. A tab without an agenda gives an empty list.
                List<int> selectedIndices = GetSelectedIndices().Where(i => i >= 0 && i < agenda.AgendaItems.Count).ToList();
                foreach (int i in selectedIndices)
                    selectedItems.Add(agenda.AgendaItems[i]);
            }
            return selectedItems;
        }

        private void StartItemNo_EditValueChanging(object sender, ChangingEventArgs e)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda == null)
                return;
            // Numbering follows the pending value while the start number is still being edited.
            agenda.StartItemNo = Convert.ToInt32(e.NewValue);
            UpdateItemNumbers();
        }

        /// <summary>
        /// Links a row the grid has just created to the selected agenda. The recalculation here
        /// runs without calling RefreshData.
        /// </summary>
        private void ContentsView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            AgendaItem item = ContentsView.GetRow(e.RowHandle) as AgendaItem;
            if (agenda != null && item != null)
                item.Agenda = agenda;
            UpdateItemNumbers(false);
            UpdateTimeSlots(false);
        }

        private void spinEdit_Leave(object sender, EventArgs e)
        {
            // Commits the spin editor's value and the row to the data source before the time slots
            // are recalculated.
            ColumnView view = Contents.FocusedView as ColumnView;
            view.PostEditor();
            view.UpdateCurrentRow();
            UpdateTimeSlots();
        }

        /// <summary>
        /// Recomputes item numbers and fixes the number column to its best width. refresh false
        /// skips RefreshData.
        /// </summary>
        private void UpdateItemNumbers(bool refresh = true)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda != null)
            {
                agenda.UpdateItemNumbers();
                if (refresh)
                    ContentsView.RefreshData();
                // Setting both MaxWidth and MinWidth to the best width pins the column to its
                // content, so it widens as numbers grow from "9" to "10".
                itemNo.MaxWidth = ContentsView.CalcColumnBestWidth(itemNo);
                itemNo.MinWidth = ContentsView.CalcColumnBestWidth(itemNo);
            }
        }

        private void UpdateTimeSlots(bool refresh = true)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda != null)
            {
                agenda.UpdateTimeSlots();
                // The end time is always shown in 24-hour HH:mm form, whatever time format is
                // chosen.
                EndTime.Text = agenda.EndTime.ToString("HH:mm");
                timeSlot.MaxWidth = ContentsView.CalcColumnBestWidth(timeSlot);
                timeSlot.MinWidth = ContentsView.CalcColumnBestWidth(timeSlot);
                duration.MaxWidth = ContentsView.CalcColumnBestWidth(duration);
                duration.MinWidth = ContentsView.CalcColumnBestWidth(duration);
                // In the Minutes format the time column shows the running total duration instead
                // of clock slots. This caption replaces the layout caption set by
                // PopulateShowColumns.
                if (agenda.TimeFormat.Id == TimeFormatId.Minutes)
                {
                    timeSlot.FieldName = "TotalDuration";
                    timeSlot.Caption = resources.GetString("TotalDuration_Caption");
                }
                else
                {
                    timeSlot.FieldName = "TimeSlot";
                    timeSlot.Caption = resources.GetString("TimeSlot_Caption");
                }
                if (refresh)
                    ContentsView.RefreshData();
            }
        }

        /// <summary>
        /// Stores the chosen format and shows the start and end times only for the 24-hour and
        /// 12-hour clock formats, and only while the time slot option is offered.
        /// </summary>
        private void TimeFormatEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda == null)
                return;
            var timeFormatId = ((TimeFormat)TimeFormatEdit.SelectedItem).Id;
            agenda.TimeFormatId = timeFormatId;
            bool visible = timeFormatId == TimeFormatId.TwentyfourHours || timeFormatId == TimeFormatId.TwelveHours;
            StartTimeLabel.Visible = ShowTimeSlot.Visible && visible;
            StartTime.Visible = ShowTimeSlot.Visible && visible;
            EndTimeLabel.Visible = ShowTimeSlot.Visible && visible;
            EndTime.Visible = ShowTimeSlot.Visible && visible;
            // Grid time columns follow the check box, not the format.
            timeSlot.Visible = ShowTimeSlot.Checked;
            duration.Visible = ShowTimeSlot.Checked;
            UpdateTimeSlots();
        }
    }
}
