using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Settings;
using System;
using System.Globalization;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    /// <summary>
    /// The plan settings, read from and written straight to the settings XML element; attribute
    /// names and defaults are those the import uses.
    /// </summary>
    public class TimelineSettings
    {
        /// <summary>
        /// Every property reads the XML on each access and every setter writes it at once, so
        /// nothing here is cached.
        /// </summary>
        XmlElement xSettings;

        public Timeline Timeline { get; private set; }
        public TimelineCalendarSettings Calendar { get; private set; }

        public TimelineSettings(Timeline timeline, XmlElement xSettings)
        {
            this.Timeline = timeline;
            this.xSettings = xSettings;
            this.Calendar = new TimelineCalendarSettings((XmlElement)xSettings.SelectSingleNode("calendar"));
        }

        public DateTime Start
        {
            get { return xSettings.GetAttribute("start").ToDateTime(); }
            set { xSettings.SetAttribute("start", FileHelpers.ToString(value)); }
        }

        public DateTime End
        {
            get { return xSettings.GetAttribute("end").ToDateTime(); }
            set { xSettings.SetAttribute("end", FileHelpers.ToString(value)); }
        }

        /// <summary>
        /// Calendar days from Start through End, both included.
        /// </summary>
        public int Days => TimelineHelpers.GetDays(Start, End, this) + 1;

        public CultureInfo CultureInfo
        {
            get
            {
                string name = xSettings.GetAttribute("culture");
                if (!string.IsNullOrEmpty(name))
                    return new CultureInfo(name);
                // With no culture stored, the current UI culture is used if it is neutral, else
                // its parent, so "en-US" gives "en".
                return UiHelpers.CurrentCulture.IsNeutralCulture ? UiHelpers.CurrentCulture : UiHelpers.CurrentCulture.Parent;
            }
            set { xSettings.SetAttribute("culture", value.Name); }
        }

        public bool Rtl { get => GetBool("rtl"); set => SetBool("rtl", value); }
        public bool Distribute { get => GetBool("distribute"); set => SetBool("distribute", value); }
        public bool ShowRowBorders { get => GetBool("gridLines"); set => SetBool("gridLines", value); }
        public bool ShadeAlternateRows { get => GetBool("altRowShades"); set => SetBool("altRowShades", value); }
        public bool FirstRowShade { get => GetBool("firstRowShade"); set => SetBool("firstRowShade", value); }
        public bool ShadeAlternatePeriods { get => GetBool("shadeAltPeriods"); set => SetBool("shadeAltPeriods", value); }
        public bool FirstPeriodShade { get => GetBool("firstPeriodShade"); set => SetBool("firstPeriodShade", value); }

        public SeparatorsType AlternatePeriods
        {
            // A missing or unparsable altPeriods value reads as 4.
            get { return (SeparatorsType)FileHelpers.ParseInt(xSettings.GetAttribute("altPeriods"), 4); }
            set { xSettings.SetAttribute("altPeriods", ((int)value).ToString()); }
        }

        public float HeadingsFontSize { get => GetFloat("headingsFontSize", 10f); set => SetFloat("headingsFontSize", value); }
        public float AutoSizeElement { get => GetFloat("autoSizeElement", 0.75f); set => SetFloat("autoSizeElement", value); }
        public float AutoSizeLabel { get => GetFloat("autoSizeLabel", 0f); set => SetFloat("autoSizeLabel", value); }
        public float AutoSizeMilestone { get => GetFloat("autoSizeMilestone", 0.75f); set => SetFloat("autoSizeMilestone", value); }

        /// <summary>
        /// The stored sizes; 0 means automatic.
        /// </summary>
        public float ElementSizeRaw => GetFloat("elementSize", 0f);
        public float LabelFontSizeRaw => GetFloat("labelFontSize", 0f);
        /// <summary>
        /// With no milestoneSize stored, the stored elementSize is used, so a plan with only
        /// elementSize sizes milestones the same.
        /// </summary>
        public float MilestoneSizeRaw => GetFloat("milestoneSize", ElementSizeRaw);

        /// <summary>
        /// The effective sizes: the stored size, or with 0 the automatic factor times the largest
        /// row font size (for labels that font size itself when the factor is 0).
        /// </summary>
        public float ElementSize
        {
            // With no stored size, factor 0.75 and a largest row font of 12, this is 9.
            get { return ElementSizeRaw > 0 ? ElementSizeRaw : AutoSizeElement * Timeline.MaxFontSize; }
            set { SetFloat("elementSize", value); }
        }

        public float LabelFontSize
        {
            // With factor 0.5 and a largest row font of 12 the label size is 6; with factor 0 it
            // is 12.
            get { return LabelFontSizeRaw > 0 ? LabelFontSizeRaw : AutoSizeLabel > 0 ? AutoSizeLabel * Timeline.MaxFontSize : Timeline.MaxFontSize; }
            set { SetFloat("labelFontSize", value); }
        }

        public float MilestoneSize
        {
            get { return MilestoneSizeRaw > 0 ? MilestoneSizeRaw : AutoSizeMilestone * Timeline.MaxFontSize; }
            set { SetFloat("milestoneSize", value); }
        }

        /// <summary>
        /// With no braceHeight stored, this follows the effective ElementSize, automatic sizing
        /// included.
        /// </summary>
        public float BraceHeight => GetFloat("braceHeight", ElementSize);

        public UseDate LabelDate
        {
            get { return (UseDate)FileHelpers.ParseInt(xSettings.GetAttribute("labelDate"), 0); }
            set { xSettings.SetAttribute("labelDate", ((int)value).ToString()); }
        }

        public FormatDate LabelDateFormat
        {
            get { return (FormatDate)FileHelpers.ParseInt(xSettings.GetAttribute("labelDateFormat"), 1); }
            set { xSettings.SetAttribute("labelDateFormat", ((int)value).ToString()); }
        }

        public TextPosition LabelPosition
        {
            get { return (TextPosition)FileHelpers.ParseInt(xSettings.GetAttribute("labelPosition"), 5); }
            set { xSettings.SetAttribute("labelPosition", ((int)value).ToString()); }
        }

        public TextPosition LabelPositionMilestone
        {
            get { return (TextPosition)FileHelpers.ParseInt(xSettings.GetAttribute("labelPositionMilestone"), 5); }
            set { xSettings.SetAttribute("labelPositionMilestone", ((int)value).ToString()); }
        }

        bool GetBool(string name) => FileHelpers.ParseBool(xSettings.GetAttribute(name), false);
        /// <summary>
        /// Booleans are stored as "1" and "0".
        /// </summary>
        void SetBool(string name, bool value) => xSettings.SetAttribute(name, value ? "1" : "0");
        float GetFloat(string name, float defaultValue) => FileHelpers.ParseFloat(xSettings.GetAttribute(name), defaultValue);
        /// <summary>
        /// Written with the invariant culture, so 0.75 stays "0.75" under a comma-decimal culture
        /// and parses back.
        /// </summary>
        void SetFloat(string name, float value) => xSettings.SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
    }
}
