using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace telteZo.Modules.TimelineWizard
{
    /// <summary>
    /// One period of a calendar row, from Start up to End (exclusive). Left and Right are its
    /// edges as fractions (0..1) of the calendar column.
    /// </summary>
    public class TimelinePeriod
    {
        public PeriodType Type { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
        public float Left { get; set; }
        public float Right { get; set; }
        public float Width => Right - Left;
        public bool Overflow { get; set; }
        /// <summary>
        /// A period of zero or negative width, or one flagged Overflow, is not shown.
        /// </summary>
        public bool Visible => Width > 0 && !Overflow;
        public Shape Shape { get; set; }
        /// <summary>
        /// Type number, underscore, start date as yyyyMMdd; a period of type value 2 starting 1
        /// April 2024 gets "2_20240401".
        /// </summary>
        public string Id => ((int)Type).ToString() + "_" + Start.ToString("yyyyMMdd");

        /// <summary>
        /// The format the label is written in; with the row's format Auto, CheckRow tries the
        /// AutoFormats in turn.
        /// </summary>
        public FormatType Format { get; set; }

        public FormatType[] AutoFormats
        {
            get
            {
                switch (Type)
                {
                    case PeriodType.Months:
                        return new[] { FormatType.TextLong, FormatType.TextMedium, FormatType.TextShort };
                    case PeriodType.Quarters:
                        return new[] { FormatType.NumericShort, FormatType.TextShort };
                    default:
                        return new[] { FormatType.NumericLong, FormatType.NumericShort };
                }
            }
        }

        private TimelineCalendar calendar;
        private TimelineSettings settings;

        public TimelinePeriod(PeriodType type, DateTime start, DateTime end, TimelineCalendar calendar, TimelineSettings settings)
        {
            Type = type;
            Start = start;
            End = end;
            this.calendar = calendar;
            this.settings = settings;

            // The float cast keeps the division from being integer division. With TotalDays 365
            // and a start 73 days after settings.Start, Left is 0.2.
            Left = (float)TimelineHelpers.GetDays(settings.Start, start, settings) / calendar.TotalDays;
            Right = (float)TimelineHelpers.GetDays(settings.Start, end, settings) / calendar.TotalDays;

            Format = settings.Calendar.Rows[type].Format;
            if (Format == FormatType.Auto)
                Format = AutoFormats[0];
        }

        public string Label
        {
            get
            {
                string prefix = settings.Calendar.Rows[Type].Prefix;
                int startMonth = settings.Calendar.StartMonth;
                // Months counted from the first month of the (fiscal) year, 0 based.
                int monthInYear = (Start.Month - startMonth + 12) % 12;

                switch (Type)
                {
                    case PeriodType.Years:
                        // A fiscal year that does not begin in January is named by the calendar
                        // year it ends in, unless it is named by the year it starts in.
                        int year = Start.Year;
                        // With startMonth 4, a period starting April 2023 is labelled 2024; with
                        // StartMonthLastYear set, one starting February 2024 is labelled 2023.
                        if (startMonth > 1 && Start.Month >= startMonth && !settings.Calendar.StartMonthLastYear)
                            year++;
                        else if (startMonth > 1 && Start.Month < startMonth && settings.Calendar.StartMonthLastYear)
                            year--;
                        return TimelineHelpers.FormatYear(year, Format, prefix);
                    case PeriodType.Quarters:
                        // With a fiscal year starting in April (startMonth 4), February gives
                        // monthInYear (2 - 4 + 12) % 12 = 10, so quarter 10 / 3 + 1 = 4.
                        return TimelineHelpers.FormatQuarter(monthInYear / 3 + 1, Format, prefix);
                    case PeriodType.Periods:
                        return TimelineHelpers.FormatPeriod(monthInYear + 1, Format, prefix);
                    case PeriodType.Months:
                        return TimelineHelpers.FormatMonth(Start.Month, Format, settings.CultureInfo);
                    case PeriodType.Weeks:
                        return TimelineHelpers.FormatWeek(GetWeek(), Format, prefix);
                    default:
                        return TimelineHelpers.FormatDay(Start, Format, settings.CultureInfo);
                }
            }
        }

        /// <summary>
        /// Week numbers from the invariant calendar. North American weeks start on Sunday and
        /// Middle East weeks on Saturday, with week 1 holding 1 January. Otherwise weeks start on
        /// Monday and week 1 is the first with four days in the new year.
        /// </summary>
        private int GetWeek()
        {
            switch (settings.Calendar.CalendarWeekType)
            {
                case CalendarWeekType.NorthAmerican:
                    return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(Start, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
                case CalendarWeekType.MiddleEast:
                    return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(Start, CalendarWeekRule.FirstDay, DayOfWeek.Saturday);
                default:
                    return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(Start, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
            }
        }

        public void UpdateLabel()
        {
            if (Shape == null)
                return;
            TextFrame2 textFrame = Shape.TextFrame2;
            Microsoft.Office.Core.TextRange2 textRange = textFrame.TextRange;
            // The text is written only when it differs from the label, so an unchanged label is
            // left as it is.
            if (textRange.Text != Label)
                textRange.Text = Label;
            // The text range and frame are released here, while the Shape itself stays held.
            Marshal.ReleaseComObject(textRange);
            Marshal.ReleaseComObject(textFrame);
        }

        public void UpdatePosition(float top)
        {
            if (Shape == null)
                return;
            // Left is a fraction of the column, so it is scaled to points. Left 0.25, column width
            // 400 and calendar.Left 100 give 200.
            Shape.Left = calendar.Left + Left * calendar.Timeline.CalendarColumn.Width;
            Shape.Top = top;
        }

        public void UpdateSize(float height)
        {
            if (Shape == null)
                return;
            Shape.Width = Width * calendar.Timeline.CalendarColumn.Width;
            Shape.Height = height;
        }

        public void DeleteShape()
        {
            TimelineWizard.DeleteAndReleaseShape(Shape);
            // Clearing Shape makes the later Update calls return early.
            Shape = null;
        }

        /// <summary>
        /// Releases the COM reference without deleting the shape from the slide.
        /// </summary>
        public void ReleaseComObjects()
        {
            if (Shape != null)
            {
                Marshal.ReleaseComObject(Shape);
                Shape = null;
            }
        }
    }
}
