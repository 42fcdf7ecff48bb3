/*
 * Wraps single settings values for the settings form's lists and combo boxes, with ToString
 * supplying the text shown to the user. Enum-like items map each value to a resource string and
 * show "[ERROR]" for any unlisted value. The format items preview three sample values from the
 * TimelineHelpers formatters. Several items override Equals to compare only the wrapped value, so
 * a freshly built item matches an equal one already in a list. HolidayItem edits a cloned XML
 * holiday element in place, and CountryItem and RegionItem read a country and its regions from
 * XML. WebClientExt shortens the web request timeout.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using DevExpress.XtraEditors;
using Microsoft.Office.Interop.PowerPoint;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.TimelineWizard;

#endregion

namespace telteZo.Modules.TimelineWizard.Settings
{
    public partial class TimelineSettingsForm : XtraForm
    {
        #region Private Fields
        /// <summary>
        /// Form-wide resource manager; the item classes get their manager through constructor
        /// parameters instead of reading this field.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.TimelineSettingsForm));
        #endregion

        #region Item Classes

        /// <summary>
        /// Sorts by the culture's display name, and two items are equal when their cultures are
        /// equal.
        /// </summary>
        private class CultureItem : IComparable
        {
            private CultureInfo info;
            public CultureInfo CultureInfo
            {
                get { return info; }
            }


            public CultureItem(CultureInfo info)
            {
                this.info = info;
            }

            public override string ToString()
            {
                return info.DisplayName;
            }

            public int CompareTo(object obj)
            {
                // Compares against obj.ToString(), so any object is ordered by its text. A null
                // argument throws NullReferenceException.
                return ToString().CompareTo(obj.ToString());
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                CultureItem item = obj as CultureItem;
                if (item == null)
                    return false;

                return CultureInfo.Equals(item.CultureInfo);
            }
        }

        /// <summary>
        /// Shows the month's abbreviated name in the UI culture, not the timeline culture.
        /// GetAbbreviatedMonthName accepts 1 to 13 and throws ArgumentOutOfRangeException for
        /// anything else.
        /// </summary>
        private class MonthItem
        {
            private int month;
            public int Month
            {
                get { return month; }
            }


            public MonthItem(int month)
            {
                this.month = month;
            }

            public override string ToString()
            {
                var ci = UiHelpers.CurrentCulture;
                return ci.DateTimeFormat.GetAbbreviatedMonthName(month);
            }
        }

        /// <summary>
        /// Shows the resource text for the wrapped calendar week type.
        /// </summary>
        private class CalendarWeekItem
        {
            CustomizableResourceManager resources;
            private CalendarWeekType type;
            public CalendarWeekType CalendarWeekType
            {
                get { return type; }
            }

            public CalendarWeekItem(CalendarWeekType type, CustomizableResourceManager resources)
            {
                this.resources = resources;
                this.type = type;
            }

            public override string ToString()
            {

                switch (type)
                {
                    case CalendarWeekType.European:
                        return resources.GetString("CalendarWeekType_European");
                    case CalendarWeekType.MiddleEast:
                        return resources.GetString("CalendarWeekType_MiddleEast");
                    case CalendarWeekType.NorthAmerican:
                        return resources.GetString("CalendarWeekType_NorthAmerican");
                    default:
                        return "[ERROR]";
                }

            }
        }

        /// <summary>
        /// Shows the resource text for the weekend format. Hidden uses the shared "Hidden" key
        /// rather than a prefixed one.
        /// </summary>
        private class WeekendFormatItem
        {
            private WeekendFormatType type;
            public WeekendFormatType WeekendFormatType
            {
                get { return type; }
            }

            CustomizableResourceManager resources;
            public WeekendFormatItem(WeekendFormatType type, CustomizableResourceManager resources)
            {
                this.type = type;
                this.resources = resources;
            }

            public override string ToString()
            {
                switch (type)
                {
                    case WeekendFormatType.Hidden:
                        return resources.GetString("Hidden");
                    case WeekendFormatType.Normal:
                        return resources.GetString("WeekendFormatType_Normal");
                    case WeekendFormatType.Shaded:
                        return resources.GetString("WeekendFormatType_Shaded");
                    default:
                        return "[ERROR]";
                }
            }
        }

        /// <summary>
        /// Converts the WeekendDays value to a DayOfWeek through TimelineHelpers.GetDayOfWeek and
        /// shows that day's abbreviated name in the UI culture.
        /// </summary>
        private class WeekenDayItem
        {
            private WeekendDays day;
            public WeekenDayItem(WeekendDays day)
            {
                this.day = day;
            }

            public override string ToString()
            {
                var ci = UiHelpers.CurrentCulture;

                return ci.DateTimeFormat.
                    GetAbbreviatedDayName(TimelineHelpers.
                    GetDayOfWeek(day));
            }
        }


        /// <summary>
        /// Shows the resource text for the separator type. Auto and None use the shared "Automatic"
        /// and "None" keys.
        /// </summary>
        private class SeparatorsItem
        {
            private SeparatorsType type;
            public SeparatorsType SeparatorsType
            {
                get { return type; }
            }

            CustomizableResourceManager resources;
            public SeparatorsItem(SeparatorsType type, CustomizableResourceManager resources)
            {
                this.type = type; this.resources = resources;
            }

            public override string ToString()
            {
                switch (type)
                {
                    case SeparatorsType.Auto:
                        return resources.GetString("Automatic");
                    case SeparatorsType.Years:
                        return resources.GetString("SeparatorsType_Years");
                    case SeparatorsType.Quarters:
                        return resources.GetString("SeparatorsType_Quarters");
                    case SeparatorsType.Periods:
                        return resources.GetString("SeparatorsType_Periods");
                    case SeparatorsType.Months:
                        return resources.GetString("SeparatorsType_Months");
                    case SeparatorsType.Weeks:
                        return resources.GetString("SeparatorsType_Weeks");
                    case SeparatorsType.Days:
                        return resources.GetString("SeparatorsType_Days");
                    case SeparatorsType.None:
                        return resources.GetString("None");
                    default:
                        return "[ERROR]";
                }
            }
        }

        /// <summary>
        /// Shows the resource text for the overlap type.
        /// </summary>
        private class OverlapTypeItem
        {
            private OverlapType type;
            public OverlapType OverlapType
            {
                get { return type; }
            }

            CustomizableResourceManager resources;
            public OverlapTypeItem(OverlapType type, CustomizableResourceManager resources)
            {
                this.type = type;
                this.resources = resources;
            }

            public override string ToString()
            {
                switch (type)
                {
                    case OverlapType.Full:
                        return resources.GetString("Full");
                    case OverlapType.Cascade:
                        return resources.GetString("Cascade");
                    case OverlapType.Optimal:
                        return resources.GetString("Optimal");
                    default:
                        return "[ERROR]";
                }
            }
        }

        /// <summary>
        /// Shows the resource text for where the date goes relative to the label.
        /// </summary>
        private class DatePositionInLabelItem
        {
            private UseDate type;
            public UseDate UseDate
            {
                get { return type; }
            }

            CustomizableResourceManager resources;
            public DatePositionInLabelItem(UseDate type, CustomizableResourceManager resources)
            {
                this.type = type;
                this.resources = resources;
            }

            public override string ToString()
            {
                switch (type)
                {
                    case UseDate.Hide:
                        return resources.GetString("DataInLabelHide");
                    case UseDate.Before:
                        return resources.GetString("DataInLabelBefore");
                    case UseDate.After:
                        return resources.GetString("DataInLabelAfter");
                    case UseDate.Above:
                        return resources.GetString("DataInLabelAbove");
                    case UseDate.Below:
                        return resources.GetString("DataInLabelBelow");
                    default:
                        return "[ERROR]";
                }
            }
        }

        /// <summary>
        /// Shows the resource text for which dates and day counts a label shows.
        /// </summary>
        private class DateFormatInLabelItem
        {
            private FormatDate type;
            public FormatDate FormatDate
            {
                get { return type; }
            }

            CustomizableResourceManager resources;
            public DateFormatInLabelItem(FormatDate type, CustomizableResourceManager resources)
            {
                this.type = type;
                this.resources = resources;
            }

            public override string ToString()
            {
                switch (type)
                {
                    case FormatDate.Start:
                        return resources.GetString("DataInLabelFormatStart");
                    case FormatDate.StartEnd:
                        return resources.GetString("DataInLabelFormatStartEnd");
                    case FormatDate.StartEndDays:
                        return resources.GetString("DataInLabelFormatStartEndDays");
                    case FormatDate.StartEndWorkingDays:
                        return resources.GetString("DataInLabelFormatStartEndWorkingDays");
                    case FormatDate.StartEnd2Lines:
                        return resources.GetString("DataInLabelFormatStartEnd2Lines");
                    case FormatDate.Days:
                        return resources.GetString("DataInLabelFormatDays");
                    case FormatDate.WorkingDays:
                        return resources.GetString("DataInLabelFormatWorkingDays");
                    default:
                        return "[ERROR]";
                }
            }
        }

        /// <summary>
        /// Auto shows "Automatic". Any other format previews the current year and the next two,
        /// e.g. "&lt;year&gt;, &lt;year+1&gt;, &lt;year+2&gt;, ...", each formatted with the
        /// prefix. Because the preview uses the current clock year, its text changes from one year
        /// to the next.
        /// </summary>
        private class YearsFormatItem
        {
            private FormatType type;
            public FormatType FormatType
            {
                get { return type; }
            }

            CustomizableResourceManager resources;
            private string prefix;

            public YearsFormatItem(FormatType type, CustomizableResourceManager resources, string prefix = "")
            {
                this.type = type;
                this.resources = resources;
                this.prefix = prefix;
            }

            public override string ToString()
            {
                if (type == FormatType.Auto)
                    return resources.GetString("Automatic");

                int year = DateTime.Now.Year;
                return TimelineHelpers.
                    FormatYear(year, type, prefix) + ", " +
                    TimelineHelpers.FormatYear(year + 1, type, prefix) + ", " +
                    TimelineHelpers.FormatYear(year + 2, type, prefix) + ", ...";
            }

            /// <summary>
            /// Equality compares only FormatType, so items with different prefixes still match.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                YearsFormatItem item = obj as YearsFormatItem;
                if (item == null)
                    return false;

                return FormatType == item.FormatType;
            }
        }

        /// <summary>
        /// Previews quarters 1 to 3 with the prefix. It has no Auto branch, so every type goes
        /// through FormatQuarter.
        /// </summary>
        private class QuartersFormatItem
        {
            private FormatType type;
            public FormatType FormatType
            {
                get { return type; }
            }

            private string prefix;

            public QuartersFormatItem(FormatType type, string prefix = "")
            {
                this.type = type;
                this.prefix = prefix;
            }

            public override string ToString()
            {
                return TimelineHelpers.
                    FormatQuarter(1, type, prefix) + ", " +
                    TimelineHelpers.FormatQuarter(2, type, prefix) + ", " +
                    TimelineHelpers.FormatQuarter(3, type, prefix) + ", ...";
            }

            /// <summary>
            /// Equality compares only FormatType and ignores the prefix.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                QuartersFormatItem item = obj as QuartersFormatItem;
                if (item == null)
                    return false;

                return FormatType == item.FormatType;
            }
        }


        /// <summary>
        /// Previews periods 1 to 3 with the prefix. Like quarters, it has no Auto branch.
        /// </summary>
        private class PeriodsFormatItem
        {
            private FormatType type;
            public FormatType FormatType
            {
                get { return type; }
            }

            private string prefix;

            public PeriodsFormatItem(FormatType type, string prefix = "")
            {
                this.type = type;
                this.prefix = prefix;
            }

            public override string ToString()
            {
                return TimelineHelpers.FormatPeriod(1, type, prefix) + ", " +
                    TimelineHelpers.FormatPeriod(2, type, prefix) + ", " +
                    TimelineHelpers.FormatPeriod(3, type, prefix) + ", ...";
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                PeriodsFormatItem item = obj as PeriodsFormatItem;
                if (item == null)
                    return false;

                return FormatType == item.FormatType;
            }
        }

        /// <summary>
        /// Auto shows "Automatic". Other formats preview months 1 to 3 in the culture passed in,
        /// which can differ from the UI culture.
        /// </summary>
        private class MonthsFormatItem
        {
            private FormatType type;
            public FormatType FormatType
            {
                get { return type; }
            }

            private CultureInfo info;
            CustomizableResourceManager resources;

            public MonthsFormatItem(FormatType type, CultureInfo info, CustomizableResourceManager resources)
            {
                this.type = type;
                this.info = info;
                this.resources = resources;
            }

            public override string ToString()
            {
                DateTimeFormatInfo df = info.DateTimeFormat;

                if (type == FormatType.Auto)
                    return resources.GetString("Automatic");

                return TimelineHelpers.FormatMonth(1, type, info) + ", " +
                    TimelineHelpers.FormatMonth(2, type, info) + ", " +
                    TimelineHelpers.FormatMonth(3, type, info) + ", ...";
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                MonthsFormatItem item = obj as MonthsFormatItem;
                if (item == null)
                    return false;

                return FormatType == item.FormatType;
            }
        }

        /// <summary>
        /// Auto shows "Automatic". Other formats preview weeks 1 to 3 with the prefix.
        /// </summary>
        private class WeeksFormatItem
        {
            private FormatType type;
            public FormatType FormatType
            {
                get { return type; }
            }

            CustomizableResourceManager resources;
            private string prefix;
            public WeeksFormatItem(FormatType type, CustomizableResourceManager resources, string prefix = "")
            {
                this.type = type;
                this.resources = resources;
                this.prefix = prefix;
            }

            public override string ToString()
            {
                if (type == FormatType.Auto)
                    return resources.GetString("Automatic");
                return TimelineHelpers.FormatWeek(1, type, prefix) + ", " +
                    TimelineHelpers.FormatWeek(2, type, prefix) + ", " +
                    TimelineHelpers.FormatWeek(3, type, prefix) + ", ...";
            }


            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                WeeksFormatItem item = obj as WeeksFormatItem;
                if (item == null)
                    return false;

                return FormatType == item.FormatType;
            }
        }


        /// <summary>
        /// Auto shows "Automatic". Other formats preview three consecutive fixed dates in the given
        /// culture, so the sample text does not depend on today's date.
        /// </summary>
        private class DaysFormatItem
        {
            private FormatType type;
            public FormatType FormatType
            {
                get { return type; }
            }

            private CultureInfo info;
            CustomizableResourceManager resources;

            public DaysFormatItem(FormatType type, CultureInfo info, CustomizableResourceManager resources)
            {
                this.type = type;
                this.info = info;
                this.resources = resources;
            }

            public override string ToString()
            {
                DateTimeFormatInfo df = info.DateTimeFormat;

                if (type == FormatType.Auto)
                    return resources.GetString("Automatic");

                return TimelineHelpers.FormatDay(new DateTime(2014, 9, 1), type, info) + ", " +
                    TimelineHelpers.FormatDay(new DateTime(2014, 9, 2), type, info) + ", " +
                    TimelineHelpers.FormatDay(new DateTime(2014, 9, 3), type, info) + ", ...";
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                DaysFormatItem item = obj as DaysFormatItem;
                if (item == null)
                    return false;

                return FormatType == item.FormatType;
            }
        }

        /// <summary>
        /// Every property reads or writes an attribute of its own XmlElement. The parameterless
        /// constructor leaves XmlElement null, so any property access throws until it is assigned.
        /// </summary>
        private class HolidayItem
        {
            public XmlElement XmlElement { get; set; }

            public DateTime Date
            {
                get
                {
                    // The "date" attribute is parsed and written through FileHelpers, so its
                    // stored text format is whatever those two helpers use.
                    return FileHelpers.ToDateTime(XmlElement.GetAttribute("date"));
                }

                set
                {
                    XmlElement.SetAttribute("date", FileHelpers.ToString(value));
                }
            }

            public string Holiday
            {
                get { return XmlElement.GetAttribute("name"); }

                // The name is trimmed on write; assigning null throws NullReferenceException at
                // Trim.
                set { XmlElement.SetAttribute("name", value.Trim()); }
            }

            public bool Manual
            {
                // A missing or unparsable "manual" attribute reads as false, the fallback passed
                // to ParseBool; writes store "1" or "0".
                get { return FileHelpers.ParseBool(XmlElement.GetAttribute("manual"), false); }
                set { XmlElement.SetAttribute("manual", value ? "1" : "0"); }
            }

            public HolidayItem(XmlElement xHoliday)
            {
                // Cloning keeps edits off the source document's element. Reassigning through the
                // setters then normalises the copy: the name is trimmed, the date is rewritten by
                // FileHelpers.ToString, and manual becomes "1" or "0".
                XmlElement = (XmlElement)xHoliday.Clone();
                Holiday = xHoliday.GetAttribute("name");
                Date = FileHelpers.ToDateTime(xHoliday.GetAttribute("date"));
                Manual = FileHelpers.ParseBool(xHoliday.GetAttribute("manual"), false);
            }

            public HolidayItem()
            {
            }
        }

        /// <summary>
        /// Built from a country element's name and code attributes. Each region is wrapped with a
        /// back reference to this country.
        /// </summary>
        private class CountryItem
        {

            public string Name { get; private set; }
            public string Code { get; private set; }
            public List<RegionItem> RegionItems { get; private set; }


            public CountryItem(XmlElement xCountry)
            {
                Name = xCountry.GetAttribute("name");
                Code = xCountry.GetAttribute("code");

                RegionItems = new List<RegionItem>();

                // The relative XPath reads only regions/region children of this country; a country
                // without them gets an empty list, not null.
                foreach (XmlElement xRegion in xCountry.SelectNodes("./regions/region"))
                {
                    RegionItem item = new RegionItem(xRegion, this);
                    RegionItems.Add(item);
                }
            }

            public override string ToString()
            {
                return Name;
            }
        }

        private class RegionItem
        {
            public CountryItem CountryItem { get; private set; }
            public string Name { get; private set; }
            public string Code { get; private set; }

            public RegionItem(XmlElement xRegion, CountryItem countryItem)
            {
                CountryItem = countryItem;
                Name = xRegion.GetAttribute("name");
                Code = xRegion.GetAttribute("code");
            }

            /// <summary>
            /// Region with no country and empty name and code.
            /// </summary>
            public RegionItem()
            {
                CountryItem = null;
                Name = "";
                Code = "";
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// WebClient whose requests time out after 5000 ms. This applies to every request it
        /// creates through GetWebRequest.
        /// </summary>
        class WebClientExt : WebClient
        {
            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                w.Timeout = 5000;
                return w;
            }
        }

        #endregion

        public enum InsertMode
        {
            Before, After
        }
    }
}
