/*
 * Turns mouse-drag offsets into changes on a timeline: items move or resize by whole days, rows
 * are reordered or duplicated at a divider, labels snap to drop zones, the calendar range
 * stretches, and the form is resized or moved together with its slide shape. Pixel offsets from
 * the shared offset field are converted to points and divided by Timeline.DayWidth to get a day
 * count. TimelineHelpers.AddDays then applies that count to the Enter dates rather than to the
 * current dates, so each call recomputes from the same base instead of adding to the previous
 * step. In RTL layouts the day direction is flipped and the handles trade the date they edit. The
 * form also keeps dragType, selectedObjects, timelineFormStart, timelineShapeRect and
 * startPositionShape, and PowerPoint window objects fetched here are released in finally blocks.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Modules.TimelineWizard {
    public partial class TimelineForm : Form {

        #region Private Methods

        /// <summary>
        /// Sets new dates on a dragged item from a horizontal offset in points, according to which
        /// part was grabbed. It only assigns Start and End, and for repeating items also the series
        /// source. For an item that does not repeat, a result lying wholly outside the timeline's
        /// settings range is rolled back to the dates held on entry.
        /// </summary>
        private void UpdateDateTimeOfObject(TimelineDynamicObject draggedObject, DragType dragType, float offsetX) {
            var oldStart = draggedObject.Start;
            var oldEnd = draggedObject.End;
            var milestone = draggedObject.Milestone;
            // Math.Floor rounds toward negative infinity, so with DayWidth 10 an offset of 25
            // gives 2 days and an offset of -5 gives -1, which means any leftward movement of at
            // least a point counts as a day back.
            var days = (int)Math.Floor(offsetX / Timeline.DayWidth);

            // In RTL the axis runs the other way, so a rightward drag means earlier dates.
            if (Timeline.Settings.Rtl) {
                // rtl
                days = -days;
            }

            // Captured before the switch because the range check at the end applies only to items
            // that do not repeat.
            var isRepeating = draggedObject.Repeat > 0;
            switch (dragType) {
                case DragType.Left:
                    if (Timeline.Settings.Rtl == false) {
                        // In LTR the left handle moves Start. The day count is first offset by
                        // StartBreakDays, and the result is applied to StartEnter, not to the
                        // current Start.
                        days += draggedObject.StartBreakDays;
                        draggedObject.Start = TimelineHelpers.AddDays(draggedObject.StartEnter, days, Timeline.Settings);
                    }
                    else {
                        // rtl
                        days -= draggedObject.EndBreakDays;
                        // In RTL the left edge of the bar is its End, so End moves, with
                        // EndBreakDays taken off the count.
                        draggedObject.End = TimelineHelpers.AddDays(draggedObject.EndEnter, days, Timeline.Settings);
                    }
                    // The left handle may not pass the opposite date. It stops there, which leaves a
                    // zero-length object.
                    if (draggedObject.Start > draggedObject.End) {
                        // The clamp keeps the date this handle just set and pulls the same date
                        // onto the other, so in RTL End is set equal to Start.
                        if (Timeline.Settings.Rtl) {
                            draggedObject.End = draggedObject.Start;
                        }
                        else {
                            draggedObject.Start = draggedObject.End;
                        }
                    }
                    break;

                case DragType.Right:
                    if (Timeline.Settings.Rtl == false) {
                        // In LTR the right handle moves End, mirroring the left-handle case with
                        // EndBreakDays subtracted.
                        days -= draggedObject.EndBreakDays;
                        draggedObject.End = TimelineHelpers.AddDays(draggedObject.EndEnter, days, Timeline.Settings);
                    }
                    else {
                        // rtl
                        days += draggedObject.StartBreakDays;
                        draggedObject.Start = TimelineHelpers.AddDays(draggedObject.StartEnter, days, Timeline.Settings);
                    }
                    // The right handle may not pass the opposite date. It stops there, so the
                    // object can shrink to zero length but never invert.
                    if (draggedObject.Start > draggedObject.End) {
                        // Same clamp as the left handle, with the roles mirrored: in RTL the right
                        // handle set Start, so Start is pulled back to End.
                        if (Timeline.Settings.Rtl) {
                            draggedObject.Start = draggedObject.End;
                        }
                        else {
                            draggedObject.End = draggedObject.Start;
                        }
                    }
                    break;
                case DragType.Move:
                    if (isRepeating) {
                        // A repeated copy moves its series source, found by RepeatId. When draggedObject is
                        // the source itself, repeatObject is draggedObject, so Start is simply set twice
                        // from the same StartEnter.
                        var repeatObject = draggedObject.Repeated ? Timeline.Items.Find(i => i.Id == draggedObject.RepeatId) : draggedObject;
                        // Both objects shift by the same day count from their own StartEnter
                        // values.
                        draggedObject.Start = TimelineHelpers.AddDays(draggedObject.StartEnter, days, Timeline.Settings);
                        repeatObject.Start = TimelineHelpers.AddDays(repeatObject.StartEnter, days, Timeline.Settings);
                        // The source's End is not shifted by days but recomputed by CalculateUntil
                        // from the moved Start, so the series length follows that calculation.
                        repeatObject.End = repeatObject.CalculateUntil();
                    }
                    else {
                        draggedObject.Start = TimelineHelpers.AddDays(draggedObject.StartEnter, days, Timeline.Settings);
                        // A milestone moves only by its Start; its End is left as it was.
                        if (!milestone) {
                            draggedObject.End = TimelineHelpers.AddDays(draggedObject.EndEnter, days, Timeline.Settings);
                        }
                    }
                    break;
            }
            // Only items that do not repeat are range-checked. Such an item is rejected only when
            // it lies wholly outside the timeline: its End is before Settings.Start, or its Start
            // is after Settings.End. Partial overlap is accepted. On rejection both dates go back
            // to the values captured on entry, except End for a milestone.
            if (!isRepeating) {
                if (draggedObject.End < Timeline.Settings.Start || draggedObject.Start > Timeline.Settings.End) {
                    draggedObject.Start = oldStart;
                    if (!milestone) {
                        draggedObject.End = oldEnd;
                    }
                }
            }
        }
        /// <summary>
        /// Walks the selection and passes each TimelineItem to ItemToRow, skipping selected objects
        /// of other types. When a repeating item is met, ItemToRow is called once with
        /// selectedTimelineItem and the loop stops, so selected items after it are not processed.
        /// </summary>
        private void ItemsToRow() {
            foreach (var selectedObject in selectedObjects) {
                if (selectedObject is TimelineItem item) {
                    if (item.Repeat > 0) {
                        ItemToRow(selectedTimelineItem);
                        break;
                    }
                    else {
                        ItemToRow(item);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the row order for a row drag that ends at a divider. Rows that are not selected
        /// keep their relative order, and the selected rows are inserted as one block before or
        /// after the divider's row, depending on LineAbove. For example, with rows A B C D,
        /// selection B and D, and a divider above C, the result is A B D C. The block keeps the
        /// order of selectedObjects, not the original row order.
        /// </summary>
        private void DragRows(TimelineRowDivider rowDestDev) {
            var destRow = rowDestDev.Row;
            try {
                var list = new List<TimelineRow>();
                foreach (var row in Timeline.Rows) {
                    if (row.Id != destRow.Id) {
                        // Selected rows are left out here because they are added back in a block
                        // at the destination.
                        if (!selectedObjects.Contains(row)) {
                            list.Add(row);
                        }
                    }
                    else if (row.Id == destRow.Id) {
                        if (rowDestDev.LineAbove) {
                            foreach (var rowMove in selectedObjects) {
                                // The cast assumes selectedObjects holds only rows during a row
                                // drag. If it fails, the exception is caught before Timeline.Rows
                                // is replaced, so the row order stays as it was.
                                list.Add((TimelineRow)rowMove);
                            }
                            // When the destination row is itself selected, it is already placed
                            // inside the moved block and must not be added twice.
                            if (!selectedObjects.Contains(destRow)) {
                                list.Add(destRow);
                            }
                        }
                        else {
                            if (!selectedObjects.Contains(destRow)) {
                                list.Add(destRow);
                            }
                            foreach (var rowMove in selectedObjects) {
                                list.Add((TimelineRow)rowMove);
                            }
                        }
                    }
                }
                // The list is replaced only after the new order is fully built, so a failure while
                // building leaves the rows untouched.
                Timeline.Rows = new List<TimelineRow>();
                foreach (var row in list) {
                    Timeline.Rows.Add(row);
                }
                UpdateRows(true, false);
            }
            catch {
            }
        }
        /// <summary>
        /// Inserts clones of copyedRows at the destination divider, but only while Ctrl is held;
        /// otherwise it does nothing. Each clone is a fresh row from Timeline.CreateRow with the
        /// source's four column texts, line flags, shade and color copied, and its items copied by
        /// CopyRowItems. Afterwards the selection is replaced by the new rows.
        /// </summary>
        private void CopyRows(TimelineRowDivider rowDestDev) {
            var destRow = rowDestDev.Row;
            if (IsCtrlDown) {
                try {
                    var list = new List<TimelineRow>();
                    var newRows = new List<TimelineRow>();

                    foreach (var row in copyedRows) {
                        var newRow = Timeline.CreateRow();
                        newRow.IsMove = false;
                        // The text objects must exist before the column texts below are written
                        // into them.
                        newRow.CreateTimelineTexts(Timeline.MaxFontSize);
                        newRow.Texts[ColumnType.Activity].Text = row.Texts[ColumnType.Activity].Text;
                        newRow.Texts[ColumnType.Calendar].Text = row.Texts[ColumnType.Calendar].Text;
                        newRow.Texts[ColumnType.Comment].Text = row.Texts[ColumnType.Comment].Text;
                        newRow.Texts[ColumnType.Responsible].Text = row.Texts[ColumnType.Responsible].Text;
                        newRow.LineAbove = row.LineAbove;
                        newRow.LineBelow = row.LineBelow;
                        newRow.RowShade = row.RowShade;
                        newRow.Color = row.Color;
                        newRows.Add(newRow);
                        // Item copying runs per row, pairing each source row with its own clone.
                        CopyRowItems(row, newRow);
                    }
                    // Unlike a move, no existing row is skipped here, because the originals stay
                    // where they are and only the clones are added.
                    foreach (var row in Timeline.Rows) {
                        if (row.Id != destRow.Id) {
                            list.Add(row);
                        }
                        else if (row.Id == destRow.Id) {
                            // LineAbove puts the clones just before the destination row; otherwise
                            // they go just after it, in copyedRows order.
                            if (rowDestDev.LineAbove) {
                                foreach (var rowMove in newRows) {
                                    list.Add(rowMove);
                                }
                                list.Add(destRow);
                            }
                            else {
                                list.Add(destRow);
                                foreach (var rowmove in newRows) {
                                    list.Add(rowmove);
                                }
                            }
                        }
                    }
                    Timeline.Rows = new List<TimelineRow>();
                    foreach (var row in list) {
                        Timeline.Rows.Add(row);
                    }
                    UpdateRows(true, false);
                    // Selecting the clones means the next action works on the copies, not on the
                    // source rows.
                    SelectedObjectsClear();
                    foreach (var row in newRows) {
                        SelectedObjectsAdd(row);
                    }
                }
                catch {
                }
            }
        }
        /// <summary>
        /// Applies the drop zone stored in label.Dest to the label's TextPosition and
        /// TextAlignment. The four single-side zones set only the position and keep the current
        /// alignment, while the center and corner zones set both. It returns true and calls
        /// label.Update only if one of the two values actually changed. Any Dest value not listed
        /// in the switch, such as TextRect, leaves the label as it is and returns false.
        /// </summary>
        private bool DragLabel(TimelineLabel label) {
            // Both values are captured before the switch, so the change test below compares them
            // with what the switch wrote.
            var oldTextAlignment = label.TextPosition;
            var oldAlignment = label.TextAlignment;

            try {
                var cursorPos = Cursor.Position;
                switch (label.Dest) {
                    case DestRect.Top:
                        label.TextPosition = TextPosition.Top;
                        break;
                    case DestRect.Left:
                        label.TextPosition = TextPosition.Left;
                        break;
                    case DestRect.Right:
                        label.TextPosition = TextPosition.Right;
                        break;
                    case DestRect.Bottom:
                        label.TextPosition = TextPosition.Bottom;
                        break;
                    case DestRect.CenterLeft:
                        label.TextPosition = TextPosition.Center;
                        label.TextAlignment = TextAlignment.Left;
                        break;
                    case DestRect.CenterCenter:
                        label.TextPosition = TextPosition.Center;
                        label.TextAlignment = TextAlignment.Center;
                        break;
                    case DestRect.CenterRight:
                        label.TextPosition = TextPosition.Center;
                        label.TextAlignment = TextAlignment.Right;
                        break;
                    case DestRect.TopLeft:
                        label.TextPosition = TextPosition.Top;
                        label.TextAlignment = TextAlignment.Left;
                        break;
                    case DestRect.TopCenter:
                        label.TextPosition = TextPosition.Top;
                        label.TextAlignment = TextAlignment.Center;
                        break;
                    case DestRect.TopRight:
                        label.TextPosition = TextPosition.Top;
                        label.TextAlignment = TextAlignment.Right;
                        break;
                    case DestRect.BottomLeft:
                        label.TextPosition = TextPosition.Bottom;
                        label.TextAlignment = TextAlignment.Left;
                        break;
                    case DestRect.BottomCenter:
                        label.TextPosition = TextPosition.Bottom;
                        label.TextAlignment = TextAlignment.Center;
                        break;
                    case DestRect.BottomRight:
                        label.TextPosition = TextPosition.Bottom;
                        label.TextAlignment = TextAlignment.Right;
                        break;
                }
            }
            catch {
            }
            // Comparing against the captured values lets a repeated drop on the same zone skip the
            // update.
            if (oldTextAlignment != label.TextPosition || oldAlignment != label.TextAlignment) {
                label.Update();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Applies a horizontal drag to the selected calendar. Only Left and Right drag types are
        /// handled, and only while the cursor is the Cross resize cursor; any other drag type or
        /// cursor leaves the calendar unchanged.
        /// </summary>
        private void DragCalendar() {
            try {
                // The pixel offset is converted to points, because the day width used downstream
                // is measured in points.
                var offsetX = PixelsToPointsX(offset.X);

                switch (dragType) {
                    case DragType.Left:
                        if (Cursor.Current == Cursors.Cross) {
                            UpdateDateTimeOfCalendar(selectedTimelineCalendar, dragType, offsetX);
                        }
                        break;
                    case DragType.Right:
                        if (Cursor.Current == Cursors.Cross) {
                            UpdateDateTimeOfCalendar(selectedTimelineCalendar, dragType, offsetX);
                        }
                        break;
                }
            }
            catch {
            }
        }
        /// <summary>
        /// Moves one end of the calendar range by whole days counted from StartEnter or EndEnter.
        /// The cast truncates toward zero, unlike the Math.Floor used for items, so with DayWidth
        /// 10 an offset of -25 gives -2 days, not -3.
        /// </summary>
        private void UpdateDateTimeOfCalendar(TimelineCalendar calendar, DragType dragType, float offsetX) {
            var days = (int)(offsetX / Timeline.DayWidth);
            var rtl = Timeline.Settings.Rtl;
            switch (dragType) {
                case DragType.Left:
                    // A left-handle drag is applied only while the day count stays below
                    // Timeline.Calendar.TotalDays. For example, with a 30-day calendar, a move of
                    // 29 days is applied and a move of 30 is ignored.
                    if (days < Timeline.Calendar.TotalDays) {
                        if (rtl == false) {
                            calendar.Start = TimelineHelpers.AddDays(calendar.StartEnter, days, Timeline.Settings);
                        }
                        else {
                            // rtl
                            calendar.End = TimelineHelpers.AddDays(calendar.EndEnter, -days, Timeline.Settings);

                        }
                    }
                    break;
                case DragType.Right:
                    // The right handle is bounded the same way, on the negated count, because
                    // dragging it leftward is the direction that shortens the range.
                    if (-days < Timeline.Calendar.TotalDays) {
                        if (rtl == false) {
                            calendar.End = TimelineHelpers.AddDays(calendar.EndEnter, days, Timeline.Settings);
                        }
                        else {
                            // rtl
                            calendar.Start = TimelineHelpers.AddDays(calendar.StartEnter, -days, Timeline.Settings);
                        }
                    }
                    break;
            }
            calendar.Start = calendar.Start;
            calendar.End = calendar.End;
        }
        /// <summary>
        /// Copies the calendar's range into the timeline settings and runs Timeline.Update, but
        /// only when either end differs. This way a drag step that did not change a date does not
        /// trigger a full update.
        /// </summary>
        private void RedrawCalendar(TimelineCalendar calendar) {
            if (Timeline.Settings.Start != calendar.Start || Timeline.Settings.End != calendar.End) {
                Timeline.Settings.Start = calendar.Start;
                Timeline.Settings.End = calendar.End;
                Timeline.Update();
            }
        }
        /// <summary>
        /// Resizes or moves the form and the timeline shape together. A Cross cursor resizes from
        /// the edge or corner named by dragType, and a SizeAll cursor moves the shape. Sizes are
        /// computed from timelineFormStart plus the drag offset, not from the current size, and
        /// UpdateSizeAndPosition runs at the end whenever the PowerPoint window lookup succeeds.
        /// </summary>
        private void DragForm() {
            try {
                var offsetX = PixelsToPointsX(offset.X);
                var offsetY = PixelsToPointsY(offset.Y);

                DocumentWindow orgDoc = null;
                Rectangle pptRect;
                int border;

                try {
                    // The slide canvas rectangle and a zoom-scaled border are read from the active
                    // PowerPoint window. If any of this fails, the method returns before resizing
                    // anything and also skips UpdateSizeAndPosition.
                    orgDoc = PowerPointHelpers.PptApp.ActiveWindow;
                    pptRect = PowerPointHelpers.GetSlideCanvas(orgDoc);
                    border = UiHelpers.Zoom(20, orgDoc.HWND) * 2;
                }
                catch {
                    return;
                }
                finally {
                    if (orgDoc != null) {
                        // The window is released in finally on both paths; pptRect and border are
                        // plain values and stay usable after the release.
                        Marshal.ReleaseComObject(orgDoc);
                    }
                }

                if (Cursor.Current == Cursors.Cross) {
                    float left;
                    float top;
                    float width;
                    float height;
                    int w;
                    int h;
                    // In each case the form edge is applied only if it stays inside the slide
                    // canvas. The new pixel width or height, plus scrollbar space and minus the
                    // border, is then converted to points for the shape, falling back to the
                    // minimum size.
                    switch (dragType) {
                        case DragType.Left:
                            // Dragging the left edge by a negative offset grows the form. For
                            // example, a start width of 600 and offset.X of -50 give a width of
                            // 650, with the left edge 50 pixels further left.
                            width = timelineFormStart.Width - offset.X;
                            left = timelineFormStart.Left + offset.X;
                            if (left >= pptRect.Left) {
                                Width = (int)width;
                                Left = (int)left;
                                // The computed width is used if it reaches minWidth or the form is
                                // growing; otherwise minWidth is used. With width 650, scrollHR 17
                                // and border 40, w is 627 pixels.
                                w = width + scrollHR >= minWidth || offset.X < 0 ? (int)width + scrollHR - border : minWidth;
                                offsetX = PixelsToPointsX(w);
                                // Shifting X by the old width minus the new width keeps the
                                // shape's right edge fixed while its left edge follows the handle.
                                timelineShapeRect.X += timelineShapeRect.Width - offsetX;
                                timelineShapeRect.Width = offsetX;
                            }
                            break;
                        case DragType.Right:
                            // For the right edge only the width changes, so the shape's X stays
                            // put.
                            width = timelineFormStart.Width + offset.X;
                            if (timelineFormStart.Right + offset.X <= pptRect.Right) {
                                Width = (int)width;
                                w = width + scrollH >= minWidth || offset.X > 0 ? (int)width + scrollH - border : minWidth;
                                timelineShapeRect.Width = PixelsToPointsX(w);
                            }
                            break;
                        case DragType.Up:
                            // Top edge: the mirror of the left-edge case on the vertical axis,
                            // shifting Y by the height change so the bottom edge stays fixed.
                            height = timelineFormStart.Height - offset.Y;
                            top = timelineFormStart.Top + offset.Y;
                            if (top >= pptRect.Top) {
                                Height = (int)height;
                                Top = (int)top;
                                h = height + scrollVB >= minHeight || offset.Y < 0 ? (int)height + scrollVB - border : minHeight;
                                offsetY = PixelsToPointsY(h);
                                timelineShapeRect.Y += timelineShapeRect.Height - offsetY;
                                timelineShapeRect.Height = offsetY;
                            }
                            break;
                        case DragType.Down:
                            // Bottom edge: only the height changes, so the shape's Y stays put.
                            height = timelineFormStart.Height + offset.Y;
                            if (timelineFormStart.Bottom + offset.Y <= pptRect.Bottom) {
                                Height = (int)height;
                                h = height + scrollV > minHeight || offset.Y > 0 ? (int)height + scrollV - border : minHeight;
                                timelineShapeRect.Height = PixelsToPointsY(h);
                            }
                            break;
                        // Top-left corner: combines the left-edge and top-edge rules and is
                        // applied only when both edges stay inside the canvas.
                        case DragType.NWSELeftTop:
                            width = timelineFormStart.Width - offset.X;
                            height = timelineFormStart.Height - offset.Y;
                            left = timelineFormStart.Left + offset.X;
                            top = timelineFormStart.Top + offset.Y;

                            if (left >= pptRect.Left && top >= pptRect.Top) {
                                Width = (int)width;
                                Height = (int)height;
                                Left = (int)left;
                                Top = (int)top;
                                w = width + scrollHR > minWidth || offset.X < 0 ? (int)width + scrollHR - border : minWidth;
                                h = height + scrollVB >= minHeight || offset.Y < 0 ? (int)height + scrollVB - border : minHeight;
                                offsetX = PixelsToPointsX(w);
                                offsetY = PixelsToPointsY(h);
                                timelineShapeRect.X += timelineShapeRect.Width - offsetX;
                                timelineShapeRect.Width = offsetX;
                                timelineShapeRect.Y += timelineShapeRect.Height - offsetY;
                                timelineShapeRect.Height = offsetY;
                            }
                            break;
                        case DragType.NWSERightBottom:
                            // Bottom-right corner: grows width and height while the shape's
                            // top-left corner stays put.
                            width = timelineFormStart.Width + offset.X;
                            height = timelineFormStart.Height + offset.Y;
                            if (timelineFormStart.Right + offset.X <= pptRect.Right && timelineFormStart.Bottom + offset.Y <= pptRect.Bottom && timelineFormStart.Right + offset.X <= pptRect.Right && timelineFormStart.Bottom + offset.Y <= pptRect.Bottom) {
                                Width = (int)width;
                                Height = (int)height;

                                w = width + scrollH > minWidth || offset.X > 0 ? (int)width + scrollH - border : minWidth;
                                h = height + scrollV > minHeight || offset.Y > 0 ? (int)height + scrollVB - border : minHeight;
                                timelineShapeRect.Width = PixelsToPointsX(w);
                                timelineShapeRect.Height = PixelsToPointsY(h);
                            }
                            break;
                        case DragType.NESWRightTop:
                            // Top-right corner: width follows the right edge, and height and Y
                            // follow the top edge so the bottom stays fixed.
                            width = timelineFormStart.Width + offset.X;
                            height = timelineFormStart.Height - offset.Y;
                            top = timelineFormStart.Top + offset.Y;
                            if (timelineFormStart.Right + offset.X <= pptRect.Right && top >= pptRect.Top) {
                                Width = (int)width;
                                Height = (int)height;
                                Top = (int)top;
                                w = width + scrollH > minWidth || offset.X > 0 ? (int)width + scrollH - border : minWidth;
                                h = height + scrollVB > minHeight || offset.Y < 0 ? (int)height + scrollVB - border : minHeight;
                                offsetX = PixelsToPointsX(w);
                                offsetY = PixelsToPointsY(h);

                                timelineShapeRect.Width = offsetX;
                                timelineShapeRect.Y += timelineShapeRect.Height - offsetY;
                                timelineShapeRect.Height = offsetY;
                            }
                            break;
                        case DragType.NESWLeftBottom:
                            // Bottom-left corner: width and X follow the left edge, and the height
                            // grows downward.
                            width = timelineFormStart.Width - offset.X;
                            height = timelineFormStart.Height + offset.Y;
                            left = timelineFormStart.Left + offset.X;
                            if (left >= pptRect.Left && timelineFormStart.Bottom + offset.Y <= pptRect.Bottom) {
                                Width = (int)width;
                                Height = (int)height;
                                Left = (int)left;
                                w = width + scrollHR > minWidth || offset.X < 0 ? (int)width + scrollHR - border : minWidth;
                                h = height + scrollV > minHeight || offset.Y > 0 ? (int)height + scrollV - border : minHeight;
                                offsetX = PixelsToPointsX(w);
                                offsetY = PixelsToPointsY(h);

                                // Here X is computed from Timeline.Shape's current Left and Width
                                // rather than from timelineShapeRect, which keeps the right edge
                                // of the live shape in place.
                                timelineShapeRect.X = Timeline.Shape.Left + Timeline.Shape.Width - offsetX;
                                timelineShapeRect.Width = offsetX;
                                timelineShapeRect.Height = offsetY;
                            }
                            break;
                        default:
                            break;

                    }
                }
                // A move places the shape at the position saved when the drag started plus the
                // whole offset in points, so repeated calls do not add up.
                if (Cursor.Current == Cursors.SizeAll) {
                    Timeline.Shape.Left = startPositionShape.X + offsetX;
                    Timeline.Shape.Top = startPositionShape.Y + offsetY;
                }

            }
            catch {
            }
            // Runs after any drag step, including one where no case applied or an exception was
            // swallowed, so the form and shape are brought back in line.
            UpdateSizeAndPosition();
        }
        /// <summary>
        /// Finds which of the label's drop zones contains the cursor. Each zone rectangle is
        /// converted through TimelineHelpers.GetLabelRect for the active window and tested in a
        /// fixed order: the four sides, the three centers, the six corners, then TextRect. The
        /// first match wins, so zones that overlap resolve in that order. When nothing matches or a
        /// call throws, it returns the DestRect value that is numerically zero.
        /// </summary>
        private DestRect GetPossibleLabelForPos(TimelineLabel label) {
            DocumentWindow orgDoc = null;
            try {
                orgDoc = PowerPointHelpers.PptApp.ActiveWindow;
                var pos = Cursor.Position;

                if (TimelineHelpers.GetLabelRect(orgDoc, label.RectTop).Contains(pos)) {
                    return DestRect.Top;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectLeft).Contains(pos)) {
                    return DestRect.Left;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectRight).Contains(pos)) {
                    return DestRect.Right;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectBottom).Contains(pos)) {
                    return DestRect.Bottom;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectCenterLeft).Contains(pos)) {
                    return DestRect.CenterLeft;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectCenterCenter).Contains(pos)) {
                    return DestRect.CenterCenter;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectCenterRight).Contains(pos)) {
                    return DestRect.CenterRight;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectTopLeft).Contains(pos)) {
                    return DestRect.TopLeft;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectTopCenter).Contains(pos)) {
                    return DestRect.TopCenter;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectTopRight).Contains(pos)) {
                    return DestRect.TopRight;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectBottomLeft).Contains(pos)) {
                    return DestRect.BottomLeft;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectBottomCenter).Contains(pos)) {
                    return DestRect.BottomCenter;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.RectBottomRight).Contains(pos)) {
                    return DestRect.BottomRight;
                }
                else if (TimelineHelpers.GetLabelRect(orgDoc, label.TextRect).Contains(pos)) {
                    return DestRect.TextRect;
                }
            }
            catch {
            }
            finally {
                if (orgDoc != null) {
                    // The active window is released on every path, including the early returns
                    // inside the try block.
                    Marshal.ReleaseComObject(orgDoc);
                }
            }
            return 0;
        }
        #endregion Private Methods
    }
}
