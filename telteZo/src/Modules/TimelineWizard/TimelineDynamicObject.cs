/*
 * Wraps the XML element of one timeline item, which is a timespan or a milestone depending on its
 * shape type, together with a child label element. Properties read and write attributes directly
 * on each access and fall back to defaults for missing values; Start, End and Until also write
 * those defaults back into the XML when read. The item's dates are turned into label text and into
 * horizontal positions on the calendar column, using the timeline's day width and its
 * right-to-left setting. GetInterval and IntervalContains compare the horizontal extents of two
 * items, and SetEnterProperty snapshots positions and dates before an interactive move. Subclasses
 * override the virtual label and color members.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Highlights;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineDynamicObject : TimelineObject
    {
        public string Id { get; set; }
        public Timeline Timeline { get; set; }
        public XmlElement XmlElement { get; set; }
        public XmlElement XmlLabel { get; set; }
        public float Height { get; set; }
        public TimelineDynamicObjectLabel TimelineDynObjLabel { get; set; }
        public Shape Shape { get; set; }
        public Shape LabelBottomLine { get; set; }
        public float LabelTop { get; set; }
        public float LabelHeight { get; set; }
        public int Layer { get; set; }
        public float ShapeTop { get; set; }
        public Shape Indicator { get; set; }

        /// <summary>
        /// XmlLabel is the first "label" child. Label attributes still stored on the item element
        /// are moved onto it here, so every later label read goes to XmlLabel. An item carrying any
        /// of those attributes therefore needs a label child.
        /// </summary>
        public TimelineDynamicObject(XmlElement xElement, Timeline timeline)
        {
            XmlElement = xElement;
            Timeline = timeline;
            Id = xElement.GetAttribute("id");
            
            XmlLabel = (XmlElement)xElement.SelectSingleNode("label");
            ResetLabelAttributeInXmlLabel();

            IsSrc = false;
        }

        public DateTime Start
        {
            get
            {
                // Reading a missing start stores today's date, so even a getter call changes the
                // document.
                var a = XmlElement.GetAttribute("start");
                if (string.IsNullOrEmpty(a))
                {
                    var t = DateTime.Now.Date;
                    XmlElement.SetAttribute("start", FileHelpers.ToString(t));
                    return t;
                }
                return FileHelpers.ToDateTime(a);
            }
            set
            {
                XmlElement.SetAttribute("start", FileHelpers.ToString(value));
            }
        }
        public DateTime End
        {
            get
            {
                // Milestones have no separate end: End mirrors Start and any stored end attribute
                // is ignored. A timespan without an end gets Start plus 5 days, which is stored
                // back; for example, a start of March 1 gives an end of March 6.
                if (Milestone)
                    return Start;

                var a = XmlElement.GetAttribute("end");
                if (string.IsNullOrEmpty(a))
                {
                    var t = Start.AddDays(5);
                    XmlElement.SetAttribute("end", FileHelpers.ToString(t));
                    return t;
                }
                return FileHelpers.ToDateTime(a);
            }
            set
            {
                XmlElement.SetAttribute("end", FileHelpers.ToString(value));
            }
        }
        public DateTime Until
        {
            get
            {
                // Shares the "end" attribute with End but applies no milestone rule. A missing
                // value becomes the timeline's end date and is stored.
                var a = XmlElement.GetAttribute("end");
                if (string.IsNullOrEmpty(a))
                {
                    var t = Timeline.Settings.End;
                    XmlElement.SetAttribute("end", FileHelpers.ToString(t));
                    return t;
                }
                return FileHelpers.ToDateTime(a);
            }
        }
        public bool Repeated { get; set; }
        public string RepeatId { get; set; }
        public int Repeat
        {
            get
            {
                // Only milestones report a repeat interval; timespans always read 0 even when the
                // attribute is set.
                if (Milestone)
                {
                    return XmlElement.GetAttribute("repeat").ParseInt(0);
                }
                return 0;
            }
            set { XmlElement.SetAttribute("repeat", value.ToString()); }
        }
        public PeriodType RepeatPeriod
        {
            get
            {
                // Renames the lower-case attribute spelling on every read before parsing. A
                // missing value is parsed with the default 6.
                XmlElement.RenameAttribute("repeatperiod", "repeatPeriod");
                return (PeriodType)XmlElement.GetAttribute("repeatPeriod").ParseInt(6);
            }
            set
            {
                XmlElement.SetAttribute("repeatPeriod", ((int)value).ToString());
            }
        }
        public DateTime RepeatAnchor
        {
            get
            {
                // Falls back to the start attribute when no anchor has been set.
                var a = XmlElement.GetAttribute("anchor");
                if (string.IsNullOrEmpty(a))
                {
                    a = XmlElement.GetAttribute("start");
                }
                return FileHelpers.ToDateTime(a);
            }
            set
            {
                XmlElement.SetAttribute("anchor", FileHelpers.ToString(value));
            }
        }
        public int RepeatCount { get
            {
                return XmlElement.GetAttribute("repeatCount").ParseInt(0);
            }
            set
            {
                XmlElement.SetAttribute("repeatCount", value.ToString());
            }
        }
        public MilestonePosition MilestonePosition
        {
            get
            {
                return (MilestonePosition)XmlElement.GetAttribute("milestonePosition").ParseInt(2);
            }
            set { XmlElement.SetAttribute("milestonePosition", ((int)value).ToString()); }
        }
        public bool MultiDays { get { return RepeatPeriod == PeriodType.Days || RepeatPeriod == PeriodType.Weeks; } }
        /// <summary>
        /// Adds RepeatCount times Repeat periods to Start. With Start on Jan 10, RepeatCount 3 and
        /// Repeat 2, a weekly period gives 42 days, so Feb 21. A monthly period gives Jul 10 plus
        /// five days, so Jul 15. Month, quarter and year periods get the five extra days; day and
        /// week periods do not. A zero count, an unlisted period, or a timespan (whose Repeat is 0)
        /// returns Start.
        /// </summary>
        public DateTime CalculateUntil()
        {
            var y = Start;
            if (RepeatCount > 0)
            {
                switch (RepeatPeriod)
                {
                    case PeriodType.Days:
                        y = Start.AddDays(RepeatCount * Repeat);
                        break;
                    case PeriodType.Weeks:
                        y = Start.AddDays(RepeatCount * Repeat * 7);
                        break;
                    case PeriodType.Months:
                        y = Start.AddMonths(RepeatCount * Repeat).AddDays(5);
                        break;
                    case PeriodType.Quarters:
                        y = Start.AddMonths(RepeatCount * Repeat * 3).AddDays(5);
                        break;
                    case PeriodType.Years:
                        y = Start.AddYears(RepeatCount * Repeat).AddDays(5);
                        break;
                }
            }
            return y;
        }
        public string Text
        {
            get
            {
                return XmlLabel.GetAttribute("text");
            }
            set
            {
                XmlLabel.SetAttribute("text", value);
            }
        }
        public ShapeType ShapeType
        {
            get
            {
                return (ShapeType)XmlElement.GetAttribute("shapeType").ParseInt(1);
            }
            set
            {
                XmlElement.SetAttribute("shapeType", ((int)value).ToString());
                // Choosing the global line shape also sets the global flag. Choosing another shape
                // later does not clear it.
                if (value == ShapeType.LineGlobal)
                {
                    MilestoneLineGlobal = true;
                }
            }
        }
        public MsoAutoShapeType AutoShapeType
        {
            get
            {
                // Reads the layout's calendar element for this shape type and falls back to 1 when
                // it has no autoShapeType attribute.
                return (MsoAutoShapeType)Timeline.Layout.CalendarElements[ShapeType].GetAttribute("autoShapeType").ParseInt(1);
            }
        }
        public bool Dashed
        {
            get
            {
                // Only milestone line shapes can be dashed; for any other shape the getter returns
                // false and the setter does nothing.
                if (!MilestoneLine) return false;
                return XmlElement.GetAttribute("dashed").ParseBool(false);
            }
            set
            {
                if (MilestoneLine)
                    XmlElement.SetAttribute("dashed", value ? "1" : "0");
            }
        }
        public bool Milestone
        {
            get
            {
                return TimelineHelpers.Milestone(ShapeType);
            }
        }
        public bool Timespan
        {
            get
            {
                return !TimelineHelpers.Milestone(ShapeType);
            }
        }
        public bool MilestoneLine
        {
            get { return TimelineHelpers.MilestoneLine(ShapeType); }
        }
        public bool MilestoneLineGlobal
        {
            get
            {
                if (!MilestoneLine) return false;
                return XmlElement.GetAttribute("global").ParseBool(false);
            }
            set { XmlElement.SetAttribute("global", value ? "1" : "0"); }
        }
        public bool MilestoneGlobal
        {
            // True for line shapes flagged as global, except for the dedicated global line shape
            // type itself.
            get { return MilestoneLineGlobal && !(ShapeType == ShapeType.LineGlobal); }
        }
        public bool MilestoneTriangle
        {
            get
            {
                return ShapeType == ShapeType.Milestone2 || ShapeType == ShapeType.Milestone2Line;
            }
        }
        public bool ArrowOrChevron
        {
            get
            {
                return ShapeType == ShapeType.ArrowSolid || ShapeType == ShapeType.ArrowDashed || ShapeType == ShapeType.ChevronSolid || ShapeType == ShapeType.ChevronDashed;
            }
        }
        public int LabelUseDate
        {
            get
            {
                // A value stored on the label overrides the timeline-wide default.
                if (XmlLabel.HasAttribute("labelDate"))
                {
                    return XmlLabel.GetAttribute("labelDate").ParseInt();
                }
                else
                {
                    return (int)Timeline.Settings.LabelDate;
                }
            }
            set { XmlLabel.SetAttribute("labelDate", value.ToString()); }
        }
        public int DateFormat
        {
            get
            {
                // Milestones always use format 0, whatever the label stores.
                if (Milestone)
                {
                    return 0;
                }

                if (XmlLabel.HasAttribute("labelDateFormat"))
                {
                    return XmlLabel.GetAttribute("labelDateFormat").ParseInt();
                }
                else
                {
                    return (int)Timeline.Settings.LabelDateFormat;
                }
            }
            set { XmlLabel.SetAttribute("labelDateFormat", value.ToString()); }
        }
        public bool HasText
        {
            // The item has text when there is label text or the date option is above 0. The global
            // line shape never shows text.
            get { return (!string.IsNullOrEmpty(Text) || LabelUseDate > 0) && ShapeType != ShapeType.LineGlobal; }
        }
        public string CurrentText
        {
            get
            {
                // Line breaks at both ends of the text are trimmed before combining. In
                // right-to-left timelines Before and After swap sides: text "Kickoff" with date
                // "3/4" and Before gives "3/4 Kickoff" left-to-right and "Kickoff 3/4"
                // right-to-left. Above and Below stack the two parts with a CRLF. With no text
                // only the date remains, and any other date option returns the trimmed text alone.
                string l = Text.Trim('\r', '\n');

                bool hasLabel = !string.IsNullOrEmpty(l);

                string d = CurrentDateText();

                switch ((UseDate)LabelUseDate)
                {
                    case UseDate.Before:
                        if (!Timeline.Settings.Rtl)
                        {
                            l = hasLabel ? d + " " + Text.Trim('\r', '\n') : d;
                        }
                        else
                        {
                            l = hasLabel ? Text.Trim('\r', '\n') + " " + d : d;
                        }
                        break;
                    case UseDate.After:
                        if (!Timeline.Settings.Rtl)
                        {
                            l = hasLabel ? Text.Trim('\r', '\n') + " " + d : d;
                        }
                        else
                        {
                            l = hasLabel ? d + " " + Text.Trim('\r', '\n') : d;
                        }
                        break;
                    case UseDate.Above:
                        l = hasLabel ? d + "\r\n" + Text.Trim('\r', '\n') : d;
                        break;
                    case UseDate.Below:
                        l = hasLabel ? Text.Trim('\r', '\n') + "\r\n" + d : d;
                        break;
                }

                return l;
            }
        }
        public string ShortText
        {
            get
            {
                string l = Text.Trim('\r', '\n');

                // Same arrangement as CurrentText, with the text replaced by "[...]". hasLabel
                // here tests the untrimmed text, so a text made only of line breaks still yields
                // the placeholder.
                var hasLabel = !string.IsNullOrEmpty(Text);

                string d = CurrentDateText();

                switch ((UseDate)LabelUseDate)
                {
                    case UseDate.Before:
                        if (!Timeline.Settings.Rtl)
                        {
                            l = hasLabel ? d + " [...]" : d;
                        }
                        else
                        {
                            l = hasLabel ? "[...] " + d : d;
                        }
                        break;
                    case UseDate.After:
                        if (!Timeline.Settings.Rtl)
                        {
                            l = hasLabel ? "[...] " + d : d;
                        }
                        else
                        {
                            l = hasLabel ? d + " [...]" : d;
                        }
                        break;
                    case UseDate.Above:
                        l = hasLabel ? d + "\r\n[...]" : d;
                        break;
                    case UseDate.Below:
                        l = hasLabel ? "[...]\r\n" + d : d;
                        break;
                }

                return l;
            }
        }
        /// <summary>
        /// Read from the layout on every access; FontName is null when the layout has no font node.
        /// </summary>
        public XmlElement xFont { get { return (XmlElement)Timeline.Layout.CalendarLabels.SelectSingleNode("font"); } }
        public string FontName
        {
            get
            {
                if (xFont == null) return null;
                return xFont.GetAttribute("name");
            }
        }
        public bool Visible
        {
            get
            {
                // A milestone is visible only when its whole box lies inside the calendar column.
                // A timespan is visible when its dates overlap the timeline's range at all,
                // inclusive at both ends. With the calendar spanning 100 to 600, a centre at 102
                // and a width of 10, the box starts at 97, so this returns false.
                if (Milestone)
                {
                    var w = MilestoneWidth();
                    var l = MilestoneCenter(Start, MilestonePosition) - w / 2;
                    return l >= Timeline.CalendarColumn.Left && l + w <= Timeline.CalendarColumn.Right;
                }
                else
                {
                    return End >= Timeline.Settings.Start && Start <= Timeline.Settings.End;
                }
            }
        }
        public bool VisibleOld
        {
            get
            {
                // Also accepts milestones whose box merely overlaps the column, so the 97 to 107
                // box above counts as visible here.
                if (Milestone)
                {
                    var w = MilestoneWidth();
                    var l = MilestoneCenter(Start, MilestonePosition) - w / 2;
                    return l + w >= Timeline.CalendarColumn.Left && l <= Timeline.CalendarColumn.Right;
                }
                else
                {
                    return End >= Timeline.Settings.Start && Start <= Timeline.Settings.End;
                }
            }
        }
        public float MilestoneWidth()
        {
            // The global line shape takes no width. Other shapes scale the timeline's milestone
            // size by the shape's width factor from the layout, default 1; for example, size 12
            // with factor 1.5 gives 18.
            if (ShapeType == ShapeType.LineGlobal)
                return 0f;

            var sizeFactor = Timeline.Layout.CalendarElements[ShapeType].GetAttribute("width").ParseFloat(1);
            return Timeline.Settings.MilestoneSize * sizeFactor;
        }
        public float MilestoneCenter(DateTime start, MilestonePosition milestonePosition)
        {
            // Starts at the calendar's left edge plus the day count from the timeline start times
            // DayWidth. A left edge of 100, 10 days and DayWidth 4 give 140.
            var left = Timeline.CalendarColumn.Left + TimelineHelpers.GetDays(Timeline.Settings.Start, start, Timeline.Settings) * Timeline.DayWidth;

            // Only milestones are shifted within their day, and only when a day is wider than 3
            // pixels. Right adds a whole day (144 in the example above) and Center adds half a day
            // (142); other positions keep the day's left edge.
            if (Milestone && TimelineHelpers.DayWidthInPixels(Timeline) > 3)
            {
                switch (milestonePosition)
                {
                    case MilestonePosition.Right:
                        left += Timeline.DayWidth;
                        break;
                    case MilestonePosition.Center:
                        left += Timeline.DayWidth / 2;
                        break;
                }
            }

            return left;
        }

        public string CurrentDateText()
        {
            string d = "";

            // Dates use the culture's short pattern without the year. In right-to-left timelines
            // the range reads end first.
            var f = UiHelpers.GetShortDatePatternWithoutYear(Timeline.Settings.CultureInfo);
            var s = Start.ToString(f, Timeline.Settings.CultureInfo);
            var e = End.ToString(f, Timeline.Settings.CultureInfo);

            var w = Timeline.Settings.Rtl ? e + " - " + s : s + " - " + e;

            // For example, start 3/4 and end 3/8 with the days option shows "3/4 - 3/8 (n)", where
            // n is TotalDays. The two-line form ends with two spaces, and any unlisted format
            // gives an empty string.
            switch ((FormatDate)DateFormat)
            {
                case FormatDate.Start:
                    d = s;
                    break;
                case FormatDate.StartEnd:
                    d = w;
                    break;
                case FormatDate.StartEndDays:
                    d = w + " (" + TotalDays + ")";
                    break;
                case FormatDate.StartEndWorkingDays:
                    d = w + " [" + WorkingDays + "]";
                    break;
                case FormatDate.StartEnd2Lines:
                    d = s + " -\r\n" + e + "  ";
                    break;
                case FormatDate.Days:
                    d = "(" + TotalDays + ")";
                    break;
                case FormatDate.WorkingDays:
                    d = "[" + WorkingDays + "]";
                    break;
            }

            return d;
        }
        /// <summary>
        /// Moves the three label attributes from the item element to the label and deletes the
        /// originals, so a second call finds nothing to move. Values already on the label are
        /// overwritten by the element's copies.
        /// </summary>
        private void ResetLabelAttributeInXmlLabel()
        {
            if (XmlElement.HasAttribute("text"))
            {
                XmlLabel.SetAttribute("text", XmlElement.GetAttribute("text"));
                XmlElement.RemoveAttribute("text");
            }
            if (XmlElement.HasAttribute("labelDate"))
            {
                XmlLabel.SetAttribute("labelDate", XmlElement.GetAttribute("labelDate"));
                XmlElement.RemoveAttribute("labelDate");
            }
            if (XmlElement.HasAttribute("labelDateFormat"))
            {
                XmlLabel.SetAttribute("labelDateFormat", XmlElement.GetAttribute("labelDateFormat"));
                XmlElement.RemoveAttribute("labelDateFormat");
            }
        }
        /// <summary>
        /// Returns the horizontal extent covered by shape and label as [left, right]; in
        /// right-to-left mode measured from the calendar's right edge. Empty when no shape exists,
        /// which makes IntervalContains return false.
        /// </summary>
        public List<float> GetInterval()
        {
            var intervalPt = new List<float>();

            if (Shape == null) return intervalPt;

            // Without text the label rectangle stays empty and only the shape bounds are used.
            RectangleF textRect = !HasText ? new RectangleF() : TimelineDynObjLabel.TextRect;

            float intervalMin = HasText ? Math.Min(textRect.Left, Shape.Left) : Shape.Left;
            float intervalMax = HasText ? Math.Max(textRect.Right, Shape.Left + Shape.Width) : Shape.Left + Shape.Width;

            float intevalLeft;
            float intevalRight;

            if (!(Timeline.Settings.Rtl))
            {
                intevalLeft = intervalMin;
                intevalRight = intervalMax;
            }
            else
            {
                // Mirroring example: with the calendar's right edge at 600, an extent of 150 to
                // 200 becomes [400, 450].
                intevalLeft = Timeline.CalendarColumn.Right - intervalMax;
                intevalRight = Timeline.CalendarColumn.Right - intervalMin;
            }

            intervalPt.Add(intevalLeft);
            intervalPt.Add(intevalRight);

            return intervalPt;
        }
        public bool IntervalContains(TimelineDynamicObject obj)
        {
            var ptThis = GetInterval();
            var pt = obj.GetInterval();

            if (pt == null || ptThis.Count < 2 || pt.Count < 2) return false;

            float intevalLeft = ptThis[0];
            float intervalRight = ptThis[1];

            float ptIntevalLeft = pt[0];
            float ptintervalRight = pt[1];

            // This is a strict overlap: intervals that only touch, such as [10,50] and [50,80], do
            // not count, and an item without a shape never overlaps anything.
            if (ptIntevalLeft < intervalRight && ptintervalRight > intevalLeft)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The base versions do nothing or return an empty string, null or false; subclasses supply
        /// label updates and colors.
        /// </summary>
        public virtual void UpdateLabel()
        {
        }
        public virtual string GetDefaultColor()
        {
            return "";
        }
        public virtual TimelineColor Color { get; set; }
        public virtual List<TimelineColor> Colors { get { return null; } }
        public virtual bool ColorsCustom { get { return false; } }
        /// <summary>
        /// Snapshots positions, dates and drag state before a move so that later drag handling can
        /// compare against them. An exception at any step is caught and discarded, and the
        /// assignments after it are skipped.
        /// </summary>
        public void SetEnterProperty()
        {
            try
            {
                SetStartEndPosition();
                StartEnter = Start;
                EndEnter = End;
                IsMove = false;
                DragType = DragType.Move;
            }
            catch (Exception)
            {


            }
        }
        public void SetStartEndPosition()
        {
            try
            {
                
                // Cleared first so that break counts from an earlier snapshot do not survive once
                // the item no longer runs past the timeline.
                StartBreakDays = 0;
                EndBreakDays = 0;

                if (Shape != null)
                {
                    StartPosition = new PointF(Shape.Left, Shape.Top);
                    EndPosition = new PointF(Shape.Left + Shape.Width, Shape.Top + Shape.Height);

                    // A timespan ending after the timeline's end has its far edge pushed past the
                    // calendar by the hidden days. For example, 3 days at DayWidth 10 with the
                    // calendar's right edge at 600 puts EndPosition.X at 630. In right-to-left the
                    // same overflow moves StartPosition to the left of the calendar instead.
                    if (End > Timeline.Settings.End)
                    {
                        EndBreakDays = TimelineHelpers.GetDays(Timeline.Settings.End, End,Timeline.Settings);
                        float offsetEndPx = EndBreakDays * Timeline.DayWidth;

                        if (!(Timeline.Settings.Rtl))
                        {
                            EndPosition = new PointF(Timeline.CalendarColumn.Right + offsetEndPx, Shape.Top + Shape.Height);
                        }
                        else
                        {
                            StartPosition = new PointF(Timeline.CalendarColumn.Left - offsetEndPx, Shape.Top);
                        }
                    }
                    // Starting before the timeline mirrors this on the opposite side.
                    if (Start < Timeline.Settings.Start)
                    {
                        StartBreakDays = TimelineHelpers.GetDays(Start, Timeline.Settings.Start, Timeline.Settings);
                        float offsetStartPx = StartBreakDays * Timeline.DayWidth;
                        if (!(Timeline.Settings.Rtl))
                        {
                            StartPosition = new PointF(Timeline.CalendarColumn.Left - offsetStartPx, Shape.Top);
                        }
                        else
                        {
                            EndPosition = new PointF(Timeline.CalendarColumn.Right + offsetStartPx, Shape.Top + Shape.Height);
                        }
                    }
                    StartLabelTop = LabelTop;
                }

                // The indicator snapshot keeps its left edge and its top and bottom.
                if(Indicator != null)
                {
                    IndicatorStartPosition = new PointF(Indicator.Left, Indicator.Top);
                    IndicatorEndPosition = new PointF(Indicator.Left, Indicator.Top + Indicator.Height);
                }

            }
            catch (Exception)
            {
               
            }
        }
        /// <summary>
        /// Set by SetStartEndPosition: StartPosition is the top-left corner and EndPosition the
        /// bottom-right corner, stretched for breaks.
        /// </summary>
        public PointF StartPosition { get; set; }
        public PointF EndPosition { get; set; }
        public PointF IndicatorStartPosition { get; set; }
        public PointF IndicatorEndPosition { get; set; }
        public float CursorPosition { get; set; }
        /// <summary>
        /// Dates and drag state captured by SetEnterProperty.
        /// </summary>
        public DateTime StartEnter { get; set; }
        public DateTime EndEnter { get; set; }
        public bool IsMove { get; set; }
        public DragType DragType { get; set; }
        public int TotalDays
        {
            // Adds one to the GetDays count between Start and End.
            get { return TimelineHelpers.GetDays(Start, End, Timeline.Settings) + 1; }
        }
        public int WorkingDays
        {
            get { return TimelineHelpers.WorkingDays(Start, End, Timeline.Settings); }
        }
        public bool StartBreak
        {
            get
            {
                // Only a range with Start before End can break, so a milestone, whose End equals
                // Start, never does.
                return Start < End && Start < Timeline.Settings.Start;
            }
        }
        public bool EndBreak
        {
            get
            {
                return Start < End && End > Timeline.Settings.End;
            }
        }
        public int StartBreakDays { get; set;}
        public int EndBreakDays { get; set;}
        public float EndOffset
        {
            get
            {
                // Width, in DayWidth units times days, of the part beyond the timeline end; 0 when
                // there is no end break.
                if (!EndBreak) return 0f;
                return TimelineHelpers.GetDays(Timeline.Settings.End, End, Timeline.Settings) * Timeline.DayWidth;
            }
        }
        public float StartOffset
        {
            get
            {
                if (!StartBreak) return 0f;
                return TimelineHelpers.GetDays(Start, Timeline.Settings.Start, Timeline.Settings) * Timeline.DayWidth;
            }
        }
        public bool IsSrc { get; set; }
        public bool IsSelected { get; set; }
        public float StartLabelTop { get; set; }
        public bool LeftBreak
        {
            get
            {
                // In left-to-right timelines the left side breaks on Start; in right-to-left
                // timelines the left side shows the end, so End is checked instead. Timespans
                // break at the boundary date itself, while milestones break only strictly beyond
                // it.
                return !(Timeline.Settings.Rtl)
                    ? this.Milestone ? Start < Timeline.Settings.Start : Start <= Timeline.Settings.Start
                    :this.Milestone ? End > Timeline.Settings.End : End >= Timeline.Settings.End;
            }
        }
        public bool RightBreak
        {
            get
            {
                return !(Timeline.Settings.Rtl)
                    ? this.Milestone ? End > Timeline.Settings.End : End >= Timeline.Settings.End
                    : this.Milestone ? Start < Timeline.Settings.Start : Start <= Timeline.Settings.Start;
            }
        }
        /// <summary>
        /// The offset on the visual left side: the start offset in left-to-right timelines and the
        /// end offset in right-to-left ones.
        /// </summary>
        public float LeftOffset { get { return Timeline.Settings.Rtl ? EndOffset : StartOffset; } }
    }
}
