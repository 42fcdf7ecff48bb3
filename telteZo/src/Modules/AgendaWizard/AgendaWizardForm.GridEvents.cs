/*
 * Handles the agenda editing form's grid, tab and option events. The topic cell is custom-painted
 * with indentation by level, dotted connectors and an optional grey item-number prefix, and three
 * column headers are painted as icons. Memo editor key handlers post edits, move focus between
 * rows and reopen the editor with the caret kept in place. Option checkboxes show or hide grid
 * columns and renumber them, and keep the time-slot and page-number options from both being
 * checked. Tab pages are reordered by dragging, using the point and page saved on mouse down. Row
 * moves, check edits and start-number changes refresh item numbers through UpdateItemNumbers.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using telteZo.Controls;
using telteZo.Helpers;
using telteZo.Modules.AgendaWizard.Controls;
using telteZo.Resources;
using telteZo.Resources.Modules.AgendaWizard;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;

namespace telteZo.Modules.AgendaWizard
{
    public partial class AgendaWizardForm : XtraForm
    {
        /// <summary>
        /// Paints the topic column itself and leaves every other column to default drawing, because
        /// Handled stays false for them. Exceptions are logged rather than allowed to escape the
        /// paint event.
        /// </summary>
        private void ContentsView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            try
            {
                if (e.Column == topic)
                {
                    AgendaItem item = ContentsView.GetRow(e.RowHandle) as AgendaItem;
                    if (item != null)
                    {
                        Rectangle rect = e.Bounds;
                        Rectangle saveRect = e.Bounds;

                        // Indent is 10 px per level below the first. For Level 3, singleLevel is
                        // 2, so the text starts 5 + 20 = 25 px into the cell and the width shrinks
                        // by 30 px. For Level 1 the offset is 5 and the width shrinks by 10.
                        rect.Y += 1;
                        int singleLevel = (item.Level - 1);
                        rect.X += 5 + (singleLevel * 10);
                        rect.Width -= 10 + (singleLevel * 10);

                        // Nested items get an L-shaped dotted connector. It runs down from top+5
                        // to top+11 at left + (singleLevel-1)*10 + 3, then right to left +
                        // singleLevel*10. For Level 2 that is x = left+3, turning right to
                        // left+10.
                        if (singleLevel > 0)
                        {
                            using (Pen usedPen = new Pen(Color.FromArgb(171, 171, 171)))
                            {
                                usedPen.DashStyle = DashStyle.Dot;
                                e.Graphics.DrawLine(usedPen, saveRect.Left + ((singleLevel - 1) * 10) + 3, saveRect.Top + 5, saveRect.Left + ((singleLevel - 1) * 10) + 3, saveRect.Top + 11);
                                e.Graphics.DrawLine(usedPen, saveRect.Left + ((singleLevel - 1) * 10) + 3, saveRect.Top + 11, saveRect.Left + (singleLevel * 10), saveRect.Top + 11);
                            }
                        }

                        int itemNoWidth = 0;
                        // If the layout has no ItemNo entry, Value comes back null, so itemNoWidth
                        // stays 0 and no number is drawn.
                        Column itemNoColumn = item.Agenda.Layout.Columns.FirstOrDefault(p => p.Key == Field.ItemNo).Value;
                        if (itemNoColumn != null && itemNoColumn.Checked)
                        {
                            // The reserved width is the measured number text plus a 6 px gap. The
                            // number itself is drawn at the bare indent position, without the 5 px
                            // text offset.
                            itemNoWidth = e.Appearance.CalcTextSizeInt(e.Cache, item.ItemNoString, int.MaxValue).Width + 6;
                            using (SolidBrush textBrush = new SolidBrush(Color.FromArgb(171, 171, 171)))
                            {
                                e.Graphics.DrawString(item.ItemNoString, e.Appearance.GetFont(), textBrush, saveRect.Left + (singleLevel * 10), saveRect.Top);
                            }
                        }

                        ColumnView view = (ColumnView)sender;
                        // Chooses the skin's HighlightText color for selected rows so the topic
                        // stays readable on the selection background.
                        using (SolidBrush textBrush = new SolidBrush(CommonSkins.GetSkin(Contents.LookAndFeel.ActiveLookAndFeel).Colors.GetColor(view.IsRowSelected(e.RowHandle) ? "HighlightText" : "Text")))
                        {
                            StringFormat format = new StringFormat();
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            // Shifts the topic text right past the item number. Text that is too
                            // long is cut with an ellipsis instead of wrapping.
                            Rectangle textRect = new Rectangle(rect.X + itemNoWidth, rect.Y, rect.Width - itemNoWidth, rect.Height);
                            e.Cache.DrawString(e.DisplayText, e.Appearance.GetFont(), textBrush, textRect, format);
                        }

                        // Stops the grid from drawing the cell's default text over the custom
                        // painting.
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private void FreeColumn_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Uses the value being typed, before it is committed, so the header caption follows
            // each keystroke.
            freeColumn.Caption = Convert.ToString(e.NewValue);
        }

        private void ShowResponsible_CheckedChanged(object sender, EventArgs e)
        {
            responsible.Visible = ShowResponsible.Checked;
            ReorderVisibleColumns();
        }

        /// <summary>
        /// Shows or hides the time slot and duration columns together. Checking time slot clears
        /// page number when that option is shown. That clear raises ShowPageNumber_CheckedChanged
        /// with Checked false, which does nothing more, so the two handlers do not loop.
        /// </summary>
        private void ShowTimeSlot_CheckedChanged(object sender, EventArgs e)
        {
            timeSlot.Visible = ShowTimeSlot.Checked;
            duration.Visible = ShowTimeSlot.Checked;
            if (ShowPageNumber.Visible && ShowTimeSlot.Checked)
                ShowPageNumber.Checked = false;
            ReorderVisibleColumns();
        }

        private void ShowFreeColumn_CheckedChanged(object sender, EventArgs e)
        {
            // Fills in a default caption from resources when the name box is empty, so a shown
            // column never has a blank header.
            freeColumn.Visible = ShowFreeColumn.Checked;
            if (string.IsNullOrEmpty(FreeColumnName.Text))
                FreeColumnName.Text = resources.GetString("FreeColumnName_Text");
            freeColumn.Caption = FreeColumnName.Text;
            ReorderVisibleColumns();
        }

        private void ShowPageNumber_CheckedChanged(object sender, EventArgs e)
        {
            // The mirror of the time-slot rule: checking page number clears time slot, and that
            // handler then reorders the columns.
            if (ShowTimeSlot.Visible && ShowPageNumber.Checked)
                ShowTimeSlot.Checked = false;
        }

        /// <summary>
        /// Gives visible columns consecutive VisibleIndex values in collection order. With A
        /// visible, B hidden and C visible, A gets 0 and C gets 1, so a column shown again returns
        /// to its collection position.
        /// </summary>
        private void ReorderVisibleColumns()
        {
            int i = 0;
            foreach (GridColumn col in ContentsView.Columns)
            {
                if (col.Visible)
                    col.VisibleIndex = i++;
            }
        }

        /// <summary>
        /// Replaces the header captions of the break, show-item and generate-slide columns with
        /// images. Other headers keep default painting.
        /// </summary>
        private void ContentsView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            try
            {
                Image image = null;
                if (e.Column == isBreak)
                    image = global::telteZo.Resources.Modules.AgendaWizard.AgendaWizardForm.IsBreak_Image;
                else if (e.Column == showAgendaItem)
                    image = global::telteZo.Resources.Modules.AgendaWizard.AgendaWizardForm.ShowAgendaItem_Image;
                else if (e.Column == generateAgendaSlide)
                    image = global::telteZo.Resources.Modules.AgendaWizard.AgendaWizardForm.GenerateAgendaSlide_Image;
                if (image != null)
                {
                    // The caption is cleared before the default painter runs, so the background
                    // and borders are drawn without text. The image is then placed at the caption
                    // position.
                    e.Info.Caption = "";
                    e.Painter.DrawObject(e.Info);
                    e.Graphics.DrawImage(image, e.Info.CaptionRect.X - 1, e.Info.CaptionRect.Y);
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// On Return, posts the value and relayouts so the row height fits the new line, then
        /// reopens the editor. The reopened editor would otherwise select all of its text, so the
        /// saved caret position is restored.
        /// </summary>
        private void memoEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int pos = ((MemoEdit)ContentsView.ActiveEditor).SelectionStart;
                ContentsView.PostEditor();
                ContentsView.LayoutChanged();
                ContentsView.ShowEditor();
                MemoEdit editor = (MemoEdit)ContentsView.ActiveEditor;
                editor.SelectionStart = pos;
                editor.SelectionLength = 0; // important: do not mark the whole text
            }
        }

        private void agendaWizardMemoEdit_KeyUp(object sender, KeyEventArgs e)
        {
            // The caret is read before PostEditor and ShowEditor replace the active editor, whose
            // position would otherwise be lost.
            int pos = (sender as AgendaWizardMemoEdit).SelectionStart;
            // On the new-item row, each key posts and commits the row, so typed text becomes a
            // real agenda item at once. The editor is then reopened at the same caret.
            if (ContentsView.FocusedRowHandle == DevExpress.XtraGrid.GridControl.NewItemRowHandle)
            {
                ContentsView.PostEditor();
                ContentsView.UpdateCurrentRow();
                ContentsView.ShowEditor();
                AgendaWizardMemoEdit editor = (AgendaWizardMemoEdit)ContentsView.ActiveEditor;
                editor.SelectionStart = pos;
                editor.SelectionLength = 0; // important: do not mark the whole text
            }
            if (e.KeyCode == Keys.Return)
            {
                ContentsView.PostEditor();
                ContentsView.LayoutChanged();
                ContentsView.ShowEditor();
                AgendaWizardMemoEdit editor = (AgendaWizardMemoEdit)ContentsView.ActiveEditor;
                editor.SelectionStart = pos;
                editor.SelectionLength = 0; // important: do not mark the whole text
            }
        }

        /// <summary>
        /// Moves between rows only when the caret is already on the memo's first line (Up) or last
        /// line (Down). Otherwise the keys move within the text as usual.
        /// </summary>
        private void agendaWizardMemoEdit_KeyDown(object sender, KeyEventArgs e)
        {
            AgendaWizardMemoEdit editor = sender as AgendaWizardMemoEdit;
            int lineOfSelectionStart = editor.MaskBox.GetLineFromCharIndex(editor.MaskBox.MaskBoxSelectionStart);
            int lineOfLastCharacter = editor.MaskBox.GetLineFromCharIndex(editor.MaskBox.TextLength - 1);
            // Up is ignored on data row 0. From the new-item row, focus goes to the last data row
            // after the pending row is committed.
            if (e.KeyData == Keys.Up && lineOfSelectionStart == 0 && ContentsView.FocusedRowHandle != 0)
            {
                ContentsView.PostEditor();
                int index;
                if (ContentsView.FocusedRowHandle == GridControl.NewItemRowHandle)
                {
                    index = ContentsView.DataRowCount - 1;
                    ContentsView.UpdateCurrentRow();
                }
                else
                {
                    index = ContentsView.FocusedRowHandle - 1;
                }
                ContentsView.ClearSelection();
                ContentsView.SelectRow(index);
                ContentsView.FocusedRowHandle = index;
                // Suppressing the key stops the memo from also moving its caret after focus has
                // changed rows.
                e.SuppressKeyPress = true;
                return;
            }
            if (e.KeyData == Keys.Down && lineOfSelectionStart == lineOfLastCharacter)
            {
                ContentsView.PostEditor();
                int index;
                if (ContentsView.FocusedRowHandle == GridControl.NewItemRowHandle)
                {
                    // Down on the new-item row commits it and stays on the new-item row, which
                    // then holds a fresh empty item.
                    ContentsView.UpdateCurrentRow();
                    index = GridControl.NewItemRowHandle;
                }
                else if (ContentsView.FocusedRowHandle == ContentsView.DataRowCount - 1)
                {
                    index = GridControl.NewItemRowHandle;
                }
                else
                {
                    index = ContentsView.FocusedRowHandle + 1;
                }
                ContentsView.ClearSelection();
                ContentsView.SelectRow(index);
                ContentsView.FocusedRowHandle = index;
                e.SuppressKeyPress = true;
            }
        }

        private void checkEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Posts first so the new check value reaches the item before numbering is recomputed.
            ContentsView.PostEditor();
            UpdateItemNumbers(true);
        }

        /// <summary>
        /// Reorders tabs live while dragging. The last page can never be a drop target, so nothing
        /// can be placed after it.
        /// </summary>
        private void Tabs_DragOver(object sender, DragEventArgs e)
        {
            XtraTabControl tabControl = sender as XtraTabControl;
            if (tabControl == null)
                return;
            XtraTabHitInfo hitInfo = tabControl.CalcHitInfo(tabControl.PointToClient(new Point(e.X, e.Y)));
            if (hitInfo.Page != null && hitInfo.Page != tabControl.TabPages.Last())
            {
                if (hitInfo.Page != page)
                {
                    // The hovered page's index is passed when it lies left of the dragged page,
                    // and one past it when it lies right, so the dragged page ends up on the far
                    // side of the hovered one.
                    if (tabControl.TabPages.IndexOf(hitInfo.Page) < tabControl.TabPages.IndexOf(page))
                    {
                        tabControl.TabPages.Move(tabControl.TabPages.IndexOf(hitInfo.Page), page);
                    }
                    else
                    {
                        tabControl.TabPages.Move(tabControl.TabPages.IndexOf(hitInfo.Page) + 1, page);
                    }
                }
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void Tabs_MouseDown(object sender, MouseEventArgs e)
        {
            XtraTabControl tabControl = sender as XtraTabControl;
            // Saves the press point and page for MouseMove and DragOver. An empty point means no
            // drag may start, which is the case off the tabs or on the last page.
            p = new Point(e.X, e.Y);
            XtraTabHitInfo hitInfo = tabControl.CalcHitInfo(p);
            page = hitInfo.Page;
            if (hitInfo.Page == null || hitInfo.Page == tabControl.TabPages.Last())
                p = Point.Empty;
        }

        private void Tabs_MouseMove(object sender, MouseEventArgs e)
        {
            XtraTabControl tabControl = sender as XtraTabControl;
            if (e.Button == MouseButtons.Left && p != Point.Empty)
            {
                // Starts dragging only after the pointer passes the system drag threshold, so a
                // plain click still just selects the tab.
                if (Math.Abs(e.X - p.X) > SystemInformation.DragSize.Width ||
                    Math.Abs(e.Y - p.Y) > SystemInformation.DragSize.Height)
                {
                    tabControl.DoDragDrop(sender, DragDropEffects.Move);
                }
            }
        }

        private void CreateSeparatingSlides_CheckedChanged(object sender, EventArgs e)
        {
            // Sections can be chosen only when they are available and separating slides are on. A
            // disabled box is also unchecked so no stale choice survives.
            CreateSections.Enabled = sectionsAvailable && CreateSeparatingSlides.Checked;
            if (!CreateSections.Enabled)
                CreateSections.Checked = false;
            // The hide option and its bracket labels appear and disappear together with separating
            // slides.
            HideSeparatingSlides.Visible = CreateSeparatingSlides.Checked;
            HideSeparatingSlidesLeftBracket.Visible = CreateSeparatingSlides.Checked;
            HideSeparatingSlidesRightBracket.Visible = CreateSeparatingSlides.Checked;
        }

        private void CreateSeparatingSlides_Click(object sender, EventArgs e)
        {
            // Asks for confirmation with No as the default, and unchecks only on Yes.
            if (CreateSeparatingSlides.Checked && UiHelpers.AskQuestion(resources.GetString("CreateSeparatingSlides_ConfirmUncheck"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes)
                CreateSeparatingSlides.Checked = false;
        }

        private void ContentsView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // Shades the item number and time slot cells grey, except on selected rows, where the
            // selection color is left in place.
            if (!ContentsView.IsRowSelected(e.RowHandle))
                if (e.Column == itemNo || e.Column == timeSlot)
                    e.Appearance.BackColor = Color.FromArgb(246, 246, 246);
        }

        private void AgendaWizardForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the COM reference held in ppt when the form closes.
            if (ppt != null)
                Marshal.ReleaseComObject(ppt);
        }

        /// <summary>
        /// Passes the focused item's level, the item itself and whether item numbers are shown to
        /// the memo editor, so the editor matches the custom-drawn cell. Int32.MinValue marks an
        /// invalid focused row.
        /// </summary>
        private void ContentsView_ShownEditor(object sender, EventArgs e)
        {
            AgendaWizardMemoEdit editor = ContentsView.ActiveEditor as AgendaWizardMemoEdit;
            if (editor != null && ContentsView.FocusedRowHandle != Int32.MinValue)
            {
                AgendaItem item = ContentsView.GetFocusedRow() as AgendaItem;
                if (item != null)
                {
                    editor.Properties.Level = item.Level - 1;
                    editor.Properties.AgendaItem = item;
                    Column column = item.Agenda.Layout.Columns.FirstOrDefault(p => p.Key == Field.ItemNo).Value;
                    editor.Properties.ShowItemNo = column != null ? column.Checked : false;
                    editor.Refresh();
                }
            }
        }

        private void ContentsView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridViewMenu menu = e.Menu;
            Contents.MenuManager = ContextManager;
            GridHitInfo hitInfo = e.HitInfo;
            AgendaItem item = ContentsView.GetRow(hitInfo.RowHandle) as AgendaItem;
            // For clicks on an agenda row, replaces the grid's default menu with agenda commands.
            // Clicks elsewhere keep the default menu.
            if (menu != null && hitInfo != null && hitInfo.InRow && item != null)
            {
                DXMenuItemCollection items = menu.Items;
                items.Clear();
                items.Add(InsertBeforeMenuItem);
                items.Add(InsertAfterMenuItem);
                items.Add(InsertChildMenuItem);
                items.Add(IncreaseLevelMenuItem);
                items.Add(DecreaseLevelMenuItem);
                items.Add(DeleteMenuItem);
                // The start-number entry appears only for items with sub-items and at most one
                // selected row. It is preloaded with that item's current StartItemNo.
                if (item.SubItems.Count > 0 && ContentsView.SelectedRowsCount < 2)
                {
                    items.Add(StartItemNoMenuItem);
                    StartItemNoMenuItem.EditValue = item.StartItemNo;
                }
            }
        }

        /// <summary>
        /// Applies a drag move to the agenda model and then recomputes numbers and time slots.
        /// Nothing happens when the tab has no agenda or no rows are selected.
        /// </summary>
        private void Contents_RowsMoved(object source, GridRowMoveEventArgs e)
        {
            Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
            if (agenda == null)
                return;
            if (GetSelectedIndices().Length == 0)
                return;

            agenda.Move(e.SourceIndices, e.TargetIndex, e.InsertMode);

            UpdateItemNumbers(true);
            UpdateTimeSlots(true);
        }

        private void ContentsView_MouseDown(object sender, MouseEventArgs e)
        {
            // To solve the issue that Agenda Wizard repository item CheckEdits are not toggled with a single click when the grid view is not in edit mode (focused),
            // make sure that the grid view is entering edit mode when a mouse click is detected over a check edit cell, if it's not already in edit mode.
            GridHitInfo info = ContentsView.CalcHitInfo(e.Location);
            // Focuses the clicked cell, opens its editor and toggles it in one step. The mouse
            // event is marked handled so the grid does not also process the click.
            if (info.InRowCell && info.Column.RealColumnEdit is RepositoryItemCheckEdit)
            {
                ContentsView.FocusedColumn = info.Column;
                ContentsView.FocusedRowHandle = info.RowHandle;
                ContentsView.ShowEditor();
                CheckEdit chkEdit = ContentsView.ActiveEditor as CheckEdit;
                if (chkEdit == null)
                    return;
                chkEdit.Toggle();
                DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;
            }
        }

        /// <summary>
        /// Applies the spin value while it is changing, not after commit, so numbering updates as
        /// the user spins.
        /// </summary>
        private void StartItemNoSpinEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            AgendaItem item = ContentsView.GetFocusedRow() as AgendaItem;
            if (item == null)
                return;
            item.StartItemNo = Convert.ToInt32(e.NewValue);
            UpdateItemNumbers(true);
        }

        private void HeadingsEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            HeadingsItem item = HeadingsEdit.SelectedItem as HeadingsItem;
            if (item != null)
            {
                Agenda agenda = Tabs.SelectedTabPage.Tag as Agenda;
                if (agenda != null)
                {
                    agenda.Culture = item.Culture;
                    // Programmatic filling sets populatingHeadings, and the tab is not saved
                    // during that. The culture and shown columns are still refreshed.
                    if (!populatingHeadings)
                        SaveTab(Tabs.SelectedTabPage);
                    PopulateShowColumns(agenda, agenda.Layout);
                }
            }
        }

        /// <summary>
        /// Disposes the designer components before the base form is disposed, and only when called
        /// with disposing true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
