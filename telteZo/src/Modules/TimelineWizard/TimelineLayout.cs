using telteZo.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    /// <summary>
    /// Wraps one layout element of the plan and finds its sections; a missing section gives null.
    /// </summary>
    public class TimelineLayout
    {
        public XmlElement XmlElement { get; private set; }
        public string Id => XmlElement.GetAttribute("id");
        public string Name => XmlElement.GetAttribute("name");

        /// <summary>
        /// True for a layout that came with an imported plan rather than from the style.
        /// </summary>
        public bool External { get; set; }

        public XmlElement Standard => Section("standard");
        public XmlElement Canvas => Section("canvas");
        public XmlElement RowShades => Section("rows/shades");
        public XmlElement AltRowShades => Section("rows/altShades");
        public XmlElement IntervalShades => Section("intervalshades");
        public XmlElement AltPeriodShades => Section("calendar/altPeriodShades");
        public XmlElement CalendarWeekendShades => Section("calendar/weekendShades");
        public XmlElement CalendarHolidayShades => Section("calendar/holidayShades");
        public XmlElement CalendarLabels => Section("calendar/labels");
        public XmlElement CalendarBrackets => Section("calendar/brackets");
        public XmlElement CalendarSeparatorsStandard => Section("calendar/separators/standard");
        public XmlElement CalendarSeparatorsElement => Section("calendar/separators");

        public List<TimelineColor> Colors => ReadColors("colors");
        public bool ColorsCustom => FileHelpers.ParseBool(Section("colors")?.GetAttribute("custom") ?? "", false);
        public List<TimelineColor> ShadesColors => ReadColors("intervalshades/colors");
        public bool ShadesColorsCustom => FileHelpers.ParseBool(Section("intervalshades/colors")?.GetAttribute("custom") ?? "", false);

        /// <summary>
        /// The calendar element formats by shape type (calendar/elements/element[@type]).
        /// </summary>
        public Dictionary<ShapeType, XmlElement> CalendarElements { get; private set; }

        /// <summary>
        /// The outer borders of the timeline (timeline/border[@type]) by border type.
        /// </summary>
        public Dictionary<BorderType, XmlElement> TimelineBorders { get; private set; }

        public TimelineLayout(XmlElement xLayout)
        {
            XmlElement = xLayout;

            CalendarElements = new Dictionary<ShapeType, XmlElement>();
            foreach (XmlElement xElement in xLayout.SelectNodes("calendar/elements/element"))
                CalendarElements[(ShapeType)FileHelpers.ParseInt(xElement.GetAttribute("type"))] = xElement;

            TimelineBorders = new Dictionary<BorderType, XmlElement>();
            foreach (XmlElement xBorder in xLayout.SelectNodes("timeline/border"))
                TimelineBorders[(BorderType)FileHelpers.ParseInt(xBorder.GetAttribute("type"))] = xBorder;
        }

        public XmlElement GetColumn(ColumnType type) => Section(string.Format("columns/column[@type='{0}']", (int)type));
        public XmlElement GetHeading(ColumnType type) => Section(string.Format("columns/column[@type='{0}']/heading", (int)type));
        public XmlElement GetColumnBorder(ColumnType type, BorderType border) => Section(string.Format("columns/column[@type='{0}']/border[@type='{1}']", (int)type, (int)border));
        public XmlElement GetHeadingBorder(ColumnType type, BorderType border) => Section(string.Format("columns/column[@type='{0}']/heading/border[@type='{1}']", (int)type, (int)border));
        public XmlElement GetRowBorder(BorderType border) => Section(string.Format("rows/border[@type='{0}']", (int)border));
        public XmlElement GetCalendarRow(PeriodType type) => Section(string.Format("calendar/rows/row[@type='{0}']", (int)type));
        public XmlElement GetCalendarSeparator(SeparatorsType type) => Section(string.Format("calendar/separators/separator[@type='{0}']", (int)type));

        /// <summary>
        /// A calendar border of the given type: the one for the period row and the visible
        /// separators if the layout has it, else the one without period.
        /// </summary>
        public XmlElement GetCalendarBorder(BorderType border, PeriodType period, SeparatorsType separators)
        {
            List<XmlElement> borders = XmlElement.SelectNodes(string.Format("calendar/borders/border[@type='{0}']", (int)border)).Cast<XmlElement>().ToList();
            return borders.FirstOrDefault(b => b.GetAttribute("period") == ((int)period).ToString() && (!b.HasAttribute("separators") || b.GetAttribute("separators") == ((int)separators).ToString()))
                ?? borders.FirstOrDefault(b => !b.HasAttribute("period"));
        }

        /// <summary>
        /// The inset "offset1" (start) or "offset2" (end) of a border or shade; 0 when not given.
        /// </summary>
        public float GetOffset(XmlElement xElement, int index)
        {
            return xElement == null ? 0f : FileHelpers.ParseFloat(xElement.GetAttribute("offset" + index), 0f);
        }

        public override string ToString() => Name;

        XmlElement Section(string xpath) => XmlElement.SelectSingleNode(xpath) as XmlElement;

        List<TimelineColor> ReadColors(string xpath)
        {
            return XmlElement.SelectNodes(xpath + "/color").Cast<XmlElement>().Select(c => new TimelineColor(c.GetAttribute("value"))).ToList();
        }
    }
}
