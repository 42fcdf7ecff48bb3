/*
 * Builds the calendar header of a PowerPoint timeline as a stack of rows: years, quarters,
 * periods, months, weeks and days. Each row is split into periods by walking every day from the
 * settings' start to end date. Update runs the steps in a fixed order: rebuild periods, measure
 * each row with an off-slide probe shape to set its height and overflow, create or delete shapes,
 * then set labels and sizes, and stack the rows downward from Timeline.Top. A row's height,
 * visibility and overflow live in settings.Calendar.Rows keyed by period type, so that settings
 * object is state shared by all rows. UpdateBorders reads row tops and period shape positions, so
 * it has to run after shapes are created and positioned.
 */
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Highlights;
using telteZo.Modules.TimelineWizard.Settings;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    /// <summary>
    /// Owns the six calendar rows and the drag state used when moving or resizing the calendar
    /// range.
    /// </summary>
    public class TimelineCalendar : TimelineObject
    {
        // Properties
        public int TotalDays { get; private set; }
        public TimelineSettings Settings { get; private set; }
        public Timeline Timeline { get; private set; }
        public List<TimelineCalendarRow> CalendarRows { get; private set; }
        /// <summary>
        /// Recomputed on every access as a new list in stacking order; UpdateBorders uses its first
        /// and last entries to decide where top and bottom borders go.
        /// </summary>
        public List<TimelineCalendarRow> VisibleCalendarRows => CalendarRows.Where(r => r.Visible && !r.Overflow).ToList();
        public TimelineCalendarRow Years { get; private set; }
        public TimelineCalendarRow Quarters { get; private set; }
        public TimelineCalendarRow Periods { get; private set; }
        public TimelineCalendarRow Months { get; private set; }
        public TimelineCalendarRow Weeks { get; private set; }
        public TimelineCalendarRow Days { get; private set; }
        public float Left => Timeline.CalendarColumn.Left;
        public float Bottom
        {
            get
            {
                // With at least one row switched on, the calendar reaches at least the heading
                // height: Top 50, row height 30 and heading 40 give a bottom of 90.
                if (CalendarRows.Count(r => r.Visible) > 0)
                {
                    return Timeline.Top + Math.Max(Height, Timeline.HeadingHeight);
                }
                else
                {
                    return Timeline.Top + Timeline.HeadingHeight;
                }
            }
        }
        /// <summary>
        /// Sums only rows that are shown and not overflowed, so hidden rows take no vertical space;
        /// each height is read from settings.
        /// </summary>
        public float Height => CalendarRows.Where(r => r.Visible && !r.Overflow).Sum(r => r.Height);

        // Constructors
        public TimelineCalendar(TimelineSettings settings)
        {
            Settings = settings;
            Timeline = settings.Timeline;

            // Settings and Timeline must be assigned before this call, because it reads the dates
            // and calendar options from them.
            UpdatePeriods();

            // Set highlight
            Highlight = new TimelineCalendarHighlight(this);
        }

        /// <summary>
        /// Discards the six rows and builds new ones with empty period lists, so any previous
        /// period objects are no longer held by the calendar after this call.
        /// </summary>
        public void UpdatePeriods()
        {
            // Init
            Years = new TimelineCalendarRow(PeriodType.Years, Timeline);
            Quarters = new TimelineCalendarRow(PeriodType.Quarters, Timeline);
            Months = new TimelineCalendarRow(PeriodType.Months, Timeline);
            Periods = new TimelineCalendarRow(PeriodType.Periods, Timeline);
            Weeks = new TimelineCalendarRow(PeriodType.Weeks, Timeline);
            Days = new TimelineCalendarRow(PeriodType.Days, Timeline);

            // Add all calendar rows
            CalendarRows = new List<TimelineCalendarRow>();
            // This order is the top-to-bottom stacking order used by UpdatePosition and the
            // drawing order for borders, with Periods placed above Months.
            CalendarRows.AddRange(new TimelineCalendarRow[] { Years, Quarters, Periods, Months, Weeks, Days});

            // Add periods and calculate total days
            var start = Settings.Start;
            var end = Settings.End;

            // One day is added to what GetDays returns so the count includes both the start and
            // the end day.
            TotalDays = TimelineHelpers.GetDays(start, end, Settings) + 1;

            // MinValue marks that no period is open yet, so the boundary hit on the first day only
            // opens a period and does not close one.
            DateTime yearStart = DateTime.MinValue;
            DateTime quarterStart = DateTime.MinValue;
            DateTime periodStart = DateTime.MinValue;
            DateTime monthStart = DateTime.MinValue;
            DateTime weekStart = DateTime.MinValue;
            // Each period covers a half-open range from its start to the next boundary; on the
            // last day the open period of every row is closed at end plus one day so the final day
            // is included.
            for (DateTime date = start; date <= end; date = date.AddDays(1))
            {
                // Days
                Days.Periods.Add(new TimelinePeriod(PeriodType.Days, date, date.AddDays(1), this, Settings));

                // Weeks
                if (date == start || 
                    (Settings.Calendar.CalendarWeekType == CalendarWeekType.European && date.DayOfWeek == DayOfWeek.Monday) || 
                    (Settings.Calendar.CalendarWeekType == CalendarWeekType.NorthAmerican && date.DayOfWeek == DayOfWeek.Sunday) ||
                    (Settings.Calendar.CalendarWeekType == CalendarWeekType.MiddleEast && date.DayOfWeek == DayOfWeek.Saturday))
                {
                    // Weeks begin on Monday, Sunday or Saturday depending on the week type, and
                    // the range start always opens one. For a European week from a Wednesday to
                    // the next Tuesday, the first week runs Wednesday to Monday and the second
                    // Monday to Wednesday (exclusive).
                    if (weekStart != DateTime.MinValue)
                    {
                        Weeks.Periods.Add(new TimelinePeriod(PeriodType.Weeks, weekStart, date, this, Settings));
                    }
                    weekStart = date;
                }
                // When start equals end, this and the opening branch both fire on the same day,
                // giving one single-day week.
                if (date == end)
                {
                    Weeks.Periods.Add(new TimelinePeriod(PeriodType.Weeks, weekStart, date.AddDays(1), this, Settings));
                }

                // Periods
                if (date == start || date.Day == 1)
                {
                    // This row uses the same boundaries as Months (range start or day 1), so both
                    // rows get identical date ranges and differ only in their period type.
                    if (periodStart != DateTime.MinValue)
                    {
                        Periods.Periods.Add(new TimelinePeriod(PeriodType.Periods, periodStart, date, this, Settings));
                    }
                    periodStart = date;
                }
                if (date == end)
                {
                    Periods.Periods.Add(new TimelinePeriod(PeriodType.Periods, periodStart, date.AddDays(1), this, Settings));
                }
                
                // Months
                if (date == start || date.Day == 1)
                {
                    if (monthStart != DateTime.MinValue)
                    {
                        Months.Periods.Add(new TimelinePeriod(PeriodType.Months, monthStart, date, this, Settings));
                    }
                    monthStart = date;
                }
                if (date == end)
                {
                    Months.Periods.Add(new TimelinePeriod(PeriodType.Months, monthStart, date.AddDays(1), this, Settings));
                }

                // Quarters
                if (date == start || ((((date.Month - Settings.Calendar.StartMonth) % 3) == 0) && date.Day == 1))
                {
                    // A quarter opens on day 1 of any month whose distance from StartMonth is a
                    // multiple of three. With StartMonth 4, months 4, 7, 10 and 1 qualify, since 1
                    // - 4 = -3 and -3 % 3 is 0, while month 2 gives -2.
                    if (quarterStart != DateTime.MinValue)
                    {
                        Quarters.Periods.Add(new TimelinePeriod(PeriodType.Quarters, quarterStart, date, this, Settings));
                    }
                    quarterStart = date;
                }
                if (date == end)
                {
                    Quarters.Periods.Add(new TimelinePeriod(PeriodType.Quarters, quarterStart, date.AddDays(1) , this, Settings));
                }

                // Years
                if (date == start || (date.Month == Settings.Calendar.StartMonth && date.Day == 1))
                {
                    // A year opens on day 1 of the configured start month, so years follow that
                    // month instead of January whenever it differs from 1.
                    if (yearStart != DateTime.MinValue)
                    {
                        Years.Periods.Add(new TimelinePeriod(PeriodType.Years, yearStart, date, this, Settings));
                    }
                    yearStart = date;
                }
                if (date == end)
                {
                    Years.Periods.Add(new TimelinePeriod(PeriodType.Years, yearStart, date.AddDays(1), this, Settings));
                }
            }

            // Reset order of periods for RTL
            ResetPeriodsToRtl();
        }

        /// <summary>
        /// Each row acts only when the timeline is right-to-left; otherwise nothing changes.
        /// </summary>
        public void ResetPeriodsToRtl()
        {
            Years.ResetPeriodsToRtl();
            Quarters.ResetPeriodsToRtl();
            Months.ResetPeriodsToRtl();
            Periods.ResetPeriodsToRtl();
            Weeks.ResetPeriodsToRtl();
            Days.ResetPeriodsToRtl();
        }

        /// <summary>
        /// Checks against the configured visibility, not row.Visible, so a row that overflowed
        /// earlier is measured again, since CheckRow clears its overflow flag first.
        /// </summary>
        public void CheckRows()
        {
            // Calc height and overflow
            foreach (var row in CalendarRows)
            {
                if (Timeline.Settings.Calendar.Rows[row.PeriodType].Visible)
                {
                    row.CheckRow();
                }
            }
        }

        public void UpdateSize()
        {
            foreach (var row in CalendarRows.Where(r => r.Visible))
            {
                // Only rows that are shown and not overflowed get new sizes.
                row.UpdateSize();
            }
        }

        public void UpdatePosition()
        {
            // Rows are stacked from the timeline top in list order, and hidden or overflowed rows
            // are skipped, so the next row moves up into their place.
            float top = Timeline.Top;
            foreach (var row in CalendarRows.Where(r => r.Visible))
            {
                // Top must be set before the row positions its periods, because each period is
                // placed from this value.
                row.Top = top;
                top += row.Height;
                row.UpdatePosition();
            }
        }

        public void UpdateLabels()
        {
            foreach(var row in CalendarRows.Where(r => r.Visible))
            {
                row.UpdateLabels();
            }
        }

        public void UpdateShapes()
        {
            Timeline.BackupAndRestoreDefaultShapes(() => {
                foreach (var row in CalendarRows)
                {
                    // Rows switched off or overflowed lose their period shapes here, so they stay
                    // off the slide until a later pass finds them visible again.
                    if (row.Visible)
                    {
                        row.UpdateShapes();
                    }
                    else
                    {
                        row.DeleteShapes();
                    }
                }
            });
        }

        /// <summary>
        /// Adds new line shapes for the outer and inner calendar borders. In right-to-left mode the
        /// layout's right border is drawn on the physical left and its left border on the physical
        /// right.
        /// </summary>
        public void UpdateBorders()
        {
            // Left border
            XmlElement xLeftBorder = (!Timeline.Settings.Rtl) ? Timeline.Layout.GetCalendarBorder(BorderType.Left, (PeriodType)0, SeparatorsType.Auto) : Timeline.Layout.GetCalendarBorder(BorderType.Right, (PeriodType)0, SeparatorsType.Auto);
            if (xLeftBorder != null)
            {
                float offsetStart = Timeline.Layout.GetOffset(xLeftBorder, 1);
                float offsetEnd = Timeline.Layout.GetOffset(xLeftBorder, 2);
                // Runs from the timeline top down to the bottom of the visible rows, inset by the
                // two offsets: Top 100, Height 40, offsets 2 and 3 give a line from 102 to 137.
                Shape leftBorder = Timeline.AddLine(Left, Timeline.Top + offsetStart, Left, Timeline.Top + Height - offsetEnd, true);
                TimelineFormatHelpers.FormatElement(leftBorder, xLeftBorder, 0, 0);
                leftBorder.Name = "rendavo_left_calendarborder";
            }

            // Right border
            XmlElement xRightBorder = (!Timeline.Settings.Rtl) ? Timeline.Layout.GetCalendarBorder(BorderType.Right, (PeriodType)0, SeparatorsType.Auto) : Timeline.Layout.GetCalendarBorder(BorderType.Left, (PeriodType)0, SeparatorsType.Auto);
            if (xRightBorder != null)
            {
                float offsetStart = Timeline.Layout.GetOffset(xRightBorder, 1);
                float offsetEnd = Timeline.Layout.GetOffset(xRightBorder, 2);
                // The right edge is the calendar column's left plus its width.
                Shape rightBorder = Timeline.AddLine(Left + Timeline.CalendarColumn.Width, Timeline.Top + offsetStart, Left + Timeline.CalendarColumn.Width, Timeline.Top + Height - offsetEnd, true);
                TimelineFormatHelpers.FormatElement(rightBorder, xRightBorder, 0, 0);
                rightBorder.Name = "rendavo_right_calendarborder";
            }

            // Get visible calendar separators
            var visibleSeparators = Timeline.GetVisibleSeparators();

            // Calendar rows
            foreach (var row in VisibleCalendarRows)
            {
                // Top border
                XmlElement xTopBorder = Timeline.Layout.GetCalendarBorder(BorderType.Top, row.PeriodType, visibleSeparators);
                // A top border is drawn only above the first visible row, at that row's top.
                if (xTopBorder != null && row == VisibleCalendarRows.First())
                {
                    float offsetStart = Timeline.Layout.GetOffset(xTopBorder, 1);
                    float offsetEnd = Timeline.Layout.GetOffset(xTopBorder, 2);
                    Shape topBorder = Timeline.AddLine(Left + offsetStart, row.Top, Left + Timeline.CalendarColumn.Width - offsetEnd, row.Top, true);
                    TimelineFormatHelpers.FormatElement(topBorder, xTopBorder, 0, 0);
                    topBorder.Name = "rendavo_top_calendarborder";
                }

                // Vertical inner borders
                XmlElement xVIBorder = Timeline.Layout.GetCalendarBorder(BorderType.InnerVertical, row.PeriodType, visibleSeparators);
                if (xVIBorder != null)
                {
                    float offsetStart = Timeline.Layout.GetOffset(xVIBorder, 1);
                    float offsetEnd = Timeline.Layout.GetOffset(xVIBorder, 2);
                    foreach (var period in row.VisiblePeriods)
                    {
                        // A line goes at the left edge of each visible period except the first, so
                        // n periods give n - 1 lines. This reads period.Shape, so UpdateShapes and
                        // positioning must have run.
                        if (period != row.VisiblePeriods.First())
                        {
                            float x = period.Shape.Left;
                            Shape vBorder = Timeline.AddLine(x, row.Top + offsetStart, x, row.Top + row.Height - offsetEnd, true);
                            TimelineFormatHelpers.FormatElement(vBorder, xVIBorder, 0, 0);
                            vBorder.Name = "rendavo_vertical_calendarborder";
                        }
                    }
                }

                // Horizontal inner borders
                XmlElement xHIBorder = Timeline.Layout.GetCalendarBorder(BorderType.InnerHorizontal, row.PeriodType, visibleSeparators);
                // Inner horizontal lines go at the top of every row after the first, so they sit
                // between adjacent rows.
                if (xHIBorder != null && row != VisibleCalendarRows.First())
                {
                    float offsetStart = Timeline.Layout.GetOffset(xHIBorder, 1);
                    float offsetEnd = Timeline.Layout.GetOffset(xHIBorder, 2);
                    Shape hBorder = Timeline.AddLine(Left + offsetStart, row.Top, Left + Timeline.CalendarColumn.Width - offsetEnd, row.Top, true);
                    TimelineFormatHelpers.FormatElement(hBorder, xHIBorder, 0, 0);
                    hBorder.Name = "rendavo_horizontal_calendarborder";
                }

                // Bottom border
                XmlElement xBottomBorder = Timeline.Layout.GetCalendarBorder(BorderType.Bottom, row.PeriodType, visibleSeparators);
                // Only the last visible row gets a bottom border, drawn at that row's bottom edge.
                if (xBottomBorder != null && row == VisibleCalendarRows.Last())
                {
                    float offsetStart = Timeline.Layout.GetOffset(xBottomBorder, 1);
                    float offsetEnd = Timeline.Layout.GetOffset(xBottomBorder, 2);
                    Shape bottomBorder = Timeline.AddLine(Left + offsetStart, row.Top + row.Height, Left + Timeline.CalendarColumn.Width - offsetEnd, row.Top + row.Height, true);
                    TimelineFormatHelpers.FormatElement(bottomBorder, xBottomBorder, 0, 0);
                    bottomBorder.Name = "rendavo_bottom_calendarborder";
                }
            }
        }

        /// <summary>
        /// Draws only the bottom border, at the calendar's Bottom, which can be lower than the last
        /// row when the heading is taller. No line is drawn when no row is visible, and at most one
        /// is drawn.
        /// </summary>
        public void UpdateBottomBorder()
        {
            XmlElement xBottomBorder = Timeline.Layout.GetCalendarBorder(BorderType.Bottom, (PeriodType)0, SeparatorsType.Auto);

            // Calendar rows
            foreach (var row in VisibleCalendarRows)
            {
                if (xBottomBorder != null && row == VisibleCalendarRows.Last())
                {
                    float offsetStart = Timeline.Layout.GetOffset(xBottomBorder, 1);
                    float offsetEnd = Timeline.Layout.GetOffset(xBottomBorder, 2);
                    Shape bottomBorder = Timeline.AddLine(Left + offsetStart, Bottom, Left + Timeline.CalendarColumn.Width - offsetEnd, Bottom, true);
                    TimelineFormatHelpers.FormatElement(bottomBorder, xBottomBorder, 0, 0);
                    bottomBorder.Name = "rendavo_bottom_calendarborder";
                }
            }
        }

        /// <summary>
        /// The order matters: CheckRows sets heights and overflow, which change which rows
        /// UpdateShapes treats as visible, and sizes and positions need the shapes to exist.
        /// </summary>
        public void Update()
        {
            // Update periods
            UpdatePeriods();

            // Set rows to visible or overflow
            CheckRows();

            // Update shapes
            UpdateShapes();

            // Update labels
            UpdateLabels();

            // Update size
            UpdateSize();

            // Update position
            UpdatePosition();
        }

        public void ReleaseComObjects()
        {
            // Hands release of COM references down to each row and then to each period.
            foreach (var row in CalendarRows)
            {
                row.ReleaseComObjects();
            }
        }

        public void FindShapes()
        {
        }

        // Move, Resize
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public DateTime StartEnter { get; set; }
        public DateTime EndEnter { get; set; }
        public bool IsMove { get; set; }
        public DragType DragType { get; set; }

        /// <summary>
        /// Resets the drag state to the range currently stored in settings and clears any move or
        /// drag in progress.
        /// </summary>
        public void SetStartEndPosition()
        {
            // Reset start and end date
            this.Start = Settings.Start;
            this.End = Settings.End;
            this.StartEnter = Settings.Start;
            this.EndEnter = Settings.End;

            // Reset move
            this.IsMove = false;
            this.DragType = DragType.None;
        }
    }

    /// <summary>
    /// Holds a border's layout XML element together with its border type, period type and linked
    /// flag, all set once in the constructor.
    /// </summary>
    public class TimelineCalendarBorder
    {
        public XmlElement XmlElement { get; private set; }
        public BorderType BorderType { get; private set; }
        public PeriodType PeriodType { get; private set; }
        public bool Linked { get; private set; }
        public TimelineCalendarBorder(XmlElement xBorder, BorderType type, PeriodType periodType, bool linked)
        {
            XmlElement = xBorder;
            BorderType = type;
            PeriodType = periodType;
            Linked = linked;
        }
    }

    /// <summary>
    /// One calendar row. Its height, overflow and visibility are read from and written to settings
    /// under its period type, so two row objects of the same type share these values.
    /// </summary>
    public class TimelineCalendarRow
    {
        public List<TimelinePeriod> Periods { get; set; }
        public List<TimelinePeriod> VisiblePeriods => Periods.Where(p => p.Visible).ToList();
        public PeriodType PeriodType { get; private set; }

        public float Top { get; set; }
        public float Height
        {
            get => settings.Calendar.Rows[this.PeriodType].Height;
            set => settings.Calendar.Rows[this.PeriodType].Height = value;
        }
        public bool Overflow
        {
            get => settings.Calendar.Rows[this.PeriodType].Overflow;
            set => settings.Calendar.Rows[this.PeriodType].Overflow = value;
        }
        public float Bottom => Top + Height;
        /// <summary>
        /// A row counts as visible only when it is switched on in settings and did not overflow
        /// during the last CheckRow.
        /// </summary>
        public bool Visible => settings.Calendar.Rows[this.PeriodType].Visible && !Overflow;

        private Timeline timeline;
        private TimelineSettings settings;

        public TimelineCalendarRow(PeriodType type, Timeline timeline)
        {
            this.timeline = timeline;
            this.settings = timeline.Settings;

            Periods = new List<TimelinePeriod>();

            this.PeriodType = type;
        }

        public void UpdateLabels()
        {
            foreach (var period in Periods.Where(p => p.Visible))
            {
                period.UpdateLabel();
            }
        }

        public void UpdatePosition()
        {
            foreach (var period in Periods.Where(p => p.Visible))
            {
                period.UpdatePosition(Top);
            }
        }

        public void UpdateSize()
        {
            foreach (var period in Periods.Where(p => p.Visible))
            {
                period.UpdateSize(Height);
            }
        }

        /// <summary>
        /// Measures the row's labels with a temporary shape to set the row height and period
        /// formats, and flags the row as overflowed when a label does not fit. It needs an active
        /// PowerPoint window with a slide selected.
        /// </summary>
        public void CheckRow()
        {
            // Reset height
            Height = 0;
            Overflow = false;

            // Create empty shape
            var iShape = 0;
            float fontSize = settings.Calendar.Rows[this.PeriodType].FontSize;
            var window = PowerPointHelpers.PptApp.ActiveWindow;
            var selection = window.Selection;
            var slideRange = selection.SlideRange;
            var slide = slideRange[1];
            var shapes = slide.Shapes;
            // The 1x1 probe rectangle is placed off the slide at -100, -100 on the first slide of
            // the current selection and is deleted at the end.
            var shape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, -100, -100, 1, 1);
            LineFormat line = shape.Line;
            line.Visible = MsoTriState.msoTrue;
            var textFrame = shape.TextFrame2;
            var textRange = textFrame.TextRange;
            textRange.Delete();

            // Add text
            textRange.Text = "e";
            // The probe is given the row's layout formatting and font size so its measured size
            // matches the real period shapes.
            var xRow = timeline.Layout.GetCalendarRow(this.PeriodType);
            TimelineFormatHelpers.FormatElement(shape, xRow, fontSize, fontSize);

            // Sizing the shape to its text with no word wrap makes the probe's width equal to a
            // single-line label width.
            if (textFrame.AutoSize != MsoAutoSize.msoAutoSizeShapeToFitText)
            {
                textFrame.AutoSize = MsoAutoSize.msoAutoSizeShapeToFitText;
            }
            if (textFrame.WordWrap != MsoTriState.msoFalse)
            {
                textFrame.WordWrap = MsoTriState.msoFalse;
            }

            var font = textRange.Font;
            if (font.Size != fontSize) { font.Size = (float)fontSize; }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(font);

            // Check period and calculate height
            var visiblePeriods = Periods.Where(p => p.Visible).ToList();

            // Tracks the largest format value tried by any interior period, so all interior
            // periods can be set to one shared format afterwards.
            FormatType minFormat = FormatType.Auto;
            foreach (var period in visiblePeriods)
            {
                // In Auto mode each candidate format is tried in order until the label fits; a
                // period with no candidate formats is measured once with its current label.
                if (settings.Calendar.Rows[this.PeriodType].Format == FormatType.Auto && period.AutoFormats.Length > 0)
                {
                    bool overflow = true;
                    foreach (FormatType formatType in period.AutoFormats)
                    {
                        // Set to current format type
                        period.Format = formatType;
                        // Only interior periods raise the shared format; the first and last
                        // periods are clipped by the range start and end and may be shorter.
                        if (formatType > minFormat && iShape > 0 && (iShape < visiblePeriods.Count-1))
                        {
                            minFormat = formatType;
                        }

                        // The text is rewritten only when the label changes, which avoids extra
                        // COM text updates.
                        if (textRange.Text != period.Label)
                        {
                            textRange.Delete();
                            textRange.Text = period.Label;
                        }

                        SizeF size = new SizeF(shape.Width, shape.Height);
                        if (size.Height > Height)
                        {
                            Height = size.Height;
                        }

                        // Period width is a fraction of the calendar column: 0.1 of a 600-point
                        // column gives 60 points, so a 45-point label fits and the loop stops.
                        if (period.Width * (timeline.CalendarColumn.Width) >= size.Width)
                        {
                            overflow = false;
                            break;
                        }
                    }

                    period.Overflow = overflow;
                }
                else
                {
                    textRange.Delete();
                    textRange.Text = period.Label;

                    SizeF size = new SizeF(shape.Width, shape.Height);
                    if (size.Height > Height)
                    {
                        Height = size.Height;
                    }
                    period.Overflow = period.Width * (timeline.CalendarColumn.Width) < size.Width;
                }

                // Only an overflowing interior period hides the whole row; when that happens the
                // loop stops and the remaining periods are not measured.
                if (iShape > 0 && (iShape < visiblePeriods.Count-1) && period.Overflow)
                {
                    Overflow = true;
                    break;
                }

                // Increment counter
                iShape++;
            }

            // Force same format on all periods
            if (!Overflow && minFormat != FormatType.Auto)
            {
                // Indexes 1 to Count - 2 cover only the interior periods, so the first and last
                // periods keep the format chosen for them.
                for (int i = 1; i < visiblePeriods.Count-1; i++)
                {
                    visiblePeriods[i].Format = minFormat;
                }
            }

            // Release shape
            System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
            // COM references are released roughly in reverse order of how they were taken, and the
            // probe shape is deleted and released along the way.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
            TimelineWizard.DeleteAndReleaseShape(shape);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(slideRange);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
        }

        public void UpdateShapes()
        {
            // Default shapes
            float fontSize = settings.Calendar.Rows[this.PeriodType].FontSize;

            var xRow = timeline.Layout.GetCalendarRow(this.PeriodType);
            // The default shape is formatted from the row's layout before any period shapes are
            // added.
            TimelineFormatHelpers.FormatDefaultShape(xRow, fontSize, fontSize);
            foreach (var period in Periods)
            {
                if (period.Visible)
                {
                    // Add shape if not exists
                    if (period.Shape == null)
                    {
                        // A shape is created only once per period and reused later; its name
                        // includes the period's Id.
                        period.Shape = timeline.AddShape(MsoAutoShapeType.msoShapeRectangle, false);
                        period.Shape.Name = "rendavo_period_" + period.Id;
                    }
                }
                else
                {
                    // Delete shape
                    period.DeleteShape();
                }
            }
        }

        /// <summary>
        /// Reverses the period order and mirrors each period within the 0 to 1 span: Left 0.2 and
        /// Right 0.5 become Left 0.5 and Right 0.8. Calling it again restores the left-to-right
        /// order.
        /// </summary>
        public void ResetPeriodsToRtl()
        {
            if (timeline.Settings.Rtl)
            {
                // Revert periods
                Periods = Periods.AsEnumerable().Reverse().ToList();

                foreach (var period in Periods)
                {
                    float width = period.Right - period.Left;
                    period.Right = 1 - period.Left;
                    period.Left = period.Right - width;
                }
            }
        }

        /// <summary>
        /// Deletes every period's shape, whether the period is visible or not.
        /// </summary>
        public void DeleteShapes()
        {
            foreach (var period in Periods)
            {
                period.DeleteShape();
            }
        }

        public void ReleaseComObjects()
        {
            foreach (var period in Periods)
            {
                period.ReleaseComObjects();
            }
        }

        public void FindShapes()
        {

        }
    }
}
