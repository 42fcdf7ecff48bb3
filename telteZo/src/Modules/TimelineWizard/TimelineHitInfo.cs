/*
 * Works out which timeline element sits under a screen point in the active PowerPoint window, and
 * exposes the result as read-only properties plus one chosen Object. The constructor converts
 * slide points to screen pixels through the window. It finds a column first, then rows, texts,
 * items, milestones, shades and labels, in that order, with each later test skipped once an
 * earlier one has hit. GetShadeObject is a helper for the shade test. Row hits also write
 * NearAbove back onto the row that was hit, so building an instance changes that row.
 */
using telteZo.Helpers;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Modules.TimelineWizard
{

    /// <summary>
    /// Each instance is a one-off snapshot built for a single point. Every property stays null, and
    /// Date stays default, unless the constructor finds a match for it.
    /// </summary>
    public class TimelineHitInfo
    {
        /// <summary>
        /// Set when the point lies inside a row's vertical span, or is clamped to the first or last
        /// row while a row is being moved.
        /// </summary>
        public TimelineRow Row { get; private set; }
        public TimelineText Activity { get; private set; }
        public TimelineText Responsible { get; private set; }
        public TimelineText Comment { get; private set; }
        public TimelineColumn Column { get; private set; }
        public TimelineHeading Heading { get; private set; }
        public TimelineCalendar Calendar { get; private set; }
        public TimelineCalendarRow CalendarRow { get; private set; }
        public TimelinePeriod Period { get; private set; }
        public TimelineItem Item { get; private set; }
        /// <summary>
        /// Label of a row item or global milestone whose text rectangle contains the point.
        /// </summary>
        public TimelineDynamicObjectLabel Label { get; private set; }
        public TimelineShade Shade { get; private set; }
        /// <summary>
        /// Label of a shade, found only when the point hits no row, item, shade, heading or
        /// calendar.
        /// </summary>
        public TimelineDynamicObjectLabel ShadeLabel { get; private set; }
        /// <summary>
        /// The single element chosen to act on. When several properties are set, the fixed priority
        /// at the end of the constructor decides which one this is.
        /// </summary>
        public TimelineObject Object { get; private set; }
        /// <summary>
        /// Date under the cursor in a calendar column, worked out from the point's horizontal
        /// position. It is DateTime.MinValue in other columns, and GetShadeObject may set it again.
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Position must be in screen pixels, because every bound is converted with
        /// PointsToScreenPixelsX/Y before it is compared.
        /// </summary>
        public TimelineHitInfo(Timeline timeline, Point position)
        {
            // Leaves every property at its default when there is no timeline shape to measure
            // against.
            if (timeline == null || timeline.Shape == null)
                return;

            Row = null;
            Calendar = null;

            // Declared outside the try so the finally block can release the COM window reference
            // however the method exits.
            Microsoft.Office.Interop.PowerPoint.DocumentWindow wnd = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;

                int left, right, top, bottom;

                //get column
                int colRight = 0;
                // Takes the first column, in dictionary order, whose pixel span holds X. The edges
                // are inclusive, so a shared edge goes to the column that is enumerated first.
                foreach (TimelineColumn col in timeline.Columns.Values)
                {
                    left = wnd.PointsToScreenPixelsX(col.Left);
                    colRight = wnd.PointsToScreenPixelsX(col.Right);
                    if (position.X >= left && position.X <= colRight)
                    {
                        Column = col;
                        break;
                    }
                }

                // The row band runs from 20 zoomed pixels right of the shape's left edge to 40
                // zoomed pixels past its right edge. The upper bound, right, is used again further
                // down.
                left = wnd.PointsToScreenPixelsX(timeline.Shape.Left) + UiHelpers.Zoom(20, wnd.HWND);
                right = wnd.PointsToScreenPixelsX(timeline.Shape.Left + timeline.Shape.Width) + UiHelpers.Zoom(40, wnd.HWND);

                if (position.X > left && position.X < right)
                {
                    //get row
                    bool isMove = false;
                    // Row hit-testing in this branch only happens while some row is being moved.
                    // Because isMove can only be true when a row exists, the First() and Last()
                    // calls below never see an empty list.
                    foreach (TimelineRow row in timeline.Rows)
                        if (row.IsMove)
                            isMove = true;
                    if (isMove)
                    {
                        TimelineRow firstRow = timeline.Rows.First();
                        TimelineRow lastRow = timeline.Rows.Last();

                        top = wnd.PointsToScreenPixelsY(firstRow.Top);
                        bottom = wnd.PointsToScreenPixelsY(lastRow.Bottom);

                        // During a move, points above the first row or below the last row snap to
                        // that row. NearAbove then marks a drop above the first row or below the
                        // last row.
                        if (position.Y <= top)
                        {
                            Row = firstRow;
                            Object = Row;
                            firstRow.NearAbove = true;
                        }
                        else if (position.Y >= bottom)
                        {
                            Row = lastRow;
                            Object = Row;
                            lastRow.NearAbove = false;
                        }
                        else
                        {
                            foreach (TimelineRow row in timeline.Rows)
                            {
                                top = wnd.PointsToScreenPixelsY(row.Top);
                                bottom = wnd.PointsToScreenPixelsY(row.Bottom);
                                if (position.Y >= top && position.Y <= bottom)
                                {
                                    Row = row;
                                    Object = Row;
                                    // NearAbove is true in the upper half of the row. For example,
                                    // with top 100 and bottom 140 the midpoint is 120, so Y = 119
                                    // gives true and Y = 120 gives false.
                                    row.NearAbove = position.Y >= top && position.Y < top + (bottom - top) / 2 ? true : false;
                                    break;
                                }
                            }
                        }
                    }

                }

                // The remaining tests run only when the move branch found no row.
                if (Row == null)
                    if (Column == null) // hit test outside columns but in rows
                    {
                        // Outside any column, a row can still be hit in the strip from 15 zoomed
                        // pixels past the shape's right edge up to the band limit set above.
                        int calLeft = wnd.PointsToScreenPixelsX(timeline.Shape.Left + timeline.Shape.Width) + UiHelpers.Zoom(15, wnd.HWND);
                        if (position.X > calLeft && position.X < right)
                        {
                            //get row
                            foreach (TimelineRow row in timeline.Rows)
                            {
                                top = wnd.PointsToScreenPixelsY(row.Top);
                                bottom = wnd.PointsToScreenPixelsY(row.Bottom);
                                if (position.Y >= top && position.Y <= bottom)
                                {
                                    Row = row;
                                    Object = Row;
                                    row.NearAbove = position.Y >= top && position.Y < top + (bottom - top) / 2 ? true : false;
                                    break;
                                }
                            }
                        }
                    }
                    else // hit test inside columns
                    {

                        // The header spans from the timeline top to the calendar bottom. Here a
                        // calendar column yields Calendar, and any other column yields its
                        // Heading.
                        top = wnd.PointsToScreenPixelsY(timeline.Top);
                        bottom = wnd.PointsToScreenPixelsY(timeline.Calendar.Bottom);

                        if (position.Y >= top && position.Y <= bottom) //we are in the head
                        {
                            if (Column.Type == ColumnType.Calendar)
                            {
                                Calendar = timeline.Calendar;                              
                            }
                            else
                            {
                                Heading = Column.Heading;
                            }
                        }

                        if (CalendarRow == null) //we have either no calendar row or calendar in a row
                        {
                            if (Column.Type == ColumnType.Calendar) // detect date for new item
                            {
                                DateTime startDate = timeline.Settings.Start;
                                DateTime endDate = timeline.Settings.End;

                                left = wnd.PointsToScreenPixelsX(Column.Left);
                                colRight = wnd.PointsToScreenPixelsX(Column.Right);

                                // Maps the offset inside the column linearly onto calendar days
                                // and rounds down. For example, TotalDays 30, left 100, colRight
                                // 400 and X 250 give floor(30 × 150 / 300) = 15.
                                int day = (int)Math.Floor((double)timeline.Calendar.TotalDays * (position.X - left) / (colRight - left));

                                // In right-to-left layouts the day count runs back from End
                                // instead of forward from Start, so the same 15 days means End
                                // minus 15.
                                Date = !timeline.Settings.Rtl
                                    ? TimelineHelpers.AddDays(startDate, day, timeline.Settings)
                                    : TimelineHelpers.AddDays(endDate, -day, timeline.Settings);
                            }
                            else
                            {
                                Date = DateTime.MinValue;
                            }

                            // Unlike the loops above, this one does not stop at the first matching
                            // row. Row, NearAbove and the text for the current column are assigned
                            // here, and Object is left to the priority chain.
                            foreach (TimelineRow row in timeline.Rows)
                            {
                                top = wnd.PointsToScreenPixelsY(row.Top);
                                bottom = wnd.PointsToScreenPixelsY(row.Bottom);
                                if (position.Y >= top && position.Y <= bottom)
                                {
                                    Row = row;
                                    row.NearAbove = position.Y >= top && position.Y < top + (bottom - top) / 2 ? true : false;

                                    if (Column.Type == ColumnType.Activity)
                                    {
                                        Activity = row.Texts[ColumnType.Activity];
                                    }
                                    else if (Column.Type == ColumnType.Comment)
                                    {
                                        Comment = row.Texts[ColumnType.Comment];
                                    }
                                    else if (Column.Type == ColumnType.Responsible)
                                    {
                                        Responsible = row.Texts[ColumnType.Responsible];
                                    }

                                    // Visible items are tested latest start first, so where items
                                    // overlap the one that starts later wins. A failing item is
                                    // skipped by the catch below.
                                    foreach (TimelineItem item in row.Items.Where(i => i.Visible).OrderByDescending(i => i.Start))
                                    {
                                        try
                                        {
                                            if (item.HasText)
                                            {
                                                Rectangle labelRect = TimelineHelpers.GetLabelRect(wnd, item.TimelineDynObjLabel.TextRect);
                                                if (position.X >= labelRect.Left && position.X <= labelRect.Right && position.Y >= labelRect.Top && position.Y <= labelRect.Bottom)
                                                {
                                                    // While the cross cursor is shown, label hits are
                                                    // not recorded, but a milestone label hit still ends
                                                    // the search.
                                                    if (Cursor.Current != Cursors.Cross)
                                                    {
                                                        Label = item.TimelineDynObjLabel;
                                                    }

                                                    // A hit on a milestone's label stops the scan, so
                                                    // the milestone's shape and any items behind it are
                                                    // not tested.
                                                    if (item.Milestone)
                                                        break;
                                                }
                                            }

                                            Rectangle shapeRect = PowerPointHelpers.GetShapeRect(wnd, item.Shape);

                                            if (position.X >= shapeRect.Left && position.X <= shapeRect.Right && position.Y >= shapeRect.Top && position.Y <= shapeRect.Bottom)
                                            {
                                                // When the label of this same item was already hit,
                                                // the scan stops without setting Item. The label
                                                // then takes precedence over its own shape.
                                                if (Label != null && Label.TimelineDynamicObject.Id == item.Id)
                                                    break;

                                                Item = item;
                                                break;
                                            }
                                        }
                                        catch
                                        {
                                            continue;
                                        }
                                    }
                                }
                            }

                            //test if we are over a global milestone
                            if (Item == null && Label == null && Column.Type == ColumnType.Calendar && Row == null)
                            {
                                // Global milestones are tested only when the point is in a
                                // calendar column but outside every row, and only when nothing has
                                // been hit so far. A label hit is checked before the shape, as for
                                // row items.
                                foreach (TimelineItem item in timeline.Items.Where(i => i.Visible && i.MilestoneGlobal).OrderByDescending(i => i.Start))
                                {
                                    try
                                    {
                                        if (item.HasText)
                                        {
                                            Rectangle labelRect = TimelineHelpers.GetLabelRect(wnd, item.TimelineDynObjLabel.TextRect);
                                            if (position.X >= labelRect.Left && position.X <= labelRect.Right && position.Y >= labelRect.Top && position.Y <= labelRect.Bottom)
                                            {
                                                Label = item.TimelineDynObjLabel;
                                                break;
                                            }
                                        }

                                        Rectangle shapeRect = PowerPointHelpers.GetShapeRect(wnd, item.Shape);

                                        if (position.X >= shapeRect.Left && position.X <= shapeRect.Right && position.Y >= shapeRect.Top && position.Y <= shapeRect.Bottom)
                                        {
                                            Item = item;
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                }
                            }

                            //test if we are over a milestone line
                            if (Item == null && Label == null && Column.Type == ColumnType.Calendar)
                            {
                                // Milestone lines are tested in any calendar-column position,
                                // including inside rows, once no item or label has matched.
                                foreach (TimelineItem item in timeline.Items.Where(i => i.Visible && i.MilestoneLine).OrderByDescending(i => i.Start))
                                {

                                    //skip if indicator is empty
                                    if (item.Indicator != null)
                                    {
                                        // The indicator's hit area is a band one third of a day
                                        // wide, centred on its Left. For example, a DayWidth of 12
                                        // points gives ±2 points. The shared left/right/top/bottom
                                        // locals are overwritten here.
                                        left = wnd.PointsToScreenPixelsX(item.Indicator.Left - (timeline.DayWidth / 6f));
                                        right = wnd.PointsToScreenPixelsX(item.Indicator.Left + (timeline.DayWidth / 6f));
                                        top = wnd.PointsToScreenPixelsY(item.Indicator.Top);
                                        bottom = wnd.PointsToScreenPixelsY (item.Indicator.Top + item.Indicator.Height);
                                        int width = right - left;
                                        int height = bottom - top;
                                        Rectangle indicatorRect = new Rectangle(left, top, width, height);

                                        if (position.X >= indicatorRect.Left && position.X <= indicatorRect.Right && position.Y >= indicatorRect.Top && position.Y <= indicatorRect.Bottom)
                                        {
                                            Item = item;
                                            break;
                                        }
                                    }
                                }
                            }

                            //test if we are over a shade dmo
                            if (Item == null && Label == null && Column.Type == ColumnType.Calendar && Row != null)
                            {
                                // Shade bodies are tested only inside a row. Matching uses
                                // horizontal position alone, so any Y within the row can select a
                                // shade.
                                Shade = GetShadeObject(timeline, position, Column);
                            }

                            //test if we are over an free-floating label of a shade
                            if (Item == null && Label == null && Column.Type == ColumnType.Calendar && Row == null && Shade == null && Heading == null && Calendar == null)
                            {
                                // Guarded against null here, whereas GetShadeObject reads Shades
                                // without a check.
                                if (timeline.Shades != null)
                                {
                                    foreach (TimelineShade shade in timeline.Shades.Where(i => i.Visible).OrderByDescending(i => i.Start))
                                    {
                                        try
                                        {
                                            if (shade.HasText)
                                            {
                                                Rectangle textRect = TimelineHelpers.GetLabelRect(wnd, shade.TimelineDynObjLabel.TextRect);
                                                Rectangle shapeRect = PowerPointHelpers.GetShapeRect(wnd, shade.Shape);
                                                // Hits either the label's text rectangle, or a strip
                                                // of BraceHeight directly above that text which lies
                                                // within the shade shape's horizontal span.
                                                if ((position.X >= textRect.Left && position.X <= textRect.Right && position.Y >= textRect.Top && position.Y <= textRect.Bottom) ||
                                                    (position.X >= shapeRect.Left && position.X <= shapeRect.Right && position.Y >= textRect.Top - timeline.Settings.BraceHeight && position.Y <= textRect.Top))
                                                {
                                                    ShadeLabel = shade.TimelineDynObjLabel;
                                                    break;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }

                // Fixed priority when several things match: Item, then the row texts, Label,
                // Shade, ShadeLabel, Row, Calendar, and finally the column of a heading hit.
                if (Item != null)
                {
                    Object = Item;
                }
                else if (Activity != null)
                {
                    Object = Activity;
                }
                else if (Responsible != null)
                {
                    Object = Responsible;
                }
                else if (Comment != null)
                {
                    Object = Comment;
                }
                else if (Label != null)
                {
                    Object = Label;
                }
                else if (Shade != null)
                {
                    Object = Shade;
                }
                else if (ShadeLabel != null)
                {
                    Object = ShadeLabel;
                }
                else if (Row != null)
                {
                    Object = Row;
                }
                else if (Calendar != null)
                {
                    Object = Calendar;
                }
                else if (Heading != null)
                {
                    // A heading hit yields the Column itself as Object, not the Heading.
                    Object = Column;
                }
            }
            catch (COMException ex) when (ex.ErrorCode == unchecked((int)0x80048010) || ex.ErrorCode == unchecked((int)0x800A01A8))
            {
                // Only COM errors with either of the two listed codes close the wizard form. Every
                // other failure is logged and leaves whatever properties were already set.
                if (TimelineWizard.TimelineForm != null)
                    TimelineWizard.TimelineForm.Close();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (wnd != null)
                {
                    // Releases the runtime callable wrapper for ActiveWindow so the COM reference
                    // is not held until garbage collection.
                    Marshal.ReleaseComObject(wnd);
                }
            }
        }

        /// <summary>
        /// Returns the visible shade whose shape spans the point horizontally, or null. It returns
        /// null when the column is not a calendar column, when nothing matches, or when an error is
        /// logged. It takes its own window reference and releases it.
        /// </summary>
        private TimelineShade GetShadeObject(Timeline timeline, Point position, TimelineColumn column)
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow wnd = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;

                // The bounds below come from the Column property rather than the column parameter.
                // The constructor passes Column, so both refer to the same column.
                if (column.Type == ColumnType.Calendar) // detect date for new item
                {
                    DateTime startDate = timeline.Settings.Start;
                    DateTime endDate = timeline.Settings.End;

                    int left = wnd.PointsToScreenPixelsX(Column.Left);
                    int colRight = wnd.PointsToScreenPixelsX(Column.Right);

                    // Same linear day mapping as in the constructor, so Date is recomputed with an
                    // identical result before the shades are searched.
                    int day = (int)Math.Floor((double)timeline.Calendar.TotalDays * (position.X - left) / (colRight - left));

                    Date = !timeline.Settings.Rtl
                        ? TimelineHelpers.AddDays(startDate, day, timeline.Settings)
                        : TimelineHelpers.AddDays(endDate, -day, timeline.Settings);

                    // Materialised once so that the selected and unselected passes below share one
                    // ordering, latest start first.
                    var shades = timeline.Shades.Where(i => i.Visible).OrderByDescending(i => i.Start).ToList();

                    //prioritize selected shapes to hit them first
                    foreach (var shade in shades.Where(i => i.Selected))
                    {
                        try
                        {
                            Rectangle shapeRect = PowerPointHelpers.GetShapeRect(wnd, shade.Shape);
                            // Only X is compared. Selected shades are tried first, so a selected
                            // shade wins over an overlapping unselected one.
                            if (position.X >= shapeRect.Left && position.X <= shapeRect.Right)
                            {
                                return shade;
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }

                    // Unselected shades are searched only after no selected shade matched. A shape
                    // that throws while being measured is skipped.
                    foreach (var shade in shades.Where(i => !i.Selected))
                    {
                        try
                        {
                            Rectangle shapeRect = PowerPointHelpers.GetShapeRect(wnd, shade.Shape);
                            if (position.X >= shapeRect.Left && position.X <= shapeRect.Right)
                            {
                                return shade;
                            }
                        }
                        catch
                        {
                            continue;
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
                if (wnd != null)
                {
                    Marshal.ReleaseComObject(wnd);
                }
            }

            // Reached when no shade matched, when the column is not a calendar column, or after an
            // error has been logged.
            return null;
        }
    }
}
