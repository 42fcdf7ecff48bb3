/*
 * Represents one column of a timeline table that is backed by an XML element, and exposes its
 * attributes as typed properties alongside its horizontal layout. Left is found by walking back
 * through the columns by Index, one step before this column each time. Width depends on the column
 * type: the calendar column takes whatever space the other columns leave, while a text column is
 * as wide as its widest row text or its heading. UpdateWidth and UpdateLeft push these values onto
 * the row text shapes and onto the heading shape. The layout members read a cached visibility flag
 * that is refreshed only when Visible is read or set.
 */
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Highlights;
using System;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineColumn : TimelineObject
    {
        public XmlElement Xml { get; private set; }
        public ColumnType Type { get; private set; }
        public int Index { get; set; }
        public TimelineHeading Heading { get; private set; }
        public string Id { get; private set; }
        public Timeline Timeline { get; private set; }
        /// <summary>
        /// Searches all columns on each call and returns null for the column at index 0 or when no
        /// column has the index just below this one.
        /// </summary>
        public TimelineColumn PreviousColumn
        {
            get
            {
                return Timeline.Columns.Values
                .FirstOrDefault(c => c.Index == Index - 1);
            }
        }
        public string Label { get { return Xml.GetAttributeInCulture("label", Timeline.Settings.CultureInfo); } }
        public string UserLabel
        {
            get { return Xml.GetAttribute("userLabel"); }
            set { Xml.SetAttribute("userLabel", value); }
        }
        public bool HasUserLabel { get { return !string.IsNullOrEmpty(UserLabel); } }
        /// <summary>
        /// Cache read by Width, MinWidth, UpdateWidth and UpdateLeft. It starts false and follows
        /// the XML only after the Visible getter or setter has run.
        /// </summary>
        bool visible;
        public bool Visible
        {
            get
            {
                visible = Xml.GetAttribute("visible").ParseBool();
                return visible;
            }
            set
            {
                visible = value;
                Xml.SetAttribute("visible", visible ? "1" : "0");
            }
        }
        public float FontSize
        {
            get { return Xml.GetAttribute("fontSize").ParseFloat(12f); }
            // Written with the invariant culture so the decimal separator does not depend on the
            // user's locale. A missing or unparseable value reads as 12.
            set { Xml.SetAttribute("fontSize", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }
        public TextAlignment TextAlignment
        {
            get
            {
                return TextAlignmentRtl((TextAlignment)Xml.GetAttribute("align").ParseInt(1));
            }
            set
            {
                Xml.SetAttribute("align", ((int)TextAlignmentRtl(value)).ToString());
            }
        }
        /// <summary>
        /// Swaps Left and Right in right-to-left timelines and passes other values through
        /// unchanged. Because both the getter and the setter apply it, the stored attribute keeps
        /// its left-to-right meaning.
        /// </summary>
        private TextAlignment TextAlignmentRtl(TextAlignment align)
        {
            if (Timeline.Settings.Rtl)
            {
                if (align == TextAlignment.Left) return TextAlignment.Right;
                if (align == TextAlignment.Right) return TextAlignment.Left;
            }
            return align;
        }
        public float Left
        {
            get
            {
                // Recursive: with Timeline.Left at 10 and a first column 80 wide, the second
                // column starts at 90.
                if (PreviousColumn == null) return Timeline.Left;
                return PreviousColumn.Left + PreviousColumn.Width;
            }
        }
        public float Width
        {
            get
            {
                if (!visible)
                    return 0f;

                if (Type == ColumnType.Calendar) // calendar
                {
                    // The calendar column fills what the other columns leave, but never less than
                    // 100. With Timeline.Width at 700 and the others summing to 350 it gets 350;
                    // if the others sum to 650 it gets 100.
                    return Math.Max(
                        Timeline.Width - Timeline.Columns
                            .Where(kvp => kvp.Value.Type != ColumnType.Calendar)
                            .Sum(kvp => kvp.Value.Width),
                        100f);
                }
                if (Timeline.Rows.Count > 0)
                {
                    // A text column grows to the widest row text of its own column type and is
                    // never narrower than its heading.
                    return Math.Max(
                        Timeline.Rows.Max(row => row.Texts[Type].MinWidth),
                        Heading.Width);
                }
                else
                {
                    return Heading.Width;
                }
            }
        }
        public float MinWidth
        {
            get
            {
                if (!visible)
                    return 0f;

                if (Type == ColumnType.Calendar) // calendar
                {
                    return 100f;
                }
                if (Timeline.Rows.Count == 0)
                    return Heading.MinWidth;
                return Math.Max(
                    Timeline.Rows.Max(row => row.Texts[Type].MinWidth),
                    Heading.MinWidth);
            }
        }
        public float Right { get { return Left + Width; } }
        public TimelineColumn(XmlElement xml, Timeline timeline, int index)
        {
            Xml = xml;
            this.Timeline = timeline;
            Type = (ColumnType)xml.GetAttribute("type").ParseInt();
            Index = index;
            Id = xml.GetAttribute("id");
            if (string.IsNullOrEmpty(Id))
            {
                Id = Guid.NewGuid().ToString();
                xml.SetAttribute("id", Id);
            }

            Heading = new TimelineHeading(this);

            Highlight = new TimelineColumnHighlight(this);
        }
        /// <summary>
        /// Computes Width once and applies it to this type's text shape in every row and to the
        /// heading. The heading is recreated if absent before its text is updated.
        /// </summary>
        public void UpdateWidth()
        {
            if (!visible) return;

            var w = Width;
            foreach (var row in Timeline.Rows)
            {
                row.Texts[Type].Shape.SetWidth(w);
            }

            if (Heading == null)
            {
                Heading = new TimelineHeading(this);
            }
            Heading.Shape.SetWidth(w);
            Heading.UpdateText();
        }
        public void UpdateLeft()
        {
            if (!visible) return;

            var l = Left;
            foreach (var row in Timeline.Rows)
            {
                row.Texts[Type].Shape.SetLeft(l);
            }
        }
        public void ReleaseComObjects()
        {
            if (Heading != null)
                Heading.ReleaseComObjects();
        }

        public void FindShapes()
        {
            // Hidden columns and the calendar column have no heading shapes to look up. Reading
            // Visible here also refreshes the cached flag.
            if (!Visible || Type == ColumnType.Calendar)
                return;

            Heading.FindShapes();
        }
    }
}
