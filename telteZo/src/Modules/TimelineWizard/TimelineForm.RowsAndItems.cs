/*
 * Handles rows, items, shades and labels of a timeline drawn on a PowerPoint slide. It reacts when
 * a drag enters an object, adds, inserts and deletes rows, clears items, shades and label text
 * after a confirmation, and opens the property and text dialogs. It also hit-tests cursor
 * positions against columns, rows, texts and nearby objects, and keeps the selection and copy
 * buffers. The methods share form state: selectedObjects, currentObject, selectedTimelineItem,
 * dragType, the copy lists, scaleX/scaleY and the live dialog fields dynObjForm and textForm. Most
 * edits end with UpdateRows(true) to re-lay out the rows, and many then call Timeline.Save().
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using static telteZo.Helpers.DpiHelpers;
using telteZo.Resources;
using PPt = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.TimelineWizard
{
    public partial class TimelineForm : Form
    {
        /// <summary>
        /// Prepares a drag on an item or shade. Left or Right drags (edge resizing) show a cross,
        /// Ctrl shows the copy cursor, and anything else shows the move cursor. The enter state of
        /// the selection is stored first, and for a repeating item the hidden repeats also get
        /// positions derived from it.
        /// </summary>
        private void TimelineDynamicObjectEnter()
        {
            SetCursor((dragType == DragType.Left || dragType == DragType.Right) ? Cursors.Cross :
                    IsCtrlDown ? copyCursor : Cursors.SizeAll);

            SetEnterProperty();
            // Only items with Repeat above zero have a series whose hidden members need derived
            // positions.
            if (selectedTimelineItem != null && selectedTimelineItem.Repeat > 0)
            {
                SetEnterPropertyRepeated(selectedTimelineItem);
            }

            if (dragType == DragType.Move)
            {
                PPt.DocumentWindow wnd = null;
                try
                {
                    wnd = PowerPointHelpers.PptApp.ActiveWindow;
                    // Turns the screen cursor into a slide X in points measured from the calendar
                    // column. Example: the column's Left of 100 pt sits at 300 px, the cursor is
                    // at 500 px and scaleX is 2, so CursorPosition = 100 + 200/2 = 200 pt. On an
                    // error this is logged and CursorPosition keeps its old value.
                    int left = wnd.PointsToScreenPixelsX(Timeline.CalendarColumn.Left);
                    ((TimelineDynamicObject)currentObject).CursorPosition =
                        Timeline.CalendarColumn.Left + PixelsToPointsX(Cursor.Position.X - left);
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    // The ActiveWindow COM reference is released on every path, including after an
                    // exception.
                    if (wnd != null)
                        Marshal.ReleaseComObject(wnd);
                }
                // Every move drag fills copyedDynamicObjects with clones of the selection, whether
                // or not Ctrl is held. The clones only reach the timeline when CopyDynamicObjects
                // adds them.
                AddToCopyedDynamicObjects();
            }
        }


        /// <summary>
        /// Edge drags on the calendar show a cross and other drags show the default cursor. The
        /// selected calendar is then asked to set its start and end positions before the drag
        /// proceeds.
        /// </summary>
        private void TimelineCalendarEnter()
        {
            SetCursor((dragType == DragType.Left || dragType == DragType.Right) ?
                Cursors.Cross : Cursors.Default);

            selectedTimelineCalendar.SetStartEndPosition();
        }

        /// <summary>
        /// Appends the new row below all existing rows. Its text shapes are sized with the
        /// timeline's MaxFontSize before the layout pass.
        /// </summary>
        private void AddRow()
        {
            var row = Timeline.CreateRow();
            row.CreateTimelineTexts(Timeline.MaxFontSize);
            Timeline.Rows.Add(row);
            UpdateRows(true);
        }

        private void InsertRow()
        {
            // && binds tighter than ||, so this reads as (exactly one object selected and it is a
            // row) or (the cursor object is a shade).
            if (IsSelectedRowObjects() && selectedObjects.Count == 1 || currentObject is TimelineShade)
            {
                // With a shade there is no selected row, so the row is found by hit-testing the
                // point where the context menu was opened.
                var currentRow = IsSelectedRowObjects() ? (TimelineRow)selectedObjects[0] : Timeline.CalcHitInfo(contextMenuPos).Row;

                var i = Timeline.Rows.IndexOf(currentRow);
                TimelineRow row = Timeline.CreateRow();
                row.CreateTimelineTexts(Timeline.MaxFontSize);
                // Inserting at the current row's index puts the new row above it and pushes that
                // row down by one.
                Timeline.Rows.Insert(i, row);
                UpdateRows(true);
            }
        }

        /// <summary>
        /// The confirmation uses OK/Cancel with Cancel as the default button. Only on OK are the
        /// items deleted, the rows re-laid out and the selection cleared. The question is shown
        /// under a system-aware DPI context.
        /// </summary>
        private void DeleteSelectedItems()
        {
            using (new DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
            {
                if (UiHelpers.AskQuestion(resourcesCM.GetString("ConfirmDeleteSelectedItems"),
                    MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    DeleteItems();
                    UpdateRows(true);
                    SelectedObjectsClear();
                }
            }
        }

        /// <summary>
        /// Deletes only the TimelineItem entries of the selection. Other selected types are
        /// skipped, and an empty selection does nothing.
        /// </summary>
        private void DeleteItems()
        {
            if (selectedObjects.Count > 0)
            {
                foreach (TimelineObject selectedObject in selectedObjects)
                {
                    if (selectedObject is TimelineItem item)
                    {
                        Timeline.DeleteItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// Same confirm-then-delete flow as DeleteSelectedItems, applied to shades.
        /// </summary>
        private void DeleteSelectedShades()
        {
            using (new DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
            {
                if (UiHelpers.AskQuestion(resourcesCM.GetString("ConfirmDeleteSelectedShades"),
                    MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    DeleteShades();
                    UpdateRows(true);
                    SelectedObjectsClear();
                }
            }
        }

        /// <summary>
        /// Deletes only the TimelineShade entries of the selection and leaves other types in place.
        /// </summary>
        private void DeleteShades()
        {
            if (selectedObjects.Count > 0)
            {
                foreach (TimelineObject selectedObject in selectedObjects)
                {
                    if (selectedObject is TimelineShade shade)
                    {
                        Timeline.DeleteShade(shade);
                    }
                }
            }
        }

        /// <summary>
        /// Used for a mixed selection. Items are deleted first, then shades, and there is a single
        /// confirmation and a single re-layout.
        /// </summary>
        private void DeleteSelectedItemsAndShades()
        {
            using (new DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
            {
                if (UiHelpers.AskQuestion(resourcesCM.GetString("ConfirmDeleteSelectedItemsShades"),
                    MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    DeleteItems();
                    DeleteShades();
                    UpdateRows(true);
                    SelectedObjectsClear();
                }
            }
        }

        private void DeleteSelectedRows()
        {
            using (new DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
            {
                if (UiHelpers.AskQuestion(resourcesCM.GetString("ConfirmDeleteSelectedRows"),
                    MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Each selected object is cast to TimelineRow, so this path expects a
                    // selection that holds only rows.
                    foreach (TimelineRow row in selectedObjects)
                    {
                        // The row's items are deleted before the row itself, so none of them are
                        // left pointing at a removed row.
                        foreach (TimelineItem item in row.Items)
                        {
                            Timeline.DeleteItem(item);
                        }

                        // The timeline never loses its last row; that row has its column texts
                        // emptied instead. Example: all three of three rows selected: the first
                        // two are removed (count 3→2→1) and the third is only cleared.
                        if (Timeline.Rows.Count > 1)
                        {
                            row.DeleteTimelineTextsRow();
                            Timeline.Rows.Remove(row);
                        }
                        else
                        {
                            foreach (TimelineColumn col in Timeline.Columns.Values)
                            {
                                row.Texts[col.Type].Text = "";
                            }
                        }
                    }
                    UpdateRows(true);
                    SelectedObjectsClear();
                    // Reset because the row it referred to may no longer exist.
                    selectedTimelineRow = null;
                }
            }
        }

        /// <summary>
        /// Deletes the row under the context-menu point with the same last-row rule as
        /// DeleteSelectedRows. The selection is left untouched here.
        /// </summary>
        private void DeleteRow()
        {
            using (new DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
            {
                if (UiHelpers.AskQuestion(resourcesCM.GetString("ConfirmDeleteRow"),
                    MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    TimelineRow row = Timeline.CalcHitInfo(contextMenuPos).Row;
                    foreach (TimelineItem item in row.Items)
                    {
                        Timeline.DeleteItem(item);
                    }

                    if (Timeline.Rows.Count > 1)
                    {
                        row.DeleteTimelineTextsRow();
                        Timeline.Rows.Remove(row);
                    }
                    else
                    {
                        foreach (TimelineColumn col in Timeline.Columns.Values)
                        {
                            row.Texts[col.Type].Text = "";
                        }
                    }
                    UpdateRows(true);
                }
            }
        }

        private void DeleteSelectedLabelText()
        {
            // Goes on only when the cursor is over an item or shade label, or the selection holds
            // dynamic objects or labels.
            if (!(this.currentObject is TimelineLabel) && !(this.currentObject is TimelineShadeLabel) &&
                !IsSelectedDynamicObjects() && !IsSelectedLabelObject())
            {
                return;
            }

            // The selected label is only used when the selection contains an item or shade label. The
            // current object under the cursor takes precedence over it.
            TimelineDynamicObjectLabel label = IsSelectedLabelObject() ? (TimelineDynamicObjectLabel)selectedObjects[0] : null;

            // l is the item label to clear. The label under the cursor wins; otherwise a selected
            // item label is used.
            TimelineLabel l = currentObject is TimelineLabel ? (TimelineLabel)currentObject :
                label is TimelineLabel ? (TimelineLabel)label : null;

            TimelineShadeLabel l1 = currentObject is TimelineShadeLabel ? (TimelineShadeLabel)currentObject :
                label is TimelineShadeLabel ? (TimelineShadeLabel)label : null;

            using (new DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
            {
                if (UiHelpers.AskQuestion(resourcesCM.GetString("ConfirmDeleteSelectedLabel"),
                    MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Order of precedence: an item label first, then a shade label, then every
                    // dynamic object in the selection.
                    if (l != null)
                    {
                        // For a milestone, every member of its repeat series has LabelUseDate set
                        // to 0 and its Text emptied together. A timespan only changes its own
                        // item.
                        if (l.TimelineItem.Milestone)
                        {
                            var list = GetRepeatItems(l.TimelineItem);
                            foreach (var item in list)
                            {
                                item.LabelUseDate = 0;
                                item.Text = "";
                            }
                        }
                        else
                        {
                            TimelineItem item = l.TimelineItem;
                            item.LabelUseDate = 0;
                            item.Text = "";
                        }
                    }
                    else if (l1 != null)
                    {
                        TimelineShade shade = l1.TimelineShade;
                        shade.LabelUseDate = 0;
                        shade.Text = "";
                    }
                    else if (selectedObjects.Count > 0)
                    {
                        // Each object is cleared on its own, and an exception on one is logged
                        // without stopping the rest.
                        foreach (TimelineObject selectedObject in selectedObjects)
                        {
                            if (selectedObject is TimelineDynamicObject item)
                            {
                                try
                                {
                                    item.LabelUseDate = 0;
                                    item.Text = "";
                                }
                                catch (Exception ex)
                                {
                                    UiHelpers.LogError(ex);
                                }
                            }
                        }
                    }
                    UpdateRows(true);
                    Timeline.Save();
                }
            }

            // The item label's move flag is reset whether the dialog was confirmed or cancelled.
            if (l != null)
            {
                l.IsMove = false;
            }
        }

        /// <summary>
        /// Expects selectedTimelineItem to be set, since it is dereferenced at once; a null is
        /// caught and logged. The keyboard hook is removed while the modal dialog runs and restored
        /// in finally. SetShapesMenu rebuilds the shapes list that the dialog receives.
        /// </summary>
        private void OpenPropertiesDialog()
        {
            try
            {
                UnhookKeyboard();
                SetShapesMenu();
                SetCursor(Cursors.Default);

                // When the selection is a generated occurrence of a repeating milestone, the
                // dialog edits the base item found through RepeatId instead.
                TimelineItem itemLocal = selectedTimelineItem.Milestone && selectedTimelineItem.Repeated ?
                    Timeline.Items.Find(i => i.Id == selectedTimelineItem.RepeatId) : selectedTimelineItem;

                DialogResult dr;
                using (new DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
                {
                    dynObjForm = new TimelineDynamicObjectPropertyForm(itemLocal,
                      Timeline, this, shapes, datePositionsInLabel, dateFormatsInLabel);

                    dr = dynObjForm.ShowDialog(PowerPointHelpers.IWin32Window());
                }

                // Changes are also applied when the dialog was left by another button after a
                // preview, not only on OK.
                if (dr == DialogResult.OK || dynObjForm.AfterPreview)
                {
                    UpdateItemProperty(itemLocal);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                HookKeyboard();

                // dynObjForm is cleared here, so UpdateItemProperty, which reads its flags, has to
                // run before this point.
                if (dynObjForm != null)
                {
                    dynObjForm.Dispose();
                    dynObjForm = null;
                }
            }
            // Runs after any outcome, including cancel and logged errors.
            Timeline.Save();
        }

        /// <summary>
        /// Applies dialog results to an item and reads change flags from the live dynObjForm. For a
        /// repeating milestone it drops every generated occurrence and builds the series again from
        /// the base. Example: base Id 7 with four occurrences: those four items (RepeatId 7) are
        /// removed and CreateRepeatItems makes a new set, whose count goes into RepeatCount.
        /// </summary>
        public void UpdateItemProperty(TimelineItem itemBase)
        {
            if (itemBase.Milestone)
            {
                if (itemBase.Repeat > 0)
                {
                    // The anchor is reset to Start when the start or period changed, when the
                    // anchor lies past Until, or when the item spans several days.
                    if (dynObjForm.StartChanged || itemBase.RepeatAnchor > itemBase.Until ||
                        dynObjForm.PeriodChanged || itemBase.MultiDays)
                    {
                        itemBase.RepeatAnchor = itemBase.Start;
                    }
                    var repeatItems = Timeline.Items.Where(i => i.Milestone && i.Repeated && i.RepeatId == itemBase.Id);
                    foreach (var repeatItem in repeatItems)
                    {
                        // Each occurrence's shapes are deleted and its COM objects released before
                        // RemoveAll drops the items from the list. The lazy Where is fully
                        // enumerated before the list is changed.
                        repeatItem.DeleteAndReleaseComObjects();
                    }
                    Timeline.Items.RemoveAll(i => i.Milestone && i.Repeated && i.RepeatId == itemBase.Id);
                    itemBase.RepeatCount = Timeline.CreateRepeatItems(itemBase, true);
                }
                else if (IsSelectedRepeatObjects() || IsSelectedItemLabelObject()
                    && ((TimelineLabel)selectedObjects[0]).TimelineItem.Repeat > 0)
                {
                    SelectedObjectsClear();
                    SelectedObjectsAdd(itemBase);
                }
            }

            // SollUpdate asks for a full timeline rebuild, resize and reselection of repeats.
            // Otherwise only the rows are re-laid out. The overlay is refreshed in both cases.
            if (dynObjForm.SollUpdate)
            {
                Timeline.Update();
                UpdateSizeAndPosition();
                SelectRepeatedItems();
            }
            else
            {
                UpdateRows(true);
            }
            
            overlay.Refresh();
        }

        /// <summary>
        /// checks whether the position lies within the calendar column
        /// </summary>
        /// <param name="positionX">the horizontal position to check</param>
        /// <param name="screenPos">Set to True if the position has screen coordinates</param>
        /// <returns>True if the position lies within the calendar column</returns>
        private bool IsPosInCalendarColumn(float positionX, bool screenPos = false)
        {
            TimelineColumn col = GetColumnForPos(positionX, screenPos);
            // A miss or a logged error gives a null column, which counts as outside the calendar.
            return col != null && col.Type == ColumnType.Calendar;
        }

        /// <summary>
        /// Only X is taken from the argument; Y always comes from the current cursor, so the hit
        /// test runs at the cursor's height. A slide X in points is converted to screen pixels
        /// through the active window unless screenPos says it already is in pixels. Returns null on
        /// a miss or an error.
        /// </summary>
        private TimelineColumn GetColumnForPos(float position, bool screenPos = false)
        {
            PPt.DocumentWindow wnd = null;
            TimelineColumn col = null;
            try
            {
                Point pos = Cursor.Position;
                if (!screenPos)
                {
                    wnd = PowerPointHelpers.PptApp.ActiveWindow;
                    pos.X = wnd.PointsToScreenPixelsX(position);
                }
                else
                {
                    // The cast truncates the fraction, for example 412.8 becomes 412.
                    pos.X = (int)position;
                }

                TimelineHitInfo ht = Timeline.CalcHitInfo(pos);
                if (ht != null)
                {
                    col = ht.Column;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (wnd != null)
                    Marshal.ReleaseComObject(wnd);
            }
            return col;
        }

        /// <summary>
        /// Scans the rows in list order and returns the first whose Top..Bottom range includes the
        /// Y in points. The bounds are inclusive, so on a shared border the earlier row wins.
        /// Returns null outside all rows.
        /// </summary>
        private TimelineRow GetRowForPos(float position)
        {
            foreach (TimelineRow row in Timeline.Rows)
            {
                if (position >= row.Top && position <= row.Bottom)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the row for position using the CalcHitInfo method
        /// </summary>
        /// <param name="p">the <see cref="Point"/> to use</param>
        /// <returns>The <see cref="TimelineRow"/> or null</returns>
        private TimelineRow GetRowForPos(Point p)
        {
            TimelineRow currentRow = null;
            try
            {
                TimelineHitInfo ht = Timeline.CalcHitInfo(p);
                if (ht != null)
                {
                    currentRow = ht.Row;
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
            return currentRow;
        }

        /// <summary>
        /// Clamps positions outside the rows: at or above the first row's top gives the first row,
        /// at or below the last row's bottom gives the last. Positions in between return null. The
        /// delete methods here never remove the last row, so First() and Last() have a row to
        /// return.
        /// </summary>
        private TimelineRow GetNearerRowForPos(float position)
        {
            TimelineRow first = Timeline.Rows.First();
            TimelineRow last = Timeline.Rows.Last();
            if (position <= first.Top)
            {
                return first;
            }
            else if (position >= last.Bottom)
            {
                return last;
            }
            return null;
        }

        /// <summary>
        /// Calculates the start date of an item from the distance of its start position to the timeline column on the left,
        /// divided by day width.
        /// </summary>
        /// <param name="item">the <see cref="TimelineItem"/> to calculate the start date for</param>
        /// <param name="offsetX">the distance of the item start position to the left border of the timeline column</param>
        /// <returns>A <see cref="DateTime"/> object with the calculated start date</returns>
        private DateTime GetStartDateForItem(TimelineItem item, float offsetX)
        {
            // The cast truncates toward zero. Example: DayWidth 10 and offsetX 45 give 4 days,
            // while -15 gives -1, not -2. The days are then added to StartEnter using the timeline
            // settings.
            int days = (int)(offsetX / Timeline.DayWidth);
            return TimelineHelpers.AddDays(item.StartEnter, days, Timeline.Settings);
        }

        /// <summary>
        /// Get the current selected <see cref="TimelineText"/>
        /// </summary>
        /// <param name="position">The position to check</param>
        /// <returns>The current selected <see cref="TimelineText"/> or null</returns>
        private TimelineText GetTextForPos(Point position)
        {
            TimelineColumn col = GetColumnForPos(position.X, true);
            // The calendar column carries no row text, so it, like a miss, yields null.
            if (col == null || col.Type == ColumnType.Calendar)
            {
                return null;
            }

            try
            {
                TimelineRow row = GetRowForPos(position);
                if (row != null)
                {
                    // Only the Activity, Comment and Responsible columns map to a text; any other
                    // column type falls through to null.
                    if (col.Type == ColumnType.Activity)
                    {
                        return row.Texts[ColumnType.Activity];
                    }
                    else if (col.Type == ColumnType.Comment)
                    {
                        return row.Texts[ColumnType.Comment];
                    }
                    else if (col.Type == ColumnType.Responsible)
                    {
                        return row.Texts[ColumnType.Responsible];
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            return null;
        }

        /// <summary>
        /// Get a <see cref="TimelineObject"/> other than the current
        /// </summary>
        /// <param name="position">not used; the current cursor position is checked</param>
        /// <param name="nebenObjType">the type of the TimelineObject to get</param>
        /// <returns>A <see cref="TimelineObject"/> other than the current or null</returns>
        /// <remarks>
        /// The position is displaced horizontally in both directions in order to be able
        /// to determine a TimelineObject that is further away from the cursor.<br></br>
        /// A distinction is made between items, shades and calendars.
        /// </remarks>
        private TimelineObject GetNebenObjectForPos(Point position, NebenObject nebenObjType)
        {
            try
            {
                // When an object of the requested type is directly under the cursor, there is no
                // other object to find and null is returned.
                TimelineHitInfo ht = Timeline.CalcHitInfo(Cursor.Position);
                if (GetObjectForType(ht, nebenObjType) != null)
                {
                    return null;
                }
                else
                {
                    // Probes alternately right and then left at growing offsets, with a wider
                    // reach for calendars. Example for a calendar with the cursor at x 200: 201,
                    // 199, 202, 198, … up to 208 and 192.
                    int numLoops = nebenObjType == NebenObject.Calendar ? 8 : 3;
                    for (int x = 1; x <= numLoops; x++)
                    {
                        ht = Timeline.CalcHitInfo(new Point(Cursor.Position.X + x, Cursor.Position.Y));
                        if (GetObjectForType(ht, nebenObjType) != null)
                        {
                            // Returns the hit's general Object rather than the typed value that
                            // GetObjectForType checked.
                            return ht.Object;
                        }

                        ht = Timeline.CalcHitInfo(new Point(Cursor.Position.X - x, Cursor.Position.Y));
                        if (GetObjectForType(ht, nebenObjType) != null)
                        {
                            return ht.Object;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            return null;
        }

        /// <summary>
        /// Extracts a <see cref="TimelineObject"/> of a  specific type from a <see cref="TimelineHitInfo"/>
        /// </summary>
        /// <param name="hitInfo">The <see cref="TimelineHitInfo"/></param>
        /// <param name="nebenObjType">The type of <see cref="TimelineObject"/> to return</param>
        /// <returns>The <see cref="TimelineObject"/> or null</returns>
        private TimelineObject GetObjectForType(TimelineHitInfo hitInfo, NebenObject nebenObjType)
        {
            switch (nebenObjType)
            {
                case NebenObject.Item:
                    // Only timespan items qualify; a milestone under the point counts as no item.
                    if (hitInfo.Item != null && hitInfo.Item.Timespan)
                    {
                        return hitInfo.Item;
                    }
                    break;
                case NebenObject.Shade:
                    if (hitInfo.Shade != null)
                    {
                        return hitInfo.Shade;
                    }
                    break;
                case NebenObject.Calendar:
                    if (hitInfo.Calendar != null)
                    {
                        return hitInfo.Calendar;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Assigns an item to the row that contains the vertical centre of its shape. Example: Top
        /// 100 and Height 20 give a centre of 110, which matches a row spanning 105..125. When no
        /// row matches, the item keeps its old row.
        /// </summary>
        private void ItemToRow(TimelineItem item)
        {
            if (item == null || item.Shape == null)
            {
                return;
            }
            try
            {
                float verticalCenter = item.Shape.Top + item.Shape.Height / 2;
                TimelineRow row = GetRowForPos(verticalCenter);
                if (row != null)
                {
                    item.Row = row;
                    item.RowId = row.Id;
                }
                else
                {
                    // Outside all rows, a milestone line becomes global only when its centre is
                    // below the last row, and its label then moves to the bottom. Above the first
                    // row the flag is set to false.
                    if (item.MilestoneLine)
                    {
                        item.MilestoneLineGlobal = verticalCenter > Timeline.Rows.Last().Bottom;
                        if (item.MilestoneLineGlobal)
                        {
                            item.TimelineDynObjLabel.TextPosition = TextPosition.Bottom;
                        }
                    }
                }
                // For a generated occurrence, the row, global flag and label position are copied
                // to the base item so the series stays consistent. A missing base raises an error,
                // which is caught and logged.
                if (item.Repeated)
                {
                    TimelineItem itemBase = Timeline.Items.Find(i => i.Id == item.RepeatId);
                    itemBase.Row = item.Row;
                    itemBase.RowId = item.RowId;
                    itemBase.MilestoneLineGlobal = item.MilestoneLineGlobal;
                    itemBase.TimelineDynObjLabel.TextPosition = item.TimelineDynObjLabel.TextPosition;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Convert a value in pixels to points
        /// </summary>
        /// <param name="pix">value in pixels</param>
        /// <returns>value in points</returns>
        private float PixelsToPointsX(int pix)
        {
            // Divides by the pixels-per-point factor from SetScale, which must have run first.
            // Example: scaleX 1.5 turns 300 px into 200 pt.
            return pix / scaleX;
        }

        /// <summary>
        /// Convert a value in pixels to points
        /// </summary>
        /// <param name="pix">value in pixels</param>
        /// <returns>value in points</returns>
        private float PixelsToPointsY(float pix)
        {
            return pix / scaleY;
        }

        /// <summary>
        /// Get the horizontal and vertical scaling factors of the current window
        /// </summary>
        /// <param name="wnd">the current window</param>
        private void SetScale(PPt.DocumentWindow wnd)
        {
            // Measuring a 1000-point span makes the integer pixel rounding small relative to the
            // factor. Example: 0 pt → 250 px and 1000 pt → 1583 px give scaleX 1.333.
            int leftPix = wnd.PointsToScreenPixelsX(0f);
            int rightPix = wnd.PointsToScreenPixelsX(1000f);

            int topPix = wnd.PointsToScreenPixelsY(0f);
            int bottomPix = wnd.PointsToScreenPixelsY(1000f);

            scaleX = (rightPix - leftPix) / 1000f;
            scaleY = (bottomPix - topPix) / 1000f;
        }

        /// <summary>
        /// Set the visibility of the shape menu elements according to the items selected on the timeline
        /// </summary>
        private void SetShapesMenu()
        {
            // Without a selected item, both the menu visibility and the previous shapes list stay
            // as they were.
            if (selectedTimelineItem == null)
                return;

            shapes = new List<XmlElement>();
            foreach (ToolStripMenuItem item in shapeMenu.DropDownItems)
            {
                XmlElement shape = (XmlElement)item.Tag;
                // Each menu item's Tag must be an XmlElement whose "type" attribute parses to a
                // ShapeType.
                ShapeType type = (ShapeType)FileHelpers.ParseInt(shape.GetAttribute("type"));
                bool visible = false;

                // A global milestone line may only switch to milestone-line shapes. Otherwise
                // milestones see milestone shapes and timespans see all other shapes.
                if (selectedTimelineItem.MilestoneLineGlobal)
                {
                    visible = TimelineHelpers.MilestoneLine(type);
                }
                else
                {
                    bool isMilestone = TimelineHelpers.Milestone(type);
                    visible = (selectedTimelineItem.Milestone && isMilestone) ||
                                (selectedTimelineItem.Timespan && !isMilestone);
                }
                item.Visible = visible;
                if (visible)
                {
                    // Only visible shapes are collected, and this list is what
                    // OpenPropertiesDialog hands to the property form.
                    shapes.Add(shape);
                }
            }
        }

        /// <summary>
        /// Calls textForm if a <see cref="TimelineText"/> object exists at the cursor position
        /// </summary>
        /// <returns>true if a <see cref="TimelineText"/> object exists</returns>
        private bool SetText()
        {
            // Shift and Ctrl clicks never open the text editor.
            if (IsShiftDown || IsCtrlDown)
            {
                return false;
            }
            TimelineText textObj = GetTextForPos(Cursor.Position);
            if (textObj != null)
            {
                // When the clicked row is part of a multi-selection, the dialog is skipped so the
                // selection survives, yet the click still reports a text hit.
                if (selectedObjects.Count > 1 && selectedObjects.Contains(textObj.Row))
                    return true;

                try
                {
                    UnhookKeyboard();

                    textForm = new TimelineSetTextForm(textObj);
                    Point pos = TimelineHelpers.GetDialogLocation(textObj.Shape, textForm);

                    // The dialog is placed 3 px below the location computed from the text shape.
                    PowerPointHelpers.GlueFormToPosition(textForm, new Point(pos.X, pos.Y + 3));
                    if (textForm.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
                    {
                        TextUpdate(textObj);
                        Timeline.Save();
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    HookKeyboard();

                    if (textForm != null)
                    {
                        textForm.Dispose();
                        textForm = null;
                    }
                }
            }
            // True whenever a text lay under the cursor, including when the dialog was skipped or
            // cancelled.
            return textObj != null;
        }

        /// <summary>
        /// Reads TextRes and LineCountChanged from the live textForm, so it must run while SetText
        /// still holds the form. It compares the widest minimum width of the column (heading
        /// included) before and after the text change.
        /// </summary>
        public void TextUpdate(TimelineText textObj)
        {
            try
            {
                textObj.Text = textForm.TextRes;

                float headingMinWidth = Timeline.Columns[textObj.ColumnType].Heading.MinWidth;
                float max = Math.Max(Timeline.Rows.Max(row => row.Texts[textObj.ColumnType].MinWidth), headingMinWidth);

                Timeline.UpdateTimelineText(textObj);

                // A change above 0.1 in the widest width forces a full relayout. Example: 80
                // before and 95 after gives a full Update and resize.
                if (Math.Abs(Math.Max(Timeline.Rows.Max(row => row.Texts[textObj.ColumnType].MinWidth), headingMinWidth) - max) > 0.1)
                {
                    Timeline.Update();
                    UpdateSizeAndPosition();
                }
                else if (textForm.LineCountChanged)
                {
                    // Same width but a different line count only needs the rows laid out again.
                    UpdateRows(true);
                }
                else
                {
                    // Otherwise the text shape is only snapped back to its row and column bounds.
                    textObj.Shape.SetTop(textObj.Row.Top);
                    textObj.Shape.SetHeight(textObj.Row.Height);
                    textObj.Shape.SetLeft(textObj.Column.Left);
                    textObj.Shape.SetWidth(textObj.Column.Width);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Adds a <see cref="TimelineObject"/> object to the selected objects.
        /// </summary>
        /// <param name="currentObject">The <see cref="TimelineObject"/> to add.</param>
        private void AddToSelectededObjects(TimelineObject currentObject)
        {
            // Items, rows and shades can be multi-selected. With Shift or Ctrl, a selection of
            // another type is dropped first, and a selection holding repeating items is replaced
            // instead of extended. An object that is already selected stays selected.
            if (currentObject is TimelineItem || currentObject is TimelineRow || currentObject is TimelineShade)
            {
                if (selectedObjects.Count == 0)
                {
                    SelectedObjectsAdd(currentObject);
                }
                else
                {
                    if (IsShiftDown || IsCtrlDown)
                    {
                        if (!IsSelectedCurrentTypeObjects())
                        {
                            SelectedObjectsClear();
                        }
                        if (!selectedObjects.Contains(currentObject))
                        {
                            if (IsSelectedRepeatObjects())
                            {
                                SelectedObjectsClear();
                            }
                            SelectedObjectsAdd(currentObject);
                        }
                    }
                    else
                    {
                        // A plain click on an unselected object replaces the selection. A click on
                        // an object already selected keeps the whole group.
                        if (!selectedObjects.Contains(currentObject))
                        {
                            SelectedObjectsClear();
                            SelectedObjectsAdd(currentObject);
                        }
                    }
                }
            }
            else if (currentObject is TimelineLabel || currentObject is TimelineShadeLabel ||
                currentObject is TimelineCalendar || currentObject is TimelineColumn)
            {
                // Labels, calendars and columns are always selected alone. Any other object type
                // leaves the selection unchanged.
                SelectedObjectsClear();
                SelectedObjectsAdd(currentObject);
            }
        }

        /// <summary>
        /// Adds the current dynamic objects to the copyed dynamic objects
        /// </summary>
        private void AddToCopyedDynamicObjects()
        {
            if (IsSelectedDynamicObjects())
            {
                foreach (TimelineObject selectedObject in selectedObjects)
                {
                    // Shades pass the first test. Items are cloned only when they are not
                    // generated occurrences of a repeat series.
                    if ((!(selectedObject is TimelineItem item)) || (!item.Repeated))
                    {
                        TimelineDynamicObject objDyn = Timeline.CreateDynamicObjectFromSrc((TimelineDynamicObject)selectedObject);
                        copyedDynamicObjects.Add(objDyn);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the current row to the copyed rows
        /// </summary>
        private void AddToCopyedRowObjects()
        {
            // Rows are added by reference, not cloned, and the list is appended to rather than
            // replaced. Every selected object is cast to TimelineRow.
            if (IsSelectedRowObjects())
            {
                foreach (TimelineRow selectedRow in selectedObjects)
                {
                    copyedRows.Add(selectedRow);
                }
            }
        }

        /// <summary>
        /// Adds the buffered clones to the timeline. Their DragType is reset to None first, and
        /// items and shades go to their own lists. The buffer itself is not emptied here.
        /// </summary>
        private void CopyDynamicObjects()
        {
            foreach (TimelineDynamicObject objDyn in copyedDynamicObjects)
            {
                objDyn.DragType = DragType.None;
                if (objDyn is TimelineItem)
                {
                    Timeline.Items.Add((TimelineItem)objDyn);
                }
                else if (objDyn is TimelineShade)
                {
                    Timeline.Shades.Add((TimelineShade)objDyn);
                }
            }
        }

        /// <summary>
        /// Clones every item of the source row into the target row and sets both the Row reference
        /// and the RowId.
        /// </summary>
        private void CopyRowItems(TimelineRow rowSrc, TimelineRow row)
        {
            foreach (TimelineItem item in rowSrc.Items)
            {
                var newItem = (TimelineItem)Timeline.CreateDynamicObjectFromSrc(item);
                newItem.Row = row;
                newItem.RowId = row.Id;
                Timeline.Items.Add(newItem);
            }
        }

        private void SetEnterProperty()
        {
            if (IsSelectedDynamicObjects())
            {
                foreach (TimelineObject selectedObject in selectedObjects)
                {
                    ((TimelineDynamicObject)selectedObject).SetEnterProperty();
                }
            }
        }

        /// <summary>
        /// The series comes from currentObject, which must be a TimelineItem, while the geometry
        /// comes from selectedItem. Only hidden repeats get positions, offset from the selected
        /// shape by the day difference times DayWidth. Example: left 100, DayWidth 5 and a repeat 7
        /// days later give 135, or 65 when Rtl.
        /// </summary>
        private void SetEnterPropertyRepeated(TimelineItem selectedItem)
        {
            List<TimelineItem> repeats = GetRepeatItems((TimelineItem)currentObject);

            if (selectedItem.Shape != null)
            {
                float left = selectedItem.Shape.Left;
                float top = selectedItem.Shape.Top;
                float width = selectedItem.Shape.Width;
                // The height is the item's Height, not its shape's height.
                float height = selectedItem.Height;

                foreach (TimelineItem rep in repeats)
                {
                    if (!rep.Visible)
                    {
                        int days = TimelineHelpers.GetDays(selectedItem.Start, rep.Start, Timeline.Settings);
                        if (Timeline.Settings.Rtl)
                        {
                            days = -days;
                        }
                        rep.StartPosition = new PointF(left + days * Timeline.DayWidth, top);

                        rep.EndPosition = new PointF(rep.StartPosition.X + width, top + height);
                    }
                }

            }

            // The indicator is a vertical line, so its end keeps the start X and only drops by the
            // indicator height.
            if (selectedItem.Indicator != null)
            {
                float left = selectedItem.Indicator.Left;
                float top = selectedItem.Indicator.Top;
                float height = selectedItem.Indicator.Height;

                foreach (TimelineItem rep in repeats)
                {
                    if (!rep.Visible)
                    {
                        int days = TimelineHelpers.GetDays(selectedItem.Start, rep.Start, Timeline.Settings);
                        if (Timeline.Settings.Rtl)
                        {
                            days = -days;
                        }

                        if (selectedItem.Indicator != null)
                        {
                            rep.IndicatorStartPosition = new PointF(left + days * Timeline.DayWidth, top);

                            rep.IndicatorEndPosition = new PointF(rep.IndicatorStartPosition.X, top + height);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These predicates are true when any selected object matches, not all of them, and false
        /// for an empty selection.
        /// </summary>
        private bool IsSelectedRowObjects()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineRow);
        }

        private bool IsSelectedItemObjects()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineItem);
        }

        private bool IsSelectedMilestoneLineObjects()
        {
            // Counts only items whose MilestoneLine flag is set.
            return selectedObjects.Any(selectedObject => (selectedObject is TimelineItem) && ((TimelineItem)selectedObject).MilestoneLine);
        }

        private bool IsSelectedBraceObjects()
        {
            return selectedObjects.Any(selectedObject => (selectedObject is TimelineItem) && ((TimelineItem)selectedObject).ShapeType == ShapeType.Brace);
        }

        private bool IsSelectedLineGlobalObjects()
        {
            return selectedObjects.Any(selectedObject => (selectedObject is TimelineItem) && ((TimelineItem)selectedObject).ShapeType == ShapeType.LineGlobal);
        }

        private bool IsSelectedRepeatObjects()
        {
            // Tests Repeat above zero, so generated occurrences qualify only if their own Repeat
            // is set.
            return selectedObjects.Any(selectedObject => (selectedObject is TimelineItem) && ((TimelineItem)selectedObject).Repeat > 0);
        }

        private bool IsSelectedLabelObject()
        {
            // Item labels and shade labels both count here; IsSelectedItemLabelObject below
            // accepts only item labels.
            return selectedObjects.Any(selectedObject => (selectedObject is TimelineLabel) || (selectedObject is TimelineShadeLabel));
        }

        private bool IsSelectedItemLabelObject()
        {
            return selectedObjects.Any(selectedObject => (selectedObject is TimelineLabel));
        }

        private bool IsSelectedShadeObjects()
        {
            return selectedObjects.Any(selectedObject => (selectedObject is TimelineShade));
        }
    }
}
