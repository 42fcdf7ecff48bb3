/*
 * Static helpers for the timeline wizard. They format calendar labels for a culture, classify
 * dates as weekend, holiday or period start, and do day arithmetic that skips weekend days only
 * when the calendar's weekend format is Normal. Other helpers convert slide point coordinates in
 * the active PowerPoint document window to screen pixels. These are used to place dialogs, size
 * labels and turn a pixel position into a milestone start date. Each helper that fetches the
 * active window releases that COM reference once its pixel values are read. Brace contour geometry
 * and color list lookups support drawing and styling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using telteZo.Modules.TimelineWizard.Settings;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace telteZo.Modules.TimelineWizard
{
    public static class TimelineHelpers
    {
        public const string TIMELINEWIZARD_XML = "ProjectPlan.xml";

        public const string TIMELINE_WIZARD_TAG = "rendavo_timeline";
        public const string TIMELINE_WIZARD_WIDTH_TAG = "rendavo_timeline_width";
        public const string TIMELINE_WIZARD_HEIGHT_TAG = "rendavo_timeline_height";
        public const string TIMELINE_WIZARD_STYLE_ID_TAG = "rendavo_timeline_style_id";
        public const string TIMELINE_WIZARD_STYLE_NAME_TAG = "rendavo_timeline_style_name";
        public const string TIMELINE_WIZARD_STYLE_KEEP_TAG = "rendavo_timeline_style_keep";

        public const string TIMELINE_MIN_DATETIME = "0001-01-01";
        public const int TIMELINE_MIN_WIDTH = 400;
        public const int TIMELINE_MIN_HEIGHT = 150;
        public const int CALENDAR_COLUMN_MIN_WIDTH = 100;
        public const int OFFSET_TIMELINE = 20;
        public const int MIN_DISTANCE = 4;
        public const int OFFSET_RIGHT = 20;

        public const string SHORT_TEXT = "[...]";

        /// <summary>
        /// Scales a value by the active window's zoom through UiHelpers.Zoom. If anything fails,
        /// such as there being no active window, the input is returned unchanged. The finally block
        /// still releases the window reference even when the catch returns early.
        /// </summary>
        public static int Zoom(int value)
        {
            int width = value;
            DocumentWindow wnd = null;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                width = UiHelpers.Zoom(value, wnd.HWND);
            }
            catch
            {
                return value;
            }
            finally
            {
                if (wnd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wnd);
                }
            }

            return width;
        }

        public static SizeF CalculateTextSize(string text, float fontSize)
        {
            SizeF size = new SizeF();

            return size;
        }

        public static SizeF CalculateFormattedTextSize(string html, float fontSize)
        {
            SizeF size = new SizeF();

            return size;
        }

        /// <summary>
        /// NumericShort keeps only the last two digits with no padding, so 2024 gives "24" and 2005
        /// gives "5". Any other format type returns an empty string and drops the prefix as well.
        /// </summary>
        public static string FormatYear(int year, FormatType type, string prefix = "")
        {
            if (type == FormatType.NumericLong)
            {
                return prefix + year.ToString();
            }
            else if (type == FormatType.NumericShort)
            {
                return prefix + (year % 100).ToString();
            }

            return "";
        }

        /// <summary>
        /// TextShort writes the quarter as a Roman numeral through FormatHelpers.ToRoman, and
        /// NumericShort as plain digits. Other types give an empty string.
        /// </summary>
        public static string FormatQuarter(int quarter, FormatType type, string prefix = "")
        {
            switch (type)
            {
                case FormatType.TextShort:
                    return prefix + FormatHelpers.ToRoman(quarter);
                case FormatType.NumericShort:
                    return prefix + quarter.ToString();
                default:
                    return "";
            }
        }

        /// <summary>
        /// D2 pads to two digits (3 becomes "03"). D1 adds no padding, so 3 stays "3" and 12 stays
        /// "12".
        /// </summary>
        public static string FormatPeriod(int month, FormatType type, string prefix = "")
        {
            switch (type)
            {
                case FormatType.NumericLong:
                    return prefix + month.ToString("D2");
                case FormatType.NumericShort:
                    return prefix + month.ToString("D1");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Names come from the culture's DateTimeFormatInfo and are title-cased with the same
        /// culture. GetMonthName throws for months outside 1 to 13. TextShort takes the first
        /// character of the full name, so January in en-US gives "J". Unlike the other label
        /// formatters, this one takes no prefix.
        /// </summary>
        public static string FormatMonth(int month, FormatType type, CultureInfo info)
        {
            DateTimeFormatInfo df = info.DateTimeFormat;
            switch (type)
            {
                case FormatType.TextLong:
                    return ToTitleCase(df.GetMonthName(month), info);
                case FormatType.TextMedium:
                    return ToTitleCase(df.GetAbbreviatedMonthName(month), info);
                case FormatType.TextShort:
                    return ToTitleCase(df.GetMonthName(month).Substring(0, 1), info);
                case FormatType.NumericLong:
                    return month.ToString("D2");
                case FormatType.NumericShort:
                    return month.ToString("D1");
                default:
                    return "";
            }
        }

        public static string FormatWeek(int week, FormatType type, string prefix = "")
        {
            if (type == FormatType.NumericLong)
            {
                return prefix + week.ToString("D2");
            }
            else if (type == FormatType.NumericShort)
            {
                return prefix + week.ToString();
            }

            return "";
        }

        /// <summary>
        /// Text forms are built from the weekday of the date and numeric forms from the day of the
        /// month. TextShort is the first character of the abbreviated day name, so a Tuesday in
        /// en-US gives "T".
        /// </summary>
        public static string FormatDay(DateTime date, FormatType type, CultureInfo info)
        {
            DateTimeFormatInfo df = info.DateTimeFormat;
            switch (type)
            {
                case FormatType.TextLong:
                    return ToTitleCase(df.GetDayName(date.DayOfWeek), info);
                case FormatType.TextMedium:
                    return ToTitleCase(df.GetAbbreviatedDayName(date.DayOfWeek), info);
                case FormatType.TextShort:
                    return ToTitleCase(df.GetAbbreviatedDayName(date.DayOfWeek).Substring(0, 1), info);
                case FormatType.NumericLong:
                    return date.Day.ToString("D2");
                case FormatType.NumericShort:
                    return date.Day.ToString("D1");
                default:
                    return "";
            }
        }

        /// <summary>
        /// The weekend list is rebuilt from the flags on every call, so loops over many dates
        /// repeat that work per date.
        /// </summary>
        public static bool IsWeekend(DateTime date, WeekendDays value)
        {
            List<DayOfWeek> days = GetWeekendDaysList(value);
            return days.Contains(date.DayOfWeek);
        }

        /// <summary>
        /// Each node is cast to XmlElement, so the list must hold only elements. Each date
        /// attribute is parsed by FileHelpers.ToDateTime and compared with ==, so a match needs
        /// equal time parts as well. An empty list gives false.
        /// </summary>
        public static bool IsHoliday(DateTime date, XmlNodeList xHolidays)
        {
            foreach (XmlElement xHoliday in xHolidays)
            {
                if (FileHelpers.ToDateTime(xHoliday.GetAttribute("date")) == date)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any week type not listed is never a week start, so every date returns false for it.
        /// </summary>
        public static bool IsWeekStart(DateTime date, CalendarWeekType type)
        {
            switch (type)
            {
                case CalendarWeekType.European:
                    return date.DayOfWeek == DayOfWeek.Monday;
                case CalendarWeekType.MiddleEast:
                    return date.DayOfWeek == DayOfWeek.Saturday;
                case CalendarWeekType.NorthAmerican:
                    return date.DayOfWeek == DayOfWeek.Sunday;
                default:
                    return false;
            }
        }

        public static bool IsMonthStart(DateTime date)
        {
            return date.Day == 1;
        }

        /// <summary>
        /// The start month anchors the quarters. With startMonth 4, the first days of April, July,
        /// October and January qualify. For January, C# % keeps the dividend's sign, and (1 - 4) %
        /// 3 is 0, so it still matches.
        /// </summary>
        public static bool IsQuarterStart(DateTime date, int startMonth)
        {
            return IsMonthStart(date) && (date.Month - startMonth) % 3 == 0;
        }

        /// <summary>
        /// The year starts on the first day of the configured start month, not necessarily January
        /// 1.
        /// </summary>
        public static bool IsYearStart(DateTime date, int startMonth)
        {
            return IsMonthStart(date) && date.Month == startMonth;
        }

        /// <summary>
        /// TextInfo.ToTitleCase leaves words that are entirely uppercase unchanged and follows the
        /// given culture's casing rules.
        /// </summary>
        public static string ToTitleCase(string text, CultureInfo info)
        {
            TextInfo myTI = info.TextInfo;
            return myTI.ToTitleCase(text);
        }

        public static int WorkingDays(DateTime start, DateTime end, TimelineSettings settings)
        {
            // Both ends are counted: a start and end on the same date give one day. Each date is
            // checked for weekend and for holiday, and a holiday that falls on a weekend day is
            // only counted as a weekend day.
            int days = ((TimeSpan)(end - start)).Days + 1;
            DateTime day = start;
            int weekendCount = 0;

            for (int i = 0; i < days; i++)
            {
                if (IsWeekend(day, settings.Calendar.WeekendDays))
                {
                    weekendCount++;
                }

                day = day.AddDays(1);
            }

            int holidayCount = 0;

            if (settings.Calendar.HolidaysShow)
            {
                // Holidays are the "holiday" children of the calendar's Holidays node. They are
                // subtracted only when HolidaysShow is set, so when it is off, holidays count as
                // working days.
                XmlNodeList xHolidays = settings.Calendar.Holidays.SelectNodes("holiday");

                day = start;

                for (int i = 0; i < days; i++)
                {
                    if (!IsWeekend(day, settings.Calendar.WeekendDays) && IsHoliday(day, xHolidays))
                    {
                        holidayCount++;
                    }

                    day = day.AddDays(1);
                }
            }

            // Example with a Saturday and Sunday weekend and no holidays: Friday to Monday spans 4
            // days and 2 of them are weekend days, so the result is 2.
            return days - weekendCount - holidayCount;
        }

        /// <summary>
        /// Unlike WorkingDays, the span excludes the end date: it is end minus start in whole days.
        /// In Normal weekend format, CountDayOfWeek subtracts each weekend weekday over the
        /// inclusive range. Example with a Saturday and Sunday weekend: Friday to Monday gives 3
        /// days, minus one Saturday and one Sunday, which is 1.
        /// </summary>
        public static int GetDays(DateTime start, DateTime end, TimelineSettings settings)
        {
            WeekendDays weekend = settings.Calendar.WeekendDays;
            WeekendFormatType format = settings.Calendar.WeekendFormatType;

            int days = ((TimeSpan)(end - start)).Days;

            if (format != WeekendFormatType.Normal)
            {
                return days;
            }

            List<DayOfWeek> wdays = GetWeekendDaysList(weekend);

            foreach (DayOfWeek wday in wdays)
            {
                days -= CountDayOfWeek(wday, start, end);
            }

            return days;
        }

        /// <summary>
        /// Outside Normal weekend format, this is plain calendar addition. In Normal format it
        /// steps one date at a time in the sign's direction and counts only non-weekend dates until
        /// it has counted abs(visibleDays) of them. Skipped weekend dates still add to totalDays.
        /// Example with a Saturday and Sunday weekend: Friday plus 1 passes Saturday and Sunday and
        /// lands on Monday, so totalDays is 3. With zero the loop never runs and start comes back.
        /// </summary>
        public static DateTime AddDays(DateTime start, int visibleDays, TimelineSettings settings)
        {
            WeekendDays weekend = settings.Calendar.WeekendDays;
            WeekendFormatType format = settings.Calendar.WeekendFormatType;

            DateTime end = start.AddDays(visibleDays);

            if (format != WeekendFormatType.Normal)
            {
                return end;
            }

            int totalDays = 0;
            int days = 0;
            int add = visibleDays > 0 ? 1 : -1;
            end = start;

            while (days < Math.Abs(visibleDays))
            {
                end = end.AddDays(add);

                if (!IsWeekend(end, weekend))
                {
                    days++;
                }

                totalDays++;

            }

            return start.AddDays(totalDays * add);
        }

        /// <summary>
        /// Counts how often a weekday falls in the range from start to end with both dates
        /// included. Each whole week holds one. The leftover remainder days, counted back from end,
        /// hold one more when the weekday lies at most remainder days before end. Example: Friday
        /// to Monday for Saturday gives 3 days, 0 weeks and remainder 3. Saturday is 2 days before
        /// Monday, so the count is 1.
        /// </summary>
        private static int CountDayOfWeek(DayOfWeek day, DateTime start, DateTime end)
        {
            int days = ((TimeSpan)(end - start)).Days;
            int weeks = days / 7;
            int remainder = days % 7;
            int diff = (int)end.DayOfWeek - (int)day;

            // Wraps the weekday difference into the range 0 to 6, so it measures how many days
            // back from end the weekday lies.
            if (diff < 0)
            {
                diff += 7;
            }
            if (remainder >= diff)
            {
                weeks++;
            }

            return weeks;
        }

        /// <summary>
        /// Any month number not listed returns 31, including values outside 1 to 12. February
        /// returns 29 whenever the year divides by 4.
        /// </summary>
        public static int MaxDaysInMonat(int month, int yearh)
        {
            int days = 31;
            switch (month)
            {
                case 2:
                    days = yearh % 4 == 0 ? 29 : 28;
                    break;
                case 4:
                case 6:
                case 9:
                case 11:
                    days = 30;
                    break;
            }

            return days;
        }

        /// <summary>
        /// The shape's left and top, in points, become the dialog's anchor.
        /// </summary>
        public static Point GetDialogLocation(Shape shape, XtraForm form)
        {
            return GetDialogLocation(shape.Left, shape.Top, form);
        }

        /// <summary>
        /// Converts the anchor from points to screen pixels and then clamps the form inside the
        /// slide canvas. The left edge is moved right to the canvas left, the right side is pulled
        /// in to the canvas right, and the bottom is pulled up to the canvas bottom. Any exception
        /// is swallowed and whatever x and y were set come back, which is (0, 0) if the window or
        /// canvas couldn't be read.
        /// </summary>
        public static Point GetDialogLocation(float left, float top, XtraForm form)
        {
            DocumentWindow wnd = null;
            int x = 0;
            int y = 0;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                Rectangle rect = PowerPointHelpers.GetSlideCanvas(wnd);

                x = wnd.PointsToScreenPixelsX(left);
                y = wnd.PointsToScreenPixelsY(top);

                if (x < rect.Left)
                {
                    x = rect.Left;
                }
                // This runs after the left clamp, so a form wider than the canvas ends up aligned
                // to the canvas's right edge and sticks out on the left.
                if (x + form.Width > rect.Right)
                {
                    x = rect.Right - form.Width;
                }
                if (y + form.Height > rect.Bottom)
                {
                    y = rect.Bottom - form.Height;
                }
            }
            catch
            {
            }
            finally
            {
                if (wnd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wnd);
                }
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Maps a rectangle in points to screen pixels. The top moves down 2 pixels and the bottom
        /// moves up 2, so the height loses 4 pixels while the width is kept as converted.
        /// </summary>
        public static Rectangle GetLabelRect(DocumentWindow wnd, RectangleF rect)
        {
            int left = wnd.PointsToScreenPixelsX(rect.Left);
            int right = wnd.PointsToScreenPixelsX(rect.Left + rect.Width);
            int top = wnd.PointsToScreenPixelsY(rect.Top) + 2;
            int bottom = wnd.PointsToScreenPixelsY(rect.Top + rect.Height) - 2;

            int w = right - left;
            int h = bottom - top;

            return new Rectangle(left, top, w, h);
        }

        /// <summary>
        /// Only the text before the first '!' of each stored value is compared, with exact,
        /// case-sensitive equality, so a stored "A!B" matches "A". Returns the zero-based position
        /// of the first match, or -1.
        /// </summary>
        public static int GetIndexByColor(string color, TimelineLayout layout)
        {
            int index = 0;
            
            foreach (TimelineColor tColor in layout.Colors)
            {
                string value = tColor.Value.Split('!').First();
                if (value == color)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Shades colors are compared whole, with no '!' splitting, and the result is a zero-based
        /// index or -1.
        /// </summary>
        public static int GetIndexByShadesColor(string color, TimelineLayout layout)
        {
            int index = 0;

            foreach (TimelineColor tColor in layout.ShadesColors)
            {
                string value = tColor.Value;
                if (value == color)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// An index that is negative or at least Count falls back to the last color. An empty list
        /// makes ElementAt throw. The returned TimelineColor is new and holds only the text before
        /// the first '!'.
        /// </summary>
        public static TimelineColor GetColorByIndex(List<TimelineColor> Colors, int index)
        {
            return new TimelineColor(Colors.ElementAt(index >= 0 && index < Colors.Count ? index : Colors.Count - 1).Value.Split('!').First());
        }

        /// <summary>
        /// The picker is centered on the active form, with transparency and the web-safe button
        /// turned off. Color.Empty comes back when the dialog closes without OK, so callers must
        /// treat Empty as a cancel.
        /// </summary>
        public static Color ShowColorDialog(Color color)
        {
            using (RepositoryItemColorPickEdit res = new RepositoryItemColorPickEdit())
            {
                using (DevExpress.XtraEditors.ColorPick.Picker.FrmColorPicker dialog = new DevExpress.XtraEditors.ColorPick.Picker.FrmColorPicker(res))
                {
                    res.ColorDialogOptions.AllowTransparency = false;
                    res.ColorDialogOptions.ShowMakeWebSafeButton = false;

                    dialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                    dialog.SelectedColor = color;

                    if (dialog.ShowDialog(System.Windows.Forms.Form.ActiveForm) == System.Windows.Forms.DialogResult.OK)
                    {
                        return dialog.SelectedColor;
                    }
                }
            }

            return Color.Empty;
        }

        /// <summary>
        /// Both the fill and the 1-pixel gray outline use zoomedSize - 1, so the border's right and
        /// bottom lines land on the last pixel column and row inside the bitmap. The caller owns
        /// the returned bitmap and must dispose it.
        /// </summary>
        public static Image CreateZoomedImage(int zoomedSize, Color color)
        {
            Bitmap bitmap = new Bitmap(zoomedSize, zoomedSize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics graph = Graphics.FromImage(bitmap))
            {
                using (Brush brush = new SolidBrush(color))
                {
                    graph.FillRectangle(brush, 0, 0, zoomedSize - 1, zoomedSize - 1);
                    graph.DrawRectangle(Pens.Gray, 0, 0, zoomedSize - 1, zoomedSize - 1);
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Splits on CRLF, vertical tab and LF and drops empty pieces, so blank lines don't count.
        /// "a\n\nb" gives 2 and an empty string gives 0.
        /// </summary>
        public static int LinesCount(string text)
        {
            return text.Split(new[] { "\r\n", "\v", "\n" }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// Covers both milestone shapes, their line variants and LineGlobal. MilestoneLine returns
        /// true only for the line variants and LineGlobal.
        /// </summary>
        public static bool Milestone(ShapeType shapeType)
        {
            return shapeType == ShapeType.Milestone1 || shapeType == ShapeType.Milestone1Line
                || shapeType == ShapeType.Milestone2 || shapeType == ShapeType.Milestone2Line
                || shapeType == ShapeType.LineGlobal;
        }

        /// <summary>
        /// The first entry is a start point {x, y}, and each later entry is {0, x, y} for the next
        /// vertex. The height splits 60/40: the bar sits at fl = 0.6h, and fn = 0.4h is both the
        /// tip depth and the tip's horizontal half-span. Example with l=0, t=0, w=100, h=10 and no
        /// breaks: the vertices are (0,0), (0,6), (46,6), (50,10), (54,6), (100,6) and (100,0).
        /// </summary>
        public static List<float[]> GetBraceContour(TimelineDynamicObject obj, float l, float t, float w, float h)
        {
            List<float[]> list = new List<float[]>()
            {
            };

            float r = l + w;
            float b = t + h;
            float c = GetBraceCenter(obj, l, w);

            float fr = .6f;
            float fl = h * fr;
            float fn = h * (1f - fr);

            float cl = l + w * c;
            float cb = t + fl;

            // A center of 0 or below, or a tip that would cross a broken end, drops the middle
            // tip. The contour then puts the tip at one end instead.
            bool curly = !(c <= 0f);
            if (obj.EndBreak && cl + fn > r)
            {
                curly = false;
            }
            if (obj.StartBreak && cl - fn < l)
            {
                curly = false;
            }

            if (curly)
            {
                // When the tip's half-span would reach half the width, fn becomes 0, so the tip is
                // drawn as a vertical drop at cl.
                if (fn >= w / 2)
                {
                    fn = 0f;
                }

                list.Add(new float[] { l, t });
                list.Add(new float[] { 0f, l, cb });
                list.Add(new float[] { 0f, cl - fn, cb });
                list.Add(new float[] { 0f, cl, b });
                list.Add(new float[] { 0f, cl + fn, cb });
                list.Add(new float[] { 0f, r, cb });
                list.Add(new float[] { 0f, r, t });
            }
            else if (obj.LeftBreak && c != -2f)
            {
                list.Add(new float[] { l + fn, b });
                list.Add(new float[] { 0f, l, cb });
                list.Add(new float[] { 0f, r, cb });
                list.Add(new float[] { 0f, r, t });
            }
            else
            {
                list.Add(new float[] { l, t });
                list.Add(new float[] { 0f, l, cb });
                list.Add(new float[] { 0f, r, cb });
                list.Add(new float[] { 0f, r - fn, b });
            }

            return list;
        }

        /// <summary>
        /// Returns where the tip sits as a fraction of w, with 0.5 when there are no breaks. With
        /// both ends broken, the midpoint of the full object length is measured against LeftOffset.
        /// The result is -1 when the midpoint lies at or before this piece and -2 when it lies at
        /// or past its end. Example: length 200, offset 50 and w 100 give (100 - 50) / 100 = 0.5.
        /// </summary>
        public static float GetBraceCenter(TimelineDynamicObject obj, float l, float w)
        {
            float center = .5f;
            if (obj.StartBreak || obj.EndBreak)
            {
                float length = obj.EndPosition.X - obj.StartPosition.X;
                if (obj.StartBreak && obj.EndBreak)
                {
                    float offset = obj.LeftOffset;
                    if (length / 2f <= offset)
                    {
                        return -1f;
                    }
                    else if (length / 2f >= offset + w)
                    {
                        return -2f;
                    }

                    return (length / 2f - offset) / w;
                }

                // With one break, f is the share of w left over after half the full length.
                // Example: w 100 and length 160 give 0.2, which becomes 0.2 with LeftBreak and 0.8
                // otherwise. A result near or below zero returns 0, meaning no middle tip.
                float f = (w - length / 2f) / w;

                if (f < 0.0001f)
                {
                    return 0f;
                }

                return obj.LeftBreak ? f : 1f - f;
            }

            return center;
        }

        public static bool MilestoneLine(ShapeType shapeType)
        {
            switch (shapeType)
            {
                case ShapeType.Milestone1Line:
                case ShapeType.Milestone2Line:
                case ShapeType.LineGlobal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Mirrors a shape inside the calendar column, so its distance from the left edge becomes
        /// the distance of its right side from the right edge. Example: for a column from 100 to
        /// 500 and a shape at 150 with width 40, the offset is 50 and the result is 500 - 50 - 40 =
        /// 410.
        /// </summary>
        public static float ShapePositionToRtl(Shape shp, Timeline timeline)
        {
            float left = shp.Left - timeline.CalendarColumn.Left;
            return timeline.CalendarColumn.Right - left - shp.Width;
        }

        /// <summary>
        /// Sets obj.Start from a screen x pixel position and reports which part of that day the
        /// position falls on. The snap zones are half of max(milestone width, day width) wide at
        /// each calendar edge, and their roles swap when Rtl is set. At an edge, a milestone
        /// narrower than a day sits on the boundary date and is centered. One narrower than two
        /// days is placed one day in, or on End, and flagged Left. A wider one is placed
        /// floor(width / dayWidth) days in and centered.
        /// </summary>
        public static MilestonePosition GetMilestonePosition(Timeline timeline, int pos, TimelineItem obj)
        {
            float milestoneWidth = obj.MilestoneWidth();
            DocumentWindow wnd = PowerPointHelpers.PptApp.ActiveWindow;
            int left = wnd.PointsToScreenPixelsX(timeline.Columns[ColumnType.Calendar].Left);
            int right = wnd.PointsToScreenPixelsX(timeline.Columns[ColumnType.Calendar].Right);

            float left0 = Math.Max(milestoneWidth, timeline.DayWidth);
            int snapLeft = wnd.PointsToScreenPixelsX(timeline.Columns[ColumnType.Calendar].Left + left0 / 2);
            int snapRight = wnd.PointsToScreenPixelsX(timeline.Columns[ColumnType.Calendar].Right - left0 / 2);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(wnd);

            bool rtl = timeline.Settings.Rtl;
            int days = (int)Math.Floor(obj.MilestoneWidth() / timeline.DayWidth);

            if ((pos <= snapLeft && !rtl) || (pos >= snapRight && rtl))
            {
                if (milestoneWidth < timeline.DayWidth)
                {
                    obj.Start = timeline.Settings.Start;
                    return MilestonePosition.Center;
                }
                else if (milestoneWidth / 2 < timeline.DayWidth)
                {
                    obj.Start = AddDays(timeline.Settings.Start, 1, timeline.Settings);
                    return MilestonePosition.Left;
                }
                else
                {
                    obj.Start = AddDays(timeline.Settings.Start, days, timeline.Settings);
                    return MilestonePosition.Center;
                }
            }
            else if ((pos >= snapRight && !rtl) || (pos <= snapLeft && rtl))
            {
                if (milestoneWidth < timeline.DayWidth)
                {
                    obj.Start = timeline.Settings.End;
                    return MilestonePosition.Center;
                }
                else if (milestoneWidth / 2 < timeline.DayWidth)
                {
                    obj.Start = timeline.Settings.End;
                    return MilestonePosition.Left;
                }
                else
                {
                    obj.Start = AddDays(timeline.Settings.End, -days, timeline.Settings);
                    return MilestonePosition.Center;
                }
            }

            // d is the fractional day count from the calendar's left edge, or from its right edge
            // in Rtl. Example: TotalDays 10, left 100, right 300 and pos 155 give d = 2.75. The
            // start becomes Start plus 2 days, and because 0.75 isn't above 0.75 the result is
            // Center.
            double d = !rtl
                ? timeline.Calendar.TotalDays * (double) (pos - left) / (right - left)
                : timeline.Calendar.TotalDays * (double) (right - pos) / (right - left);

            if (obj.Repeated)
            {
                timeline.Items.Find(i => i.Id == obj.RepeatId);
            }
            else
            {
                _ = obj;
            }

            DateTime start = obj.Start;
            double pos2 = d - Math.Floor(d);

            // The whole days go through AddDays, so in Normal weekend format they count only
            // non-weekend dates.
            obj.Start = AddDays(timeline.Settings.Start, (int) Math.Floor(d), timeline.Settings);
            MilestonePosition result = pos2 < 0.25
                ? MilestonePosition.Left
                : pos2 > .75
                    ? MilestonePosition.Right
                    : MilestonePosition.Center;
            return result;
        }

        /// <summary>
        /// Integer division truncates, so a 250-pixel calendar over 30 days gives 8. A TotalDays of
        /// 0 throws DivideByZeroException.
        /// </summary>
        public static int DayWidthInPixels(Timeline timeline)
        {
            DocumentWindow wnd = null;

            wnd = PowerPointHelpers.PptApp.ActiveWindow;

            int left = wnd.PointsToScreenPixelsX(timeline.Columns[ColumnType.Calendar].Left);
            int right = wnd.PointsToScreenPixelsX(timeline.Columns[ColumnType.Calendar].Right);

            System.Runtime.InteropServices.Marshal.ReleaseComObject(wnd);

            return (right - left) / timeline.Calendar.TotalDays;
        }

        #region "wekend"

        /// <summary>
        /// The flags are tested in fixed order from Monday to Sunday, so the list always comes out
        /// in that order and not in DayOfWeek's Sunday-first numbering.
        /// </summary>
        public static List<DayOfWeek> GetWeekendDaysList(WeekendDays value)
        {
            List<DayOfWeek> list = new List<DayOfWeek>();

            if (value.HasFlag(WeekendDays.Monday))
            {
                list.Add(DayOfWeek.Monday);
            }
            if (value.HasFlag(WeekendDays.Tuesday))
            {
                list.Add(DayOfWeek.Tuesday);
            }
            if (value.HasFlag(WeekendDays.Wednesday))
            {
                list.Add(DayOfWeek.Wednesday);
            }
            if (value.HasFlag(WeekendDays.Thursday))
            {
                list.Add(DayOfWeek.Thursday);
            }
            if (value.HasFlag(WeekendDays.Friday))
            {
                list.Add(DayOfWeek.Friday);
            }
            if (value.HasFlag(WeekendDays.Saturday))
            {
                list.Add(DayOfWeek.Saturday);
            }
            if (value.HasFlag(WeekendDays.Sunday))
            {
                list.Add(DayOfWeek.Sunday);
            }

            return list;
        }

        /// <summary>
        /// Any type not listed falls back to Saturday plus Sunday.
        /// </summary>
        public static WeekendDays GetWeekendDaysFromWeekendType(WeekendType type)
        {
            switch (type)
            {
                case WeekendType.Friday:
                    return WeekendDays.Friday;
                case WeekendType.ThursdayFriday:
                    return WeekendDays.Thursday | WeekendDays.Friday;
                case WeekendType.Saturday:
                    return WeekendDays.Saturday;
                case WeekendType.FridaySaturday:
                    return WeekendDays.Friday | WeekendDays.Saturday;
                case WeekendType.Sunday:
                    return WeekendDays.Sunday;
                case WeekendType.FridaySunday:
                    return WeekendDays.Friday | WeekendDays.Sunday;
                default:
                    return WeekendDays.Saturday | WeekendDays.Sunday;
            }
        }

        /// <summary>
        /// A value matching none of the six listed cases, including a combination of flags, returns
        /// Sunday.
        /// </summary>
        public static DayOfWeek GetDayOfWeek(WeekendDays day)
        {
            switch (day)
            {
                case WeekendDays.Monday:
                    return DayOfWeek.Monday;
                case WeekendDays.Tuesday:
                    return DayOfWeek.Tuesday;
                case WeekendDays.Wednesday:
                    return DayOfWeek.Wednesday;
                case WeekendDays.Thursday:
                    return DayOfWeek.Thursday;
                case WeekendDays.Friday:
                    return DayOfWeek.Friday;
                case WeekendDays.Saturday:
                    return DayOfWeek.Saturday;
                default:
                    return DayOfWeek.Sunday;
            }
        }

        #endregion
    }
}
