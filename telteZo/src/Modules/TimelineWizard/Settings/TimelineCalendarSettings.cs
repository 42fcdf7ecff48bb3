/*
 * Wraps a calendar XML element whose attributes hold weekend, calendar week, start month,
 * separator, overlap and holiday settings. Each attribute is read with a default and written back
 * as a string. The constructor builds one row wrapper per PeriodType value from the rows child,
 * keyed by that value, so callers reach row settings through Rows. Holiday settings sit on a
 * holidays child that the Holidays property creates on first use, and every holiday property goes
 * through it.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.TimelineWizard.Settings
{
    public class TimelineCalendarSettings
    {
        Dictionary<PeriodType, TimelineCalendarRowSettings> rows;
        XmlElement xCalendar;

        public Dictionary<PeriodType, TimelineCalendarRowSettings> Rows { get { return rows; } }

        public TimelineCalendarSettings(XmlElement xCalendar)
        {
            this.xCalendar = xCalendar;

            // The element needs a rows child holding a row for each PeriodType value. The XPath
            // matches the type attribute to the enum's integer, so value 3 selects row[@type='3'].
            // A missing rows child or row leads to a NullReferenceException while the loop runs.
            XmlElement xRows = (XmlElement)xCalendar.SelectSingleNode("rows");

            this.rows = new Dictionary<PeriodType, TimelineCalendarRowSettings>();
            foreach (PeriodType periodType in Enum.GetValues(typeof(PeriodType)))
            {
                rows.Add(periodType, new TimelineCalendarRowSettings((XmlElement)xRows.SelectSingleNode("row[@type='" + ((int)periodType).ToString() + "']")));
            }
        }

        public WeekendFormatType WeekendFormatType
        {
            get
            {
                // An absent attribute and a stored zero both come back as Shaded, so zero is never
                // returned.
                WeekendFormatType value = (WeekendFormatType)FileHelpers.ParseInt(xCalendar.GetAttribute("weekendFormat"), 0);
                if((int)value == 0)
                {
                    value = WeekendFormatType.Shaded;
                }
                return value;
            }
            set { xCalendar.SetAttribute("weekendFormat", ((int)value).ToString()); }
        }

        public WeekendType WeekendType
        {
            get { return (WeekendType)FileHelpers.ParseInt(xCalendar.GetAttribute("weekend"), 0); }
            set { xCalendar.SetAttribute("weekend", ((int)value).ToString()); }
        }

        /// <summary>
        /// True while the legacy weekend attribute is present. Once RemoveOldWeekendType deletes
        /// it, this reads false and WeekendType falls back to its parse default.
        /// </summary>
        public bool OldWeekendType
        {
            get { return xCalendar.HasAttribute("weekend"); }
        }

        public void RemoveOldWeekendType()
        {
            xCalendar.RemoveAttribute("weekend");
        }

        public WeekendDays WeekendDays
        {
            get
            {
                // A stored zero or negative value is replaced by Saturday plus Sunday.
                WeekendDays value = (WeekendDays)FileHelpers.ParseInt(xCalendar.GetAttribute("weekendDays"), 96);
                if((int)value <= 0)
                {
                    value = WeekendDays.Saturday | WeekendDays.Sunday;
                }
                return value;
            }
            set { xCalendar.SetAttribute("weekendDays", ((int)value).ToString()); }
        }

        public CalendarWeekType CalendarWeekType
        {
            get { return (CalendarWeekType)FileHelpers.ParseInt(xCalendar.GetAttribute("calendarWeek"), 0); }
            set { xCalendar.SetAttribute("calendarWeek", ((int)value).ToString()); }
        }

        public int StartMonth
        {
            get { return FileHelpers.ParseInt(xCalendar.GetAttribute("startMonth"), 1); }
            set { xCalendar.SetAttribute("startMonth", value.ToString()); }
        }

        public bool StartMonthLastYear
        {
            get { return FileHelpers.ParseBool(xCalendar.GetAttribute("startMonthLastYear"), false); }
            set { xCalendar.SetAttribute("startMonthLastYear", value ? "1" : "0"); }
        }

        public SeparatorsType SeparatorsType
        {
            get { return (SeparatorsType)FileHelpers.ParseInt(xCalendar.GetAttribute("separator"), 0); }
            set { xCalendar.SetAttribute("separator", ((int)value).ToString()); }
        }

        public int Overlap
        {
            get { return FileHelpers.ParseInt(xCalendar.GetAttribute("overlap"), 40); }
            set { xCalendar.SetAttribute("overlap", value.ToString()); }
        }

        public OverlapType OverlapType
        {
            get { return (OverlapType)FileHelpers.ParseInt(xCalendar.GetAttribute("overlapType"), 0); }
            set { xCalendar.SetAttribute("overlapType", ((int)value).ToString()); }
        }


        /// <summary>
        /// Reading any holiday property on an element without a holidays child appends an empty
        /// one, so even getters change the document. After the append, the lookup finds the new
        /// child because none existed before.
        /// </summary>
        public XmlElement Holidays
        {
            get
            {
                XmlElement xHolidays = (XmlElement)xCalendar.SelectSingleNode("holidays");
                if (xHolidays != null) return xHolidays;

                XmlElement newHolidays = xCalendar.OwnerDocument.CreateElement("holidays");
                xCalendar.AppendChild(newHolidays);

                return (XmlElement)xCalendar.SelectSingleNode("holidays");
            }
        }

        public bool HolidaysShow
        {
            get { return FileHelpers.ParseBool(Holidays.GetAttribute("shaded"), false); }
            set { Holidays.SetAttribute("shaded", value ? "1" : "0"); }
        }
        public string Country
        {
            get
            {
                // DE is used only when the attribute is absent; a present but empty attribute
                // returns an empty string.
                return !Holidays.HasAttribute("country") ? "DE" : Holidays.GetAttribute("country");
            }
            set { Holidays.SetAttribute("country", value); }
        }

        public string Region
        {
            get
            {
                // Falls back to Country, so with neither attribute set the region is DE.
                return !Holidays.HasAttribute("region") ? Country : Holidays.GetAttribute("region");
            }
            set { Holidays.SetAttribute("region", value); }
        }

        public DateTime LastUpdateHolidays
        {
            get { return FileHelpers.ToDateTime(Holidays.GetAttribute("lastUpdate")); }
            // Stored in the round-trip "o" format, which keeps fractional seconds and the
            // DateTimeKind information for reading back.
            set { Holidays.SetAttribute("lastUpdate", value.ToString("o")); }
        }

        public string LastUpdateYears
        {
            get { return Holidays.GetAttribute("years"); }
            set { Holidays.SetAttribute("years", value); }
        }
    }
}
