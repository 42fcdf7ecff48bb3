/*
 * Handles mouse press and release on the timeline editing form that sits over a PowerPoint slide.
 * On press it resets the per-gesture state, hit-tests the object under the cursor and then does
 * one of several things: it may hand the click to a slide shape lying above the timeline, open the
 * settings dialog, start moving or resizing the whole timeline when empty space is pressed with a
 * drag type set, or select columns, items, labels, shades or rows and build the right-click
 * context menu. The press also records starting state that the release reads back: the start
 * position, the drag box, the deselection candidate, and each row's layer count and height. On
 * release it finishes whatever the press began, such as moving or resizing the timeline, dropping
 * or copying rows, committing moved items and milestone positions, or toggling selection with
 * Shift or Ctrl. It then clears the drag state, refreshes the overlay and saves the timeline.
 */
namespace telteZo.Modules.TimelineWizard
{
    using telteZo.Helpers;
    using telteZo.Resources;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Drawing;
    using Point = System.Drawing.Point;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class TimelineForm
    {
        /// <summary>
        /// Mouse down click event.
        /// </summary>
        /// <param name="sender">Form sender.</param>
        /// <param name="e">Mouse Events args.</param>
        private void TimelineForm_MouseDown(object sender, MouseEventArgs e)
        {
            // A press on a hidden form is ignored before any selection or drag state is touched.
            if (!Visible)
            {
                return;
            }

            // Calls UnlockShape on the timeline's shape before any of the code below reads or
            // changes that shape.
            UnlockShapeHelpers.UnlockShape(this.Timeline.Shape);

            // The three context menus are rebuilt whenever the cached culture no longer matches
            // the current UI culture, so their texts follow a language change.
            if (currentCulture != UiHelpers.CurrentCulture)
            {
                CreateContextMenu();
                CreateSettingsContextMenu();
                CreateNoObjectSelectedContextMenu();
            }

            // The overlay may have been hidden by an earlier press that passed the click on to a
            // slide shape, so it is shown again here.
            if (!overlay.Visible)
            {
                overlay.Visible = true;
            }

            // Every selection and drag flag is reset so nothing carries over from the previous
            // gesture; MouseUp later reads deselectedObject and dragForm to decide what to finish.
            selectedTimelineColumn = null;
            selectedTimelineCalendar = null;
            selectedTimelineRow = null;
            selectedTimelineItem = null;
            selectedTimelineShade = null;
            labelSelected = false;
            deselectedObject = null;
            dragForm = false;
            dragFormSelected = false;

            // Hit-tests the form at the event position; null means empty space, which is handled
            // further down.
            currentObject = GetCurrentObject(e);

            if (currentObject != null && e.Button == MouseButtons.Left)
            {
                // Applies to a left press on an item or label that is not being moved. If the
                // event itself reports two clicks, the handler returns inside the loop and selects
                // nothing. Otherwise the loop keeps the UI thread busy until the computed tick
                // deadline passes, and only then does selection continue.
                if ((currentObject is TimelineItem && !((TimelineItem)currentObject).IsMove) ||
                    (currentObject is TimelineLabel && !((TimelineLabel)currentObject).IsMove))
                {
                    long time = DateTime.Now.Ticks + (2 * SystemInformation.DoubleClickTime);
                    long doubleClick = DateTime.Now.Ticks;
                    while (doubleClick < time)
                    {
                        if (e.Clicks == 2)
                        {
                            return;
                        }

                        doubleClick = DateTime.Now.Ticks;
                    }
                }
            }

            DocumentWindow activeWindow = null;
            Shape s = null;
            Shape shape = null;

            // Asks PowerPoint which slide shape lies under the cursor. If that shape is not part
            // of the timeline and sits above the timeline in z-order, the overlay is hidden and
            // that shape is selected, so the click reaches the shape instead of the timeline.
            try // Peek
            {
                activeWindow = PowerPointHelpers.PptApp.ActiveWindow;

                s = activeWindow.RangeFromPoint(Cursor.Position.X, Cursor.Position.Y);
                if (s != null)
                {
                    shape = this.Timeline.FindShape(s.Name);
                    if (shape == null && s.ZOrderPosition > this.Timeline.Shape.ZOrderPosition)
                    {
                        overlay.Visible = false;
                        s.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
                        return;
                    }
                }
            }
            catch { }
            finally
            {
                // Releases each COM reference obtained above on every exit path, including the
                // early return inside the try block, so PowerPoint objects are not held by this
                // handler.
                if (shape != null) { Marshal.ReleaseComObject(shape); }
                if (s != null) { Marshal.ReleaseComObject(s); }
                if (activeWindow != null) { Marshal.ReleaseComObject(activeWindow); }
            }

            // A press on the settings button only opens the settings dialog. settingsButtonIsOver
            // is true just while the dialog is open, and the return stops any selection or drag
            // from starting.
            if (MouseIsOverSettingsButton())
            {
                settingsButtonIsOver = true;

                OpenSettingsDialog("Base");

                settingsButtonIsOver = false;

                return;
            }

            // The drag box is centred on the press point and sized by the system drag size. For
            // example, with a 4x4 drag size and a press at (100, 50), the box starts at (98, 48)
            // and is 4x4. MouseUp resets it to Rectangle.Empty.
            Size dragSize = SystemInformation.DragSize;

            // mouseDown is true only for the left button; MouseUp returns early without finishing
            // a gesture when it is false.
            mouseDown = e.Button == MouseButtons.Left;

            if (mouseDown)
            {
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
            }

            // The start position is kept in screen coordinates, the same space Cursor.Position
            // uses throughout this file.
            startPosition = Cursor.Position;

            // The copy buffers start empty for each gesture. The row branch below fills
            // copyedRows, and MouseUp clears both buffers again.
            copyedDynamicObjects.Clear();
            copyedRows.Clear();

            // A calendar column is selected. A left press enters calendar handling, and a right
            // press opens the column menu with DeleteColumn disabled, so the calendar column
            // cannot be deleted from that menu.
            if (currentObject is TimelineCalendar)
            {
                AddToSelectededObjects(currentObject);
                selectedTimelineCalendar = (TimelineCalendar)currentObject;

                if (e.Button == MouseButtons.Left)
                {
                    TimelineCalendarEnter();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    contextMenuColumns.Items["DeleteColumn"].Enabled = false;
                    contextMenuColumns.Show(Cursor.Position.X, Cursor.Position.Y);
                }
            }
            else if (currentObject is TimelineColumn && ((TimelineColumn)currentObject).Type != ColumnType.Calendar)
            {
                // Any other column is selected, and a right press opens the same column menu with
                // DeleteColumn enabled.
                AddToSelectededObjects(currentObject);
                selectedTimelineColumn = (TimelineColumn)currentObject;

                if (e.Button == MouseButtons.Right)
                {
                    contextMenuColumns.Items["DeleteColumn"].Enabled = true;
                    contextMenuColumns.Show(Cursor.Position.X, Cursor.Position.Y);
                }
            }
            else if (currentObject is TimelineShadeLabel && e.Button == MouseButtons.Left)
            {
                // Pressing a shade's label selects the shade itself. labelSelected is set only
                // when the shade ends up as the sole selected object.
                currentObject = ((TimelineShadeLabel)currentObject).TimelineShade;
                AddToSelectededObjects(currentObject);
                selectedTimelineShade = (TimelineShade)currentObject;
                TimelineDynamicObjectEnter();
                if (selectedObjects.Count == 1)
                {
                    labelSelected = true;
                }
            }
            else if (currentObject is TimelineLabel && ((TimelineLabel)currentObject).TimelineItem.MilestoneGlobal && e.Button == MouseButtons.Left)
            {
                // Pressing the label of a global milestone redirects to the milestone item. A
                // non-repeating item replaces the whole selection. labelSelected is set when there
                // is a single selection or when the item repeats.
                currentObject = ((TimelineLabel)currentObject).TimelineItem;
                SelectRepeatedItems((TimelineItem)currentObject);
                if (((TimelineItem)currentObject).Repeat == 0)
                {
                    SelectedObjectsClear();
                    SelectedObjectsAdd((TimelineItem)currentObject);
                }

                selectedTimelineItem = (TimelineItem)currentObject;
                TimelineDynamicObjectEnter();
                if (selectedObjects.Count == 1 || ((TimelineItem)currentObject).Repeat > 0)
                {
                    labelSelected = true;
                }
            }
            else if (currentObject == null)
            {
                // A press on empty space with a drag type set starts moving or resizing the whole
                // timeline. It computes the pixel limits and scroll margins that later drag
                // handling uses, then returns without changing the selection.
                if (dragType != DragType.None)
                {
                    try
                    {
                        // The minimum timeline width is the sum of all column MinWidth values, but
                        // never less than 400 points. For example, three columns of MinWidth 100
                        // add up to 300, which is raised to 400.
                        float minTimelineWidth = Math.Max(Timeline.Columns.Sum(kvp => kvp.Value.MinWidth), 400);

                        activeWindow = PowerPointHelpers.PptApp.ActiveWindow;

                        dragFormSelected = true;

                        SetCursor(dragType == DragType.Move ? Cursors.SizeAll : Cursors.Cross);

                        startPositionShape = new PointF(this.Timeline.Shape.Left, this.Timeline.Shape.Top);

                        // Converts the shape's edges from slide points to screen pixels, so they
                        // can be compared with the form's Left, Top, Width and Height.
                        int shapeLeft = activeWindow.PointsToScreenPixelsX(this.Timeline.Shape.Left);
                        int shapeRight = activeWindow.PointsToScreenPixelsX(this.Timeline.Shape.Left + this.Timeline.Width);
                        int shapeTop = activeWindow.PointsToScreenPixelsY(this.Timeline.Shape.Top);
                        int shapeBottom = activeWindow.PointsToScreenPixelsY(this.Timeline.Shape.Top + this.Timeline.Shape.Height);

                        int minFormLeft = activeWindow.PointsToScreenPixelsX(this.Timeline.Shape.Left + minTimelineWidth);
                        int minFormTop = activeWindow.PointsToScreenPixelsY(this.Timeline.Shape.Top + 150);

                        // d is a margin of 20 that UiHelpers.Zoom scales for the active window; it
                        // is added to each of the four scroll distances.
                        int d = UiHelpers.Zoom(20, activeWindow.HWND);

                        // minWidth and minHeight are the pixel sizes of the minimum width and of a
                        // 150-point height. The scroll values are the distances between each form
                        // edge and the matching shape edge plus d. For example, form Left 110,
                        // shapeLeft 100 and d 20 give scrollH 30.
                        minWidth = minFormLeft - shapeLeft;
                        minHeight = minFormTop - shapeTop;
                        scrollH = Left - shapeLeft + d;
                        scrollV = Top - shapeTop + d;
                        scrollHR = shapeRight - (Left + Width) + d;
                        scrollVB = shapeBottom - (Top + Height) + d;
                    }
                    catch { }
                    finally
                    {
                        if (activeWindow != null) { Marshal.ReleaseComObject(activeWindow); }
                    }

                    // Returns whether or not the limits could be computed, so a timeline drag
                    // press never falls through to selection.
                    return;
                }

                // A press on empty space with no drag type clears the selection. A right press
                // also opens the menu for when no object is selected.
                SelectedObjectsClear();

                if (e.Button == MouseButtons.Right)
                {
                    contextMenuNoObjectSelected.Show(Cursor.Position.X, Cursor.Position.Y);
                }
            }
            else if (currentObject != null)
            {
                // Looks up the row under the cursor in screen coordinates. The object is handled
                // only if a row was found or it is a global milestone, a label or a shade label;
                // otherwise the selection is cleared in the else branch at the end.
                TimelineRow row = GetRowForPos(Cursor.Position);
                if (currentObject != null)
                {
                    if (row != null || (currentObject is TimelineItem && ((TimelineItem)currentObject).MilestoneGlobal) ||
                        currentObject is TimelineLabel || currentObject is TimelineShadeLabel)
                    {
                        if (currentObject is TimelineItem)
                        {
                            // A Shift or Ctrl press on an already selected item marks it as the
                            // deselection candidate. MouseUp removes it only if the gesture ends
                            // without any move.
                            if (selectedObjects.Contains(currentObject))
                            {
                                if (IsShiftDown || IsCtrlDown)
                                {
                                    deselectedObject = currentObject;
                                }
                            }

                            TimelineItem item = (TimelineItem)currentObject;

                            // For a repeating item, the selection is replaced by all of its repeat
                            // instances, and global milestones refresh each instance's label. A
                            // non-repeating item is added to the existing selection.
                            if (item.Repeat > 0)
                            {
                                List<TimelineItem> repeatItems = GetRepeatItems(item);
                                SelectedObjectsClear();
                                foreach (TimelineItem rItem in repeatItems)
                                {
                                    SelectedObjectsAdd(rItem);

                                    if (item.MilestoneGlobal)
                                    {
                                        rItem.UpdateLabel();
                                    }
                                }
                            }
                            else
                            {
                                AddToSelectededObjects(item);

                                if (item.MilestoneGlobal)
                                {
                                    item.UpdateLabel();
                                }
                            }

                            selectedTimelineItem = (TimelineItem)currentObject;
                            TimelineDynamicObjectEnter();
                        }
                        else if (currentObject is TimelineLabel)
                        {
                            // Selecting a label makes its item the selected item, but clears the
                            // item's own IsSelected flag so that only the label shows as selected.
                            AddToSelectededObjects(currentObject);
                            selectedTimelineItem = ((TimelineLabel)currentObject).TimelineItem;
                            ((TimelineLabel)currentObject).TimelineItem.IsSelected = false;
                        }
                        else if (currentObject is TimelineShade)
                        {
                            // Shades follow the same deselection-candidate rule as items. After
                            // the shade is entered, its label is refreshed.
                            if (selectedObjects.Contains(currentObject))
                            {
                                if (IsShiftDown || IsCtrlDown)
                                {
                                    deselectedObject = currentObject;
                                }
                            }

                            AddToSelectededObjects(currentObject);
                            selectedTimelineShade = (TimelineShade)currentObject;
                            TimelineDynamicObjectEnter();
                            selectedTimelineShade.UpdateLabel();
                        }
                        else if (currentObject is TimelineShadeLabel)
                        {
                            // Selecting a shade label records its shade as the selected shade
                            // without entering the shade.
                            AddToSelectededObjects(currentObject);
                            selectedTimelineShade = ((TimelineShadeLabel)currentObject).TimelineShade;
                        }
                        else
                        {
                            // This branch covers row-level objects such as rows and text. SetText
                            // is tried only for a left press; when it returns true, the row is not
                            // selected.
                            overlay.Refresh();

                            if (!(mouseDown && SetText()))
                            {
                                if (selectedObjects.Contains(currentObject))
                                {
                                    if (IsShiftDown || IsCtrlDown)
                                    {
                                        // The candidate stored here is the row under the cursor,
                                        // not the object that was pressed.
                                        deselectedObject = row;
                                    }
                                }

                                AddToSelectededObjects(row);
                                AddToCopyedRowObjects();
                                selectedTimelineRow = row;
                            }
                        }

                        // Snapshots every row's layer count and height, keyed by row Id, before
                        // any move. MouseUp compares these values to pick between a full row
                        // update and an item update. Duplicate Ids would make Dictionary.Add
                        // throw.
                        rowLayersStart = new Dictionary<string, int>();
                        rowHeightsStart = new Dictionary<string, float>();
                        foreach (TimelineRow r in this.Timeline.Rows)
                        {
                            rowLayersStart.Add(r.Id, r.LayerCount);
                            rowHeightsStart.Add(r.Id, r.Height);
                        }

                        if (e.Button == MouseButtons.Right && currentObject != null)
                        {
                            // Right-click menu: each entry's visibility, text and check state is
                            // derived from the kind of object pressed and from how many objects
                            // are selected.
                            bool isTimelineItem = currentObject is TimelineItem;
                            bool isTimelineLabel = currentObject is TimelineLabel;
                            bool isTimelineShade = currentObject is TimelineShade;
                            bool isTimelineShadeLabel = currentObject is TimelineShadeLabel;

                            // A row selection means a row or text object over an actual row. The
                            // insert commands appear only when the cursor is over the calendar
                            // column.
                            bool isSelectedRow = (currentObject is TimelineRow || currentObject is TimelineText) && row != null;
                            bool isPosInCalendar = IsPosInCalendarColumn(Cursor.Position.X, true);

                            // The three selection flags are true only when more than one object is
                            // selected; they switch the delete entries to their plural resource
                            // texts.
                            bool itemSelection = isTimelineItem && selectedObjects.Count > 1;
                            bool rowSelection = isSelectedRow && selectedObjects.Count > 1;
                            bool shadeSelection = isTimelineShade && selectedObjects.Count > 1;

                            // The first menu entry is addressed by index rather than by key and is
                            // shown only for rows.
                            contextMenu.Items[0].Visible = isSelectedRow;

                            contextMenu.Items["InsertItem"].Visible = (isSelectedRow || isTimelineShade) && isPosInCalendar;
                            contextMenu.Items["InsertIntervalShades"].Visible = (isSelectedRow || isTimelineShade) && isPosInCalendar;

                            contextMenu.Items["RowShades"].Visible = isSelectedRow;
                            contextMenu.Items["LineAbove"].Visible = isSelectedRow;
                            contextMenu.Items["LineBelow"].Visible = isSelectedRow;

                            // RowColor is offered only when shading is switched on for that row.
                            contextMenu.Items["RowColor"].Visible = isSelectedRow && row.RowShade;
                            contextMenu.Items["AddRow"].Visible = isSelectedRow || isTimelineShade;
                            contextMenu.Items["InsertRow"].Visible = isSelectedRow || isTimelineShade;
                            contextMenu.Items["DeleteRow"].Visible = isSelectedRow || isTimelineShade;
                            contextMenu.Items["DeleteRow"].Text = rowSelection ? resourcesCM.GetString("DeleteRows") : resourcesCM.GetString("DeleteRow");

                            contextMenu.Items["Cut"].Visible = isSelectedRow;
                            contextMenu.Items["Copy"].Visible = isSelectedRow;
                            contextMenu.Items["Export"].Visible = isSelectedRow;
                            contextMenu.Items["Import"].Visible = isSelectedRow;
                            contextMenu.Items["ExportToExcel"].Visible = isSelectedRow;
                            contextMenu.Items["ImportFromExcel"].Visible = isSelectedRow;

                            // Item
                            contextMenu.Items["Color"].Visible = isTimelineItem && ((TimelineItem)currentObject).ShapeType != ShapeType.Brace;
                            contextMenu.Items["Shape"].Visible = isTimelineItem;
                            contextMenu.Items["Property"].Visible = isTimelineItem || isTimelineLabel;
                            contextMenu.Items["DeleteItem"].Visible = isTimelineItem;
                            contextMenu.Items["DeleteItem"].Text = itemSelection ? resourcesCM.GetString("DeleteItems") : resourcesCM.GetString("DeleteItem");
                            contextMenu.Items["DatePos"].Visible = (isTimelineItem && ((TimelineItem)currentObject).ShapeType != ShapeType.LineGlobal) || isTimelineLabel;
                            // DateFormat appears if any selected item, or the item behind any
                            // selected label, uses a date label and is a timespan.
                            contextMenu.Items["DateFormat"].Visible = selectedObjects.OfType<TimelineItem>().Any(i => i.LabelUseDate > 0 && i.Timespan) ||
                                selectedObjects.OfType<TimelineLabel>().Any(i => i.TimelineItem.LabelUseDate > 0 && i.TimelineItem.Timespan);
                            // Shade
                            contextMenu.Items["IntervalColor"].Visible = isTimelineShade;
                            contextMenu.Items["IntervalProperties"].Visible = isTimelineShade || isTimelineShadeLabel;
                            contextMenu.Items["DeleteShades"].Visible = isTimelineShade;
                            contextMenu.Items["DeleteShades"].Text = shadeSelection ? resourcesCM.GetString("DeleteShades") : resourcesCM.GetString("DeleteShade");
                            contextMenu.Items["DateShadePos"].Visible = isTimelineShade || isTimelineShadeLabel;
                            contextMenu.Items["DateShadeFormat"].Visible = selectedObjects.OfType<TimelineShade>().Any(i => i.LabelUseDate > 0) ||
                                selectedObjects.OfType<TimelineShadeLabel>().Any(i => i.TimelineShade.LabelUseDate > 0);

                            // The menu's screen position is stored so that later menu commands can
                            // work at the point where the menu was opened.
                            contextMenuPos = new Point(Cursor.Position.X, Cursor.Position.Y);

                            // Row insertion is enabled only when exactly one row-type object is
                            // selected, or when a shade was pressed.
                            insertRowMenu.Enabled = (IsSelectedRowObjects() && selectedObjects.Count == 1) || isTimelineShade;

                            // Label
                            contextMenu.Items["DeleteLabel"].Visible = (selectedTimelineItem != null && IsLabelInSelectedItems()) || isTimelineLabel;
                            contextMenu.Items["DeleteLabel"].Text = itemSelection ? resourcesCM.GetString("DeleteLabels") : resourcesCM.GetString("DeleteLabel");

                            // The Delete shortcut text is shown on only one of each pair of
                            // entries: on the label entry when a label was pressed, and on the
                            // item or shade entry otherwise.
                            var deleteKey = resourcesCM.GetString("Delete");
                            deleteLabel.ShortcutKeyDisplayString = isTimelineLabel ? deleteKey : "";
                            deleteItem.ShortcutKeyDisplayString = isTimelineLabel ? "" : deleteKey;

                            // Shade Label
                            contextMenu.Items["DeleteShadeLabel"].Visible = (selectedTimelineShade != null && IsLabelInSelectedShades()) || isTimelineShadeLabel;
                            contextMenu.Items["DeleteShadeLabel"].Text = shadeSelection ? resourcesCM.GetString("DeleteLabels") : resourcesCM.GetString("DeleteLabel");

                            deleteShadeLabel.ShortcutKeyDisplayString = isTimelineShadeLabel ? deleteKey : "";
                            deleteShade.ShortcutKeyDisplayString = isTimelineShadeLabel ? "" : deleteKey;

                            if (isTimelineItem || isTimelineLabel || isTimelineShade || isTimelineShadeLabel)
                            {
                                // Picks the object whose date settings drive the check marks: a
                                // label maps to its item, a shade label maps to its shade, and any
                                // other object is used as it is.
                                TimelineDynamicObject timelineDynamicObject = !isTimelineLabel
                                    ? isTimelineShadeLabel ? ((TimelineShadeLabel)currentObject).TimelineShade : (TimelineDynamicObject)currentObject
                                    : ((TimelineLabel)currentObject).TimelineItem;

                                int i = timelineDynamicObject.LabelUseDate;
                                int form = timelineDynamicObject.DateFormat;

                                ToolStripItemCollection collectionPos = timelineDynamicObject is TimelineShade
                                                                    ? ((ToolStripMenuItem)contextMenu.Items["DateShadePos"]).DropDownItems
                                                                    : ((ToolStripMenuItem)contextMenu.Items["DatePos"]).DropDownItems;

                                // The entry whose index equals LabelUseDate gets the check mark;
                                // for example, LabelUseDate 2 checks the third entry. The foreach
                                // cast requires every drop-down entry to be a ToolStripMenuItem,
                                // or it throws InvalidCastException.
                                int cx = 0;
                                foreach (ToolStripMenuItem item in collectionPos)
                                {
                                    item.CheckState = cx == i ? CheckState.Checked : CheckState.Unchecked;
                                    cx++;
                                }

                                ToolStripItemCollection collectionFormat = timelineDynamicObject is TimelineShade
                                                                    ? ((ToolStripMenuItem)contextMenu.Items["DateShadeFormat"]).DropDownItems
                                                                    : ((ToolStripMenuItem)contextMenu.Items["DateFormat"]).DropDownItems;

                                // The date format entries are checked the same way, with
                                // DateFormat as the index.
                                cx = 0;
                                foreach (ToolStripMenuItem item in collectionFormat)
                                {
                                    item.CheckState = cx == form ? CheckState.Checked : CheckState.Unchecked;
                                    cx++;
                                }
                            }

                            if (isTimelineItem)
                            {
                                SetShapesMenu();
                            }

                            // Each separator group is shown only for the object kind its entries
                            // belong to.
                            foreach (ToolStripSeparator separator in separators)
                            {
                                separator.Visible = isSelectedRow;
                            }

                            foreach (ToolStripSeparator separator in separatorsItem)
                            {
                                separator.Visible = isTimelineItem;
                            }

                            foreach (ToolStripSeparator separator in separatorsShade)
                            {
                                separator.Visible = isTimelineShade;
                            }

                            separatorInsertItemShade.Visible = (isSelectedRow || isTimelineShade) && isPosInCalendar;

                            // The three row toggles mirror the row's current RowShade, LineAbove
                            // and LineBelow flags.
                            if (isSelectedRow)
                            {
                                ((ToolStripMenuItem)contextMenu.Items["RowShades"]).CheckState = row.RowShade ? CheckState.Checked : CheckState.Unchecked;
                                ((ToolStripMenuItem)contextMenu.Items["LineAbove"]).CheckState = row.LineAbove ? CheckState.Checked : CheckState.Unchecked;
                                ((ToolStripMenuItem)contextMenu.Items["LineBelow"]).CheckState = row.LineBelow ? CheckState.Checked : CheckState.Unchecked;
                            }

                            SetCursor(Cursors.Default);
                            contextMenu.Show(Cursor.Position.X, Cursor.Position.Y);

                            // After the menu is shown, a separator that would appear as the first
                            // or last visible entry is hidden, so the menu never begins or ends
                            // with a divider.
                            ToolStripItem first = contextMenu.Items.OfType<ToolStripItem>().Where(i => i.Visible).FirstOrDefault();
                            if (first is ToolStripSeparator)
                            {
                                first.Visible = false;
                            }

                            ToolStripItem last = contextMenu.Items.OfType<ToolStripItem>().Where(i => i.Visible).LastOrDefault();
                            if (last is ToolStripSeparator)
                            {
                                last.Visible = false;
                            }
                        }
                    }
                    else
                    {
                        SelectedObjectsClear();
                    }
                }
            }
        }

        /// <summary>
        /// Mouse up event.
        /// </summary>
        /// <param name="sender">Form sender.</param>
        /// <param name="e">Mouse Events args.</param>
        private void TimelineForm_MouseUp(object sender, MouseEventArgs e)
        {
            // A release without a matching left press only repaints the overlay.
            if (!mouseDown)
            {
                overlay.Refresh();
                return;
            }

            mouseDown = false;
            dragLimitDefine = false;

            // Selected dynamic objects hidden during a drag are shown again, and each one
            // recomputes its start and end from its new position.
            if (IsSelectedDynamicObjects() && !areDynamicObjectsVisible)
            {
                ChangeDynamicObjectsVisible();

                foreach (TimelineDynamicObject dynamicObject in selectedObjects)
                {
                    dynamicObject.SetStartEndPosition();
                }
            }

            // While the context menu is open, the handler returns before the drag state is cleared
            // and before anything is saved.
            if (contextMenu != null && contextMenu.Visible)
            {
                return;
            }

            dragBoxFromMouseDown = Rectangle.Empty;

            SetCursor(Cursors.Default);

            // Finishes a whole-timeline drag. A move recalculates the rows and refreshes the
            // labels of visible global milestones and shades. A resize applies the tracked
            // rectangle to the shape, updates the timeline and reselects repeated items. Both
            // paths then update the form's size and position.
            if (dragForm)
            {
                dragForm = false;
                dragFormSelected = false;

                if (dragType == DragType.Move)
                {
                    this.Timeline.CalculateTimelineRows(false);

                    // ToList takes a snapshot of the visible items so that the label updates do
                    // not run against the live query.
                    foreach (TimelineItem item in this.Timeline.Items.Where(i => i.Visible).ToList())
                    {
                        if (item.MilestoneGlobal)
                        {
                            item.UpdateLabel();
                        }
                    }

                    foreach (TimelineShade shade in this.Timeline.Shades.Where(i => i.Visible).ToList())
                    {
                        shade.UpdateLabel();
                    }
                }
                else
                {
                    this.Timeline.Shape.SetLeft(timelineShapeRect.X);
                    this.Timeline.Shape.SetTop(timelineShapeRect.Y);
                    this.Timeline.Shape.SetWidth(timelineShapeRect.Width);
                    this.Timeline.Shape.SetHeight(timelineShapeRect.Height);
                    this.Timeline.Update();

                    SelectRepeatedItems();
                }

                UpdateSizeAndPosition();
            }

            offset = Point.Empty;

            // Finishes a row drag. Dropping on a row builds a divider from that row and the row
            // near above it. Ctrl copies the dragged rows there; otherwise they are moved, unless
            // the target row is itself part of the selection. Every row's move and source flags
            // are then cleared.
            if (IsMoveRow())
            {
                if (currentObject != null && currentObject is TimelineRow)
                {
                    TimelineRow row = (TimelineRow)currentObject;
                    TimelineRowDivider rowDivider = new TimelineRowDivider(row, row.NearAbove);

                    if (IsCtrlDown)
                    {
                        CopyRows(rowDivider);
                    }
                    else if (!selectedObjects.Contains(row))
                    {
                        DragRows(rowDivider);
                    }
                }

                foreach (TimelineRow rowM in this.Timeline.Rows)
                {
                    TimelineRow row = (TimelineRow)rowM;
                    row.IsMove = false;
                    row.IsSrc = false;
                }
            }
            else if (IsMoveDynamicObject())
            {
                // Ctrl copies the dragged objects first; the code that follows then runs on the
                // current selection.
                if (IsCtrlDown)
                {
                    CopyDynamicObjects();
                }

                if (IsSelectedItemObjects())
                {
                    ItemsToRow();

                    // For a milestone, the drop position is read from the cursor X coordinate. A
                    // repeated instance writes its changes to its source item, found by RepeatId.
                    if (selectedTimelineItem != null && selectedTimelineItem.Milestone)
                    {
                        DateTime oldStart = selectedTimelineItem.Start;
                        MilestonePosition oldPos = TimelineHelpers.GetMilestonePosition(Timeline, Cursor.Position.X, selectedTimelineItem);

                        TimelineItem item = !selectedTimelineItem.Repeated ? selectedTimelineItem : this.Timeline.Items.Find(i => i.Id == selectedTimelineItem.RepeatId);

                        if (selectedTimelineItem.Repeated)
                        {
                            int diff = (selectedTimelineItem.Start - oldStart).Days;
                            item.Start = item.Start.AddDays(diff);
                        }

                        // A Right position is stored as Left on the following day. For example,
                        // Right on day N becomes Left on day N+1.
                        if (oldPos == MilestonePosition.Right)
                        {
                            item.MilestonePosition = MilestonePosition.Left;
                            item.Start = item.Start.AddDays(1);
                        }
                        else
                        {
                            item.MilestonePosition = oldPos;
                        }
                    }
                }

                // For a repeating single-day item, the source item's repeat anchor moves to the
                // dragged instance's start.
                if (selectedTimelineItem != null && selectedTimelineItem.Repeat > 0 && !selectedTimelineItem.MultiDays)
                {
                    TimelineItem item = !selectedTimelineItem.Repeated ? selectedTimelineItem : this.Timeline.Items.Find(i => i.Id == selectedTimelineItem.RepeatId);
                    item.RepeatAnchor = selectedTimelineItem.Start;
                }

                // Updates Row and Order
                if (IsSelectedMilestoneLineObjects() || IsSelectedShadeObjects() || IsSelectedRepeatObjects())
                {
                    UpdateRows(true, false);
                }
                else
                {
                    foreach (TimelineItem item in this.Timeline.Items.Where(i => i.Visible).ToList())
                    {
                        item.UpdateLabel();
                    }

                    this.Timeline.CalculateTimelineRows(true);

                    bool rowLayerChanged = false;
                    bool rowHeightChanged = false;

                    foreach (TimelineRow row in this.Timeline.Rows)
                    {
                        if (row.LayerCount != rowLayersStart[row.Id])
                        {
                            rowLayerChanged = true;
                        }

                        // A height counts as changed only beyond 0.1. For example, 20.0 becoming
                        // 20.05 is ignored, while 20.0 becoming 20.2 triggers UpdateRows.
                        if (Math.Abs(row.Height - rowHeightsStart[row.Id]) > 0.1F)
                        {
                            rowHeightChanged = true;
                        }
                    }

                    if (rowLayerChanged || rowHeightChanged)
                    {
                        UpdateRows(false, false);
                    }
                    else
                    {
                        UpdateItems();
                    }
                }

                // Clears the move state on every selected object. The foreach cast requires every
                // selected object to be a TimelineDynamicObject.
                foreach (TimelineDynamicObject dynamicObject in selectedObjects)
                {
                    dynamicObject.IsMove = false;
                    dynamicObject.DragType = DragType.None;
                }
            }
            else if (IsMoveLabel())
            {
                // Finishes a label drag on the first selected object. DragLabel reports whether
                // the items need a row update. For milestones, the label's text position is copied
                // to every repeat instance, and each instance's label is then refreshed.
                TimelineLabel label = (TimelineLabel)selectedObjects[0];
                label.IsMove = false;
                dragType = DragType.None;
                bool updateItems = DragLabel(label);
                TimelineItem item = label.TimelineItem;
                if (item.Milestone)
                {
                    foreach (TimelineItem rItem in GetRepeatItems(item))
                    {
                        rItem.TimelineDynObjLabel.TextPosition = label.TextPosition;
                        rItem.UpdateLabel();
                    }
                }

                if (item.Milestone)
                {
                    selectedTimelineItem = label.TimelineItem;
                }

                if (updateItems)
                {
                    UpdateRows(true, false);
                }
            }
            else if (IsMoveCalendar())
            {
                // Finishes a calendar drag on the first selected object and redraws the calendar.
                TimelineCalendar calendar = (TimelineCalendar)selectedObjects[0];
                calendar.IsMove = false;
                calendar.DragType = DragType.None;
                RedrawCalendar(calendar);
            }
            else if (deselectedObject == currentObject && selectedObjects.Contains(currentObject))
            {
                if (IsShiftDown || IsCtrlDown)
                {
                    if (currentObject is TimelineDynamicObject && ((TimelineDynamicObject)currentObject).Repeat > 0)
                    {
                        foreach (TimelineItem item in GetRepeatItems((TimelineItem)currentObject))
                        {
                            SelectedObjectsRemove(item);
                        }
                    }
                    else
                    {
                        SelectedObjectsRemove(currentObject);
                    }
                }
            }

            // Every release that gets this far clears the drag type and copy buffers, repaints the
            // overlay and saves the timeline.
            dragType = DragType.None;
            copyedDynamicObjects.Clear();
            copyedRows.Clear();
            overlay.Refresh();

            this.Timeline.Save(true);
        }
    }
}
