/*
 * Exposes one calendar row's XML element as typed properties. Getters parse its attributes through
 * FileHelpers, mostly with a fallback default. Setters write strings straight back into the same
 * element, so edits change the owning document at once. Only the period type is read in the
 * constructor and cached; every other property reads the element afresh.
 */
using telteZo.Helpers;
using System;
using System.Xml;

namespace telteZo.Modules.TimelineWizard.Settings
{
    public class TimelineCalendarRowSettings
    {
        XmlElement xRow;
        PeriodType type;

        public TimelineCalendarRowSettings(XmlElement xRow)
        {
            this.xRow = xRow;
            this.type = (PeriodType)FileHelpers.ParseInt(xRow.GetAttribute("type"));
        }

        public PeriodType Type { get { return type; } }

        public bool Visible
        {
            get { return FileHelpers.ParseBool(xRow.GetAttribute("visible")); }
            set { xRow.SetAttribute("visible", value ? "1" : "0"); }
        }

        public FormatType Format
        {
            get { return (FormatType)FileHelpers.ParseInt(xRow.GetAttribute("format"), 0); }
            set { xRow.SetAttribute("format", ((int)value).ToString()); }
        }

        public string Prefix
        {
            get { return xRow.GetAttribute("prefix"); }
            set { xRow.SetAttribute("prefix", value); }
        }

        public float FontSize
        {
            get { return FileHelpers.ParseFloat(xRow.GetAttribute("fontSize"), 8); }
            // Invariant culture keeps the decimal point, so 8.5 is written as "8.5" under any
            // locale.
            set { xRow.SetAttribute("fontSize", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        public float Height
        {
            get { return FileHelpers.ParseFloat(xRow.GetAttribute("height"), 13.63181f); }
            set { xRow.SetAttribute("height", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        public bool Overflow
        {
            // The fallback passed for a missing or unusable attribute depends on the cached type:
            // period types whose integer value exceeds 4 pass true.
            get { return FileHelpers.ParseBool(xRow.GetAttribute("overflow"), (int)type > 4); }
            set { xRow.SetAttribute("overflow", value ? "1" : "0"); }
        }
    }
}
