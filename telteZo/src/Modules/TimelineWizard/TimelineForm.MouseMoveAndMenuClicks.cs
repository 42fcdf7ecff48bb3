/*
 * Handles pointer input and context-menu commands for the timeline editing form shown over
 * PowerPoint. On each mouse move it finds the object under the pointer, sets a matching cursor,
 * and then takes one drag path based on what is selected: dynamic objects, rows, an item label,
 * the calendar, or the whole form. The menu and double-click handlers open modal dialogs or change
 * the Timeline model, redraw it, and then call Timeline.Save(true). The dialog fields tls,
 * dynObjForm and importForm are non-null only while their dialog is open, and that makes the
 * mouse-move handler ignore input. Dialog-opening code removes the keyboard hook before the dialog
 * and restores it afterwards.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Settings;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using Point = System.Drawing.Point;
using FileDialog = System.Windows.Forms.FileDialog;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    public partial class TimelineForm : Form
    {
        #region MouseMove
        private void TimelineForm_MouseMove(object sender, MouseEventArgs e)
        {
            // Pointer input is ignored while a settings, property or import dialog is open, while
            // the context menu is showing, or while the timeline is adding queued shapes. The
            // dialog fields are cleared in the finally blocks further down, which turns tracking
            // back on.
            if (textForm != null || tls != null || dynObjForm != null || importForm != null || (contextMenu != null && contextMenu.Visible) || Timeline.AddingeQueuedShapes) return;
            // The offset is the pointer's screen position minus startPosition. For example, a
            // start of (100,50) and a cursor at (130,45) give an offset of (30,-5).
            offset = new Point(Cursor.Position.X - startPosition.X, Cursor.Position.Y - startPosition.Y);
            SettingsButtonMouseMove();
            overlay.Refresh();
            // Each shade's Selected flag is synced with selectedObjects on every move, so the
            // overlay refreshed above shows the current selection.
            foreach (var shade in Timeline.Shades.Where(i => i.Visible).OrderBy(i => i.Start))
            {
                shade.Selected = selectedObjects.Contains(shade);
            }

            currentObject = GetCurrentObject(e);
            if (currentObject != null)
            {
                // The hover cursor is only changed when no dynamic-object, label or form drag is
                // in progress, so an active drag keeps its own cursor.
                if (!IsMoveDynamicObject() && !IsMoveLabel() && !dragForm)
                {
                    // Items always get the horizontal resize cursor. A shade gets it only when it
                    // is already selected.
                    if (currentObject is TimelineItem || (currentObject is TimelineShade && selectedObjects.Contains(currentObject)))
                    {
                        SetSizeWECursor();
                    }
                    else if (currentObject is TimelineLabel)
                    {
                        // A label of a non-global milestone only shows a hand cursor. A global
                        // milestone label can be dragged freely, so its hover also sets dragType
                        // to Move.
                        if (((TimelineLabel)currentObject).TimelineItem.MilestoneGlobal == false)
                        {
                            SetCursor(Cursors.Hand);
                        }
                        else
                        {
                            SetCursor(Cursors.SizeAll);
                            dragType = DragType.Move;
                        }
                    }
                    else if (currentObject is TimelineShadeLabel)
                    {
                        SetCursor(Cursors.SizeAll);
                        dragType = DragType.Move;
                    }
                    else if (currentObject is TimelineCalendar)
                    {
                        // A Cross cursor that is already showing is kept over the calendar, and
                        // any other cursor is reset to the default.
                        if (Cursor.Current != Cursors.Cross)
                        {
                            SetCursor(Cursors.Default);
                        }
                    }
                    else if (currentObject is TimelineText && Cursor.Current != Cursors.Cross)
                    {
                        SetCursor(Cursors.IBeam);
                    }
                }
            }
            else
            {
                // When the pointer is over empty space and no button is held, the form-drag
                // cursors are set. Any exception from that call is swallowed.
                if (!mouseDown)
                {
                    try
                    {
                        SetCursorsDragForm();
                    }
                    catch { }
                }
            }

            if (IsSelectedDynamicObjects())
            {
                // The dragged object is the selected item if there is one, otherwise the selected
                // shade. Either cast can give null, and the null check below stops the drag in
                // that case.
                var dynamicObjTimeline = selectedTimelineItem != null ? selectedTimelineItem as TimelineDynamicObject : selectedTimelineShade as TimelineDynamicObject;
                if (dynamicObjTimeline != null && CanDrag(e) && mouseDown)
                {
                    // Once the button is down and the drag starts, ChangeDynamicObjectsVisible is
                    // called while areDynamicObjectsVisible is true.
                    if (areDynamicObjectsVisible)
                    {
                        ChangeDynamicObjectsVisible();
                    }

                    if (dragType == DragType.Move)
                    {
                        // Holding Ctrl shows the copy cursor instead of the move cursor.
                        SetCursor(IsCtrlDown ? copyCursor : Cursors.SizeAll);
                        // The horizontal limits are computed only on the first move event while
                        // dragLimitDefine is false, and later events of the same drag reuse them.
                        if (dragLimitDefine == false)
                        {
                            GetMinMaxObjectsPositionX();
                            dragLimitDefine = true;
                        }
                    }
                    dynamicObjTimeline.DragType = dragType;
                    dynamicObjTimeline.IsMove = true;
                    DragDynamicObjects();
                }
            }
            else if (IsSelectedRowObjects())
            {
                // These lines build a grip strip at the right edge of the overlay, ZoomedValue(5)
                // + ZoomedValue(20) wide. With values 5 and 20 and overlay.Right = 800, x is 775,
                // so a cursor X strictly between 775 and 800 counts as inside the strip.
                int iconWidth = ZoomedValue(5);
                int iconHeigth = ZoomedValue(20);
                int x = overlay.Right - iconHeigth - iconWidth;
                int x2 = overlay.Right;
                int x1 = Cursor.Position.X;

                if (x1 > x && x1 < x2)
                {
                    if (selectedObjects.Contains(currentObject))
                    {
                        SetCursor(Cursors.SizeNS);
                    }
                    else
                    {
                        SetCursor(Cursors.Default);
                    }
                }

                // Starting a row drag marks the row as moving and forces dragType to Move, so a
                // row is only ever moved vertically, never resized.
                if (selectedTimelineRow != null && CanDrag(e))
                {
                    if (dragType == DragType.Move)
                    {
                        SetCursor(IsCtrlDown ? copyCursor : Cursors.SizeNS);
                    }
                    selectedTimelineRow.IsMove = true;
                    dragType = DragType.Move;
                }
            }
            else if (IsSelectedItemLabelObject())
            {
                // This branch assumes the first selected object is a label. Its destination is
                // recomputed on every move, and the drag only starts when the pointer is over a
                // label, the destination value is positive, dragging is allowed, and the label's
                // item is not a Brace.
                TimelineLabel label = (TimelineLabel)selectedObjects[0];
                label.Dest = GetPossibleLabelForPos(label);
                if (currentObject is TimelineLabel && (int)label.Dest > 0 && CanDrag(e) && ((TimelineLabel)currentObject).TimelineItem.ShapeType != ShapeType.Brace)
                {
                    label.IsMove = true;
                    dragType = DragType.Move;
                }
            }
            else if (IsSelectedCalendarObject())
            {
                // The first selected calendar is cached here, so later moves keep dragging the
                // same calendar.
                if (selectedTimelineCalendar == null)
                {
                    selectedTimelineCalendar = (TimelineCalendar)selectedObjects[0];
                }

                if (!IsMoveCalendar())
                {
                    if (currentObject is TimelineCalendar)
                    {
                        SetSizeWECursorCalendar();
                    }
                }

                if (CanDrag(e))
                {
                    selectedTimelineCalendar.IsMove = true;
                    selectedTimelineCalendar.DragType = dragType;
                    DragCalendar();
                }
            }

            // A form drag needs a timeline shape to exist. The first move records the shape's
            // rectangle and the form's bounds as a baseline. Because dragForm is then true, later
            // moves do not overwrite that baseline.
            if (dragFormSelected && Timeline.Shape != null && CanDrag(e))
            {
                if (dragForm == false)
                {
                    timelineShapeRect = new RectangleF(Timeline.Shape.Left, Timeline.Shape.Top, Timeline.Shape.Width, Timeline.Shape.Height);
                    timelineFormStart = new Rectangle(Left, Top, Width, Height);
                }
                dragForm = true;
                if (Cursor.Current != Cursors.Cross)
                {
                    SetCursor(dragType == DragType.Move ? Cursors.SizeAll : Cursors.Cross);
                }
                DragForm();
            }
        }


        /// <summary>
        /// Computes the leftmost and rightmost X that a dragged group of dynamic objects may reach.
        /// A repeating selected item is bounded alone. Otherwise every selected object is cast to
        /// TimelineDynamicObject, so the selection must contain only such objects. At least one of
        /// them must be visible; with none, the null result of FirstOrDefault is dereferenced and
        /// an exception is thrown.
        /// </summary>
        private void GetMinMaxObjectsPositionX()
        {
            List<TimelineDynamicObject> dynamicObjects = new List<TimelineDynamicObject>();

            if (selectedTimelineItem != null && selectedTimelineItem.Repeat > 0)
            {
                dynamicObjects.Add(selectedTimelineItem);
            }
            else
            {
                foreach (TimelineObject selectedObject in this.selectedObjects)
                {
                    dynamicObjects.Add((TimelineDynamicObject)selectedObject);
                }
            }

            // The left bound comes from the visible object with the smallest End. The right bound
            // comes from the visible object with the greatest Start, because OrderBy followed by
            // LastOrDefault returns the largest key.
            var dynamicObjectsFirst = dynamicObjects.Where(i => i.Visible).OrderBy(i => i.End).FirstOrDefault();
            var dynamicObjectsLast = dynamicObjects.Where(i => i.Visible).OrderBy(i => i.Start).LastOrDefault();
            // In right-to-left layout the two reference objects swap sides, because later dates
            // are drawn further left.
            if (Timeline.Settings.Rtl == true)
            {
                var tmp = dynamicObjectsLast;
                dynamicObjectsLast = dynamicObjectsFirst;
                dynamicObjectsFirst = tmp;
            }

            bool isMilestoneLeft = dynamicObjectsFirst is TimelineItem && ((TimelineItem)dynamicObjectsFirst).Milestone == true;
            bool isLineGlobalLeft = isMilestoneLeft ? ((TimelineItem)dynamicObjectsFirst).ShapeType == ShapeType.LineGlobal : false;
            var widthFirst = isMilestoneLeft == false ? minShapeWidth : ((TimelineItem)dynamicObjectsFirst).MilestoneWidth();

            // A normal object may move until only the minimum width (or a milestone's own width)
            // stays on screen. For example, EndPosition.X = 300 and minShapeWidth = 10 give a
            // minimum of 290. A global line milestone uses its indicator start minus one pixel
            // instead.
            this.minObjectPositionX = isLineGlobalLeft == false ? dynamicObjectsFirst.EndPosition.X - (widthFirst) : dynamicObjectsFirst.IndicatorStartPosition.X - 1;

            bool isMilestoneRight = dynamicObjectsLast is TimelineItem && ((TimelineItem)dynamicObjectsLast).Milestone == true;
            bool isLineGlobalRight = isMilestoneRight ? ((TimelineItem)dynamicObjectsLast).ShapeType == ShapeType.LineGlobal : false;
            var widthLast = isMilestoneRight == false ? minShapeWidth : ((TimelineItem)dynamicObjectsLast).MilestoneWidth();

            // This mirrors the left bound. For example, StartPosition.X = 500 and width 10 give a
            // maximum of 510, while a global line milestone uses its indicator end plus one pixel.
            this.maxObjectPositionX = isLineGlobalRight == false ? dynamicObjectsLast.StartPosition.X + widthLast : dynamicObjectsLast.IndicatorEndPosition.X + 1;
        }
        #endregion

        #region MouseEvents
        /// <summary>
        /// Double-clicking an item or its label opens that item's properties, and double-clicking a
        /// shade opens the shade dialog. Double-clicking anywhere else opens settings on the Column
        /// tab when a column is selected, or on the Calendar tab when only a calendar is selected.
        /// </summary>
        private void TimelineForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (currentObject != null && (currentObject is TimelineItem || currentObject is TimelineLabel))
            {
                selectedTimelineItem = currentObject is TimelineItem ? (TimelineItem)currentObject : ((TimelineLabel)currentObject).TimelineItem;
                OpenPropertiesDialog();
            }
            else if (currentObject != null && currentObject is TimelineShade)
            {
                selectedTimelineShade = (TimelineShade)currentObject;
                OpenShadePropertiesDialog();
            }
            else
            {
                if (selectedTimelineColumn != null || selectedTimelineCalendar != null)
                {
                    OpenSettingsDialog(selectedTimelineColumn != null ? "Column" : "Calendar");
                }
            }
        }

        private void TimelineForm_MouseWheel(object sender, MouseEventArgs e)
        {
            // This runs only when Control is the sole modifier held. Any other key combination
            // leaves the wheel without effect here.
            if (ModifierKeys == Keys.Control)
            {
                DocumentWindow pptWindow = null;
                Microsoft.Office.Interop.PowerPoint.View pptView = null;
                try
                {
                    pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                    pptView = pptWindow.View;
                    // The current PowerPoint zoom is snapped to the closest entry in
                    // mouseWheelValues, and that entry's index is used to step one entry up or
                    // down. For example, with entries 100 and 125, a zoom of 105 snaps to 100, and
                    // scrolling up sets the entry after 100.
                    int closest = mouseWheelValues.OrderBy(item => Math.Abs(pptView.Zoom - item)).First();
                    int nearest = Array.FindIndex(mouseWheelValues, p => p == closest);

                    if (nearest != -1)
                    {
                        if (e.Delta > 0)
                        {
                            // These guards compare the raw zoom, not the entry's position in the
                            // array. Any exception thrown here falls into the empty catch below.
                            if (pptView.Zoom <= 300)
                            {
                                pptView.Zoom = mouseWheelValues[nearest + 1];
                            }
                        }
                        else
                        {
                            if (pptView.Zoom >= 20)
                            {
                                pptView.Zoom = mouseWheelValues[nearest - 1];
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    // Both COM references are released in finally, whether the zoom change
                    // succeeded or not.
                    if (pptView != null) Marshal.ReleaseComObject(pptView);
                    if (pptWindow != null) Marshal.ReleaseComObject(pptWindow);
                }
            }
        }

        /// <summary>
        /// Taking focus when the pointer enters lets keyboard input reach this form without a
        /// click.
        /// </summary>
        private void TimelineForm_MouseEnter(object sender, EventArgs e)
        {
            if (!this.Focused)
            {
                this.Focus();
            }
        }

        private void TimelineForm_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the pointer moves onto a child control, so focus only
            // goes back to PowerPoint when the pointer is really outside the client area.
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                DocumentWindow pptWindow = null;
                try
                {
                    pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                    // Focus is given to PowerPoint's active document window through its native
                    // handle. One specific COM error code is ignored, and any other exception
                    // propagates.
                    WindowHelpers.SetFocus((IntPtr)pptWindow.HWND);
                }
                catch (COMException exception) when (exception.ErrorCode == unchecked((int)0x80048240))
                {
                }
                finally
                {
                    if (pptWindow != null) Marshal.ReleaseComObject(pptWindow);
                }
            }
        }
        #endregion MouseEvents

        #region ToolStripDropDown
        /// <summary>
        /// The checkbox menu handlers below set blnClose to false on MouseDown, which cancels the
        /// next close so the menu stays open after a toggle. The flag is then reset, so the
        /// following close request goes through.
        /// </summary>
        private void ToolStripDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            e.Cancel = !blnClose;
            blnClose = true;
        }
        private void CheckBoxRowShadeMenuItem_MouseDown(object sender, MouseEventArgs e)
        {
            blnClose = false;
            // Each selected row gets the inverse of the menu item's check state as it is before
            // the click takes effect, so all rows end up with the same new value even if they
            // differed before.
            if (IsSelectedRowObjects())
            {
                foreach (var row in selectedObjects)
                {
                    ((TimelineRow)row).RowShade = !(((ToolStripMenuItem)contextMenu.Items["RowShades"]).CheckState == CheckState.Checked);
                }
                // The RowColor entry is shown or hidden based on the first selected row, since
                // shade color only matters for shaded rows.
                Timeline.UpdateRowsShade();
                ((ToolStripMenuItem)contextMenu.Items["RowColor"]).Visible = ((TimelineRow)selectedObjects[0]).RowShade;
                Timeline.Save(true);
            }
        }
        private void CheckBoxLineAboveMenuItem_MouseDown(object sender, MouseEventArgs e)
        {
            blnClose = false;
            // The new LineAbove value is taken from the menu item's current check state and
            // applied to every selected row, and then the row borders are redrawn.
            if (IsSelectedRowObjects())
            {
                foreach (var row in selectedObjects)
                {
                    ((TimelineRow)row).LineAbove = !(((ToolStripMenuItem)contextMenu.Items["LineAbove"]).CheckState == CheckState.Checked);
                }
                Timeline.UpdateRowBorders();
                Timeline.Save(true);
            }
        }
        private void CheckBoxLineBelowMenuItem_MouseDown(object sender, MouseEventArgs e)
        {
            blnClose = false;
            // LineBelow works the same way as LineAbove: the current check state is inverted,
            // applied to all selected rows, and then borders are updated and saved.
            if (IsSelectedRowObjects())
            {
                foreach (var row in selectedObjects)
                {
                    ((TimelineRow)row).LineBelow = !(((ToolStripMenuItem)contextMenu.Items["LineBelow"]).CheckState == CheckState.Checked);
                }
                Timeline.UpdateRowBorders();
                Timeline.Save(true);
            }
        }
        #endregion ToolStripDropDown

        #region ContextMenu
        private void Settings_Click(object sender, EventArgs e)
        {
            // The string argument names the tab that OpenSettingsDialog opens first.
            OpenSettingsDialog("Base");
        }
        private void SettingsColumns_Click(object sender, EventArgs e)
        {
            OpenSettingsDialog("Column");
        }
        private void SettingsCalendar_Click(object sender, EventArgs e)
        {
            OpenSettingsDialog("Calendar");
        }
        private void SettingsObjects_Click(object sender, EventArgs e)
        {
            OpenSettingsDialog("Objects");
        }
        private void DeleteColumn_Click(object sender, EventArgs e)
        {
            // The confirmation box runs under a system-aware DPI context, like the other dialogs
            // in this form.
            using (new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
            {
                if (UiHelpers.AskQuestion(resourcesCM.GetString("ConfirmDeleteSelectedColumn"), MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // The column is hidden rather than removed. Its text is emptied in every row
                    // before selectedTimelineColumn is cleared, because its Type is the index into
                    // each row's Texts.
                    selectedTimelineColumn.Visible = false;
                    foreach (var row in Timeline.Rows)
                    {
                        row.Texts[selectedTimelineColumn.Type].Text = "";
                    }
                    Timeline.Update();
                    selectedTimelineColumn = null;
                    UpdateSizeAndPosition();
                    selectedObjects.Clear();
                    Timeline.Save(true);
                }
            }
        }
        /// <summary>
        /// Shows the settings dialog modally, starting on the named tab. While it is open, the
        /// keyboard hook is removed, and the tls field being non-null makes the mouse-move handler
        /// skip events.
        /// </summary>
        private void OpenSettingsDialog(string selectTab = "Base")
        {
            UnhookKeyboard();
            SetCursor(Cursors.Default);
            try
            {
                using (new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
                {
                    tls = new telteZo.Modules.TimelineWizard.Settings.TimelineSettingsForm(Timeline, selectTab);
                    tls.ShowDialog(PowerPointHelpers.IWin32Window());
                }
            }
            finally
            {
                // The dialog is disposed and the field cleared even if showing it throws, so mouse
                // tracking is restored.
                if (tls != null)
                {
                    tls.Dispose();
                    tls = null;
                }
            }
            // Whatever the dialog result, the column and calendar selections are dropped, the hook
            // is restored, and the form is resized and saved, because the dialog may have changed
            // the layout.
            selectedTimelineCalendar = null;
            selectedTimelineColumn = null;
            selectedObjects.Clear();
            HookKeyboard();
            UpdateSizeAndPosition();
            Timeline.Save(true);
        }
        /// <summary>
        /// This requires dynObjForm to be non-null. When the dialog sets SollUpdate, the whole
        /// timeline is rebuilt; otherwise only the rows are updated with the flags passed here.
        /// Form size and position are refreshed in both cases.
        /// </summary>
        public void UpdateShadeProperty()
        {
            if (dynObjForm.SollUpdate == true)
            {
                Timeline.Update();
            }
            else
            {
                Timeline.UpdateRows(true, false, true);
            }
            UpdateSizeAndPosition();
        }
        private void AddRow_Click(object sender, EventArgs e)
        {
            // Every row added from the menu is saved straight away.
            AddRow();
            Timeline.Save(true);
        }
        private void InsertRow_Click(object sender, EventArgs e)
        {
            // Inserting is allowed only when exactly one row is selected or when the menu was
            // opened over a shade. The menu entry is then disabled.
            if ((IsSelectedRowObjects() && selectedObjects.Count == 1) || currentObject is TimelineShade)
            {
                InsertRow();
                insertRowMenu.Enabled = false;
                Timeline.Save(true);
            }
        }
        private void InsertItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            // The menu item's Tag holds an XML element that describes the shape. Items without one
            // do nothing.
            System.Xml.XmlElement shape = tsmi.Tag as System.Xml.XmlElement; if (shape == null) return;
            TimelineHitInfo hitInfo = Timeline.CalcHitInfo(contextMenuPos);
            if (hitInfo.Row != null)
            {
                TimelineItem item = Timeline.CreateItem(hitInfo.Row.Id);
                // The shape type comes from the element's "type" attribute, with 1 used as the
                // default if parsing fails.
                item.ShapeType = (ShapeType)FileHelpers.ParseInt(shape.GetAttribute("type"), 1);
                item.Row = hitInfo.Row;
                item.Start = hitInfo.Date;

                // A timespan item starts at the clicked date, no earlier than the timeline start,
                // and lasts at most 5 days, or fewer if the timeline is shorter. For example, if
                // the click is 2 days before the end, the item is pinned to the end and its start
                // is moved back by that length.
                if (item.Timespan)
                {
                    if (item.Start < Timeline.Settings.Start)
                    {
                        item.Start = Timeline.Settings.Start;
                    }

                    int startDays = Timeline.Settings.Days < 5 ? Timeline.Settings.Days : 5;
                    if (item.Start <= Timeline.Settings.End.AddDays(-startDays))
                    {
                        item.End = TimelineHelpers.AddDays(item.Start, startDays, Timeline.Settings);
                    }
                    else
                    {
                        item.End = Timeline.Settings.End;
                        item.Start = TimelineHelpers.AddDays(item.End, -startDays, Timeline.Settings);
                    }
                }
                else
                {
                    // For a milestone, the position is taken from the click's X. A right-side
                    // position is stored as the left side of the next day, so milestones are only
                    // ever created on the Left.
                    item.MilestonePosition = TimelineHelpers.GetMilestonePosition(Timeline, contextMenuPos.X, item);
                    if (item.MilestonePosition == MilestonePosition.Right)
                    {
                        item.MilestonePosition = MilestonePosition.Left;
                        item.Start = item.Start.AddDays(1);
                    }
                    item.End = Timeline.Settings.End;
                }

                SelectedObjectsClear();
                item.DateFormat = (int)Timeline.Settings.LabelDateFormat;
                item.LabelUseDate = (int)Timeline.Settings.LabelDate;
                item.RepeatAnchor = item.Start;

                // Default formatting from the XML element is applied before the shape is created.
                // The auto shape type comes from "autoShapeType", with a rectangle as the default.
                Timeline.FormatDefault(item, shape);
                MsoAutoShapeType autoShapeType = (MsoAutoShapeType)FileHelpers.ParseInt(shape.GetAttribute("autoShapeType"), (int)MsoAutoShapeType.msoShapeRectangle);
                item.Create(autoShapeType);
                Timeline.Items.Add(item);

                // The row height is noted before the rows are recalculated. If adding the item
                // changes it by more than 0.1, the item's fresh shapes are deleted and all rows
                // are redrawn. Otherwise only item tops in that row are adjusted and the queued
                // shapes are added.
                float rowHeight = item.Row.Height;
                Timeline.CalculateTimelineRows();
                if (Math.Abs(item.Row.Height - rowHeight) > 0.1)
                {
                    item.DeleteAndReleaseComObjects();
                    UpdateRows(true);
                }
                else
                {
                    item.Row.UpdateItemsTop();
                    Timeline.AddQueuedShapes();
                }
                SelectedObjectsAdd(item);
                Timeline.Save(true);
            }
        }
        private void InsertIntervalShade_Click(object sender, EventArgs e)
        {
            // A shade uses the same clamping as a timespan item: it starts no earlier than the
            // timeline start, lasts at most 5 days, and is moved back to end at the timeline end
            // when there is no room.
            TimelineHitInfo hitInfo = Timeline.CalcHitInfo(contextMenuPos);
            if (hitInfo.Row != null)
            {
                TimelineShade i = Timeline.CreateShade();

                i.Start = hitInfo.Date;

                if (i.Start < Timeline.Settings.Start)
                {
                    i.Start = Timeline.Settings.Start;
                }

                int shadeDuration = 5;
                if (Timeline.Settings.Days < 5)
                {
                    shadeDuration = Timeline.Settings.Days;
                }
                if (i.Start <= Timeline.Settings.End.AddDays(-shadeDuration))
                {
                    i.End = TimelineHelpers.AddDays(i.Start, shadeDuration, Timeline.Settings);
                }
                else
                {
                    i.End = Timeline.Settings.End;
                    i.Start = TimelineHelpers.AddDays(i.End, -shadeDuration, Timeline.Settings);
                }
                SelectedObjectsClear();
                i.DateFormat = (int)Timeline.Settings.LabelDateFormat;
                i.LabelUseDate = (int)Timeline.Settings.LabelDate;
                // The new shade is added to the model before the rows are redrawn, and it becomes
                // the only selection afterwards.
                Timeline.Shades.Add(i);
                UpdateRows(true, false);
                SelectedObjectsAdd(i);
                Timeline.Save(true);
            }
        }
        // dynamicObj
        private void IntervalProperties_Click(object sender, EventArgs e)
        {
            OpenShadePropertiesDialog();
        }
        /// <summary>
        /// Edits selectedTimelineShade in a modal dialog. Changes are applied on OK and also after
        /// a preview, even if the dialog was then cancelled. Exceptions are logged, not shown. The
        /// hook is restored, and the dialog disposed, in finally. The timeline is saved after every
        /// call.
        /// </summary>
        private void OpenShadePropertiesDialog()
        {
            try
            {
                UnhookKeyboard();
                SetCursor(Cursors.Default);
                DialogResult result;
                using (new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
                {
                    dynObjForm = new TimelineDynamicObjectPropertyForm(selectedTimelineShade, Timeline, this, shapes, datePositionsInLabel, dateFormatsInLabel);
                    result = dynObjForm.ShowDialog(PowerPointHelpers.IWin32Window());
                }
                if (result == DialogResult.OK || dynObjForm.AfterPreview == true)
                {
                    UpdateShadeProperty();
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                HookKeyboard();
                if (dynObjForm != null)
                {
                    dynObjForm.Dispose();
                    dynObjForm = null;
                }
            }
            Timeline.Save(true);
        }
        private void DeleteRow_Click(object sender, EventArgs e)
        {
            // When rows are selected, all of them are deleted. Otherwise, when the menu was opened
            // over a shade, only the row under it is removed.
            if (IsSelectedRowObjects())
            {
                DeleteSelectedRows();
                Timeline.Save(true);
            }
            else if (currentObject is TimelineShade)
            {
                DeleteRow();
                Timeline.Save(true);
            }
        }
        private void Cut_Click(object sender, EventArgs e)
        {
            // After the timeline shape is cut to the clipboard, the form closes because there is
            // nothing left to edit.
            if (Timeline.Shape != null)
            {
                Timeline.Shape.Cut();
                Close();
            }
        }
        private void Copy_Click(object sender, EventArgs e)
        {
            // This assumes Timeline.Shape is non-null, unlike Cut_Click, which checks for it.
            Timeline.Shape.Copy();
        }
        private void ImportFromXml_Click(object sender, EventArgs e)
        {
            try
            {
                // The selection and copied rows are cleared before importing, since the import
                // replaces the objects they point to.
                SelectedObjectsClear();
                copyedRows.Clear();
                UnhookKeyboard();
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.DefaultExt = "xml";
                    openFileDialog.CheckFileExists = true;
                    openFileDialog.Title = resourcesCM.GetString("ImportFromXml_Caption");
                    openFileDialog.Filter = resourcesCM.GetString("FileDialogFilter") + " (*.xml)|*.xml";
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string xml = File.ReadAllText(openFileDialog.FileName);
                        // A file that is empty or only whitespace is skipped without any message.
                        if (!String.IsNullOrWhiteSpace(xml))
                        {
                            using (new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
                            {
                                try
                                {
                                    importForm = new TimelineImportForm(xml);

                                    // Any result other than Cancel imports the parts chosen in the
                                    // import dialog. The importForm field stays non-null only
                                    // while that dialog is open.
                                    if (importForm.ShowDialog(PowerPointHelpers.IWin32Window()) != DialogResult.Cancel)
                                    {
                                        Cursor.Current = Cursors.WaitCursor;
                                        TimelineImportExport.ImportFromXml(Timeline, xml, importForm.ProjectPlanLayout, importForm.All, importForm.Rows, importForm.Basics, importForm.Calendar, importForm.Holidays, importForm.Columns, importForm.Objects);
                                    }
                                }
                                finally
                                {
                                    if (importForm != null)
                                    {
                                        importForm.Dispose();
                                        importForm = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, from reading the file to importing it, is logged and shown as a
                // single import error. The cursor and keyboard hook are restored in finally.
                UiHelpers.LogError(ex);
                UiHelpers.ShowError(resourcesCM.GetString("ImportFromXml_Error"), FormLocation.NearCursor);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                HookKeyboard();
            }
        }
        private void ExportToXml_Click(object sender, EventArgs e)
        {
            try
            {
                UnhookKeyboard();
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.DefaultExt = "xml";
                    saveFileDialog.Filter = resourcesCM.GetString("FileDialogFilter") + " (*.xml)|*.xml";
                    saveFileDialog.CheckPathExists = true;
                    saveFileDialog.Title = resourcesCM.GetString("ExportToXml_Caption");

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // After a successful export, a message is shown and Explorer opens with
                        // the written file selected.
                        TimelineImportExport.ExportToXml(Timeline, saveFileDialog.FileName);
                        UiHelpers.ShowInformation(resourcesCM.GetString("ExportToXml_Success"), FormLocation.NearCursor, false);
                        Process.Start("explorer.exe", "/select, " + saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                UiHelpers.ShowError(resourcesCM.GetString("ExportToXml_Error"), FormLocation.NearCursor);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                HookKeyboard();
            }
        }
        private void ImportFromExcel_Click(object sender, EventArgs e)
        {
            try
            {
                SelectedObjectsClear();
                copyedRows.Clear();
                UnhookKeyboard();
                using (FileDialog fileDialog = new OpenFileDialog())
                {
                    fileDialog.DefaultExt = "xlsx";
                    fileDialog.CheckFileExists = true;
                    fileDialog.Title = resourcesCM.GetString("ImportFromExcel_Caption");
                    fileDialog.Filter = resourcesCM.GetString("FileDialogFilter") + " (*.xlsx)|*.xlsx";
                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            using (new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
                            {
                                // The Excel import dialog is built with an empty string. Only its
                                // Rows and Holidays choices are passed on to the importer.
                                importForm = new TimelineImportForm("");

                                if (importForm.ShowDialog(PowerPointHelpers.IWin32Window()) != DialogResult.Cancel)
                                {
                                    Cursor.Current = Cursors.WaitCursor;

                                    TimelineImportExport.ImportFromExcel(Timeline, fileDialog.FileName, importForm.Rows, importForm.Holidays);
                                }
                            }
                        }
                        finally
                        {
                            if (importForm != null)
                            {
                                importForm.Dispose();
                                importForm = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown with the Excel-specific message, and finally
                // restores the default cursor and the keyboard hook.
                UiHelpers.LogError(ex);
                UiHelpers.ShowError(resourcesCM.GetString("ImportFromExcel_Error"), FormLocation.NearCursor);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                HookKeyboard();
            }
        }
        private void ExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                UnhookKeyboard();
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.DefaultExt = "xlsx";
                    saveFileDialog.Filter = resourcesCM.GetString("FileDialogFilter") + " (*.xlsx)|*.xlsx";
                    saveFileDialog.CheckPathExists = true;
                    saveFileDialog.Title = resourcesCM.GetString("ExportToExcel_Caption");
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // Like the XML export, this writes the file, confirms it, and opens
                        // Explorer with the file selected. Errors go to the catch below.
                        TimelineImportExport.ExportToExcel(Timeline, saveFileDialog.FileName);
                        UiHelpers.ShowInformation(resourcesCM.GetString("ExportToExcel_Success"), FormLocation.NearCursor, false);
                        Process.Start("explorer.exe", "/select, " + saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                UiHelpers.ShowError(resourcesCM.GetString("ExportToExcel_Error"), FormLocation.NearCursor);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                HookKeyboard();
            }
        }
        #endregion ContextMenu
    }
}
