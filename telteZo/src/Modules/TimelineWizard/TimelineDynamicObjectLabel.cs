/*
 * Represents a label attached to a timeline dynamic object. Its alignment and text position are
 * kept as attributes of an XML element, and its placement is measured against a PowerPoint shape.
 * Subclasses override Update, and the protected helpers measure how far the label text runs out of
 * the calendar column and swap in the short text.
 */
using System.Drawing;
using System.Xml;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.TimelineWizard {
    public class TimelineDynamicObjectLabel : TimelineObject {

        private XmlElement xLabel;

        public Shape Shape { get; set; }
        public Timeline Timeline { get; private set; }
        public TimelineDynamicObject TimelineDynamicObject { get; private set; }
        public string Id { get; private set; }
        public Color Color { get; set; }

        public TextAlignment TextAlignment {
            // A missing or unparsable "align" attribute falls back to 2, cast to TextAlignment.
            get { return (TextAlignment)FileHelpers.ParseInt(xLabel.GetAttribute("align"), 2); }
            set { xLabel.SetAttribute("align", ((int)value).ToString()); }
        }

        public TextPosition TextPosition {
            get {
                // While MilestoneLineGlobal is set, the position is always Bottom and the setter
                // ignores writes, so any stored "pos" is kept.
                if (TimelineDynamicObject.MilestoneLineGlobal)  return TextPosition.Bottom;
                // Without a "pos" attribute, the default comes from the timeline settings, picked
                // by whether the object is a milestone.
                TextPosition defPos = TimelineDynamicObject.Milestone ? Timeline.Settings.LabelPositionMilestone : Timeline.Settings.LabelPosition;
                return (TextPosition)FileHelpers.ParseInt(xLabel.GetAttribute("pos"), (int)defPos);
            }
            set {
                if(!TimelineDynamicObject.MilestoneLineGlobal)
                    xLabel.SetAttribute("pos", ((int)value).ToString());
            }
        }

        public RectangleF TextRect { get; set; }

        public TimelineDynamicObjectLabel(XmlElement xLabel, TimelineDynamicObject dybObj) {
            this.xLabel = xLabel;
            TimelineDynamicObject = dybObj;
            Timeline = dybObj.Timeline;
            Id = xLabel.GetAttribute("id");
        }

        public virtual void Update() { }
		
		/// <summary>
		/// Returns a signed overflow: positive past the column's right edge (checked first),
		/// negative past its left edge, otherwise 0. Example: Left 100, Width 20, Right position,
		/// textWidth 50 gives 120 to 170, and a column right of 160 returns 10.
		/// </summary>
		protected float FitTextRectInCalendar(float textWidth, TextPosition textPosition) {
            float left = Shape.Left;
            float width = Shape.Width;
            float textRectLeft, textRectRight;
            if (textPosition == TextPosition.Left) {
                textRectLeft = left - textWidth;
                textRectRight = left;
            } else if (textPosition == TextPosition.Right) {
                textRectLeft = left + width;
                textRectRight = left + width + textWidth;
            } else {
                float center = left + width / 2;
                textRectLeft = center - textWidth / 2;
                textRectRight = center + textWidth / 2;
            }
			if (textRectRight > Timeline.CalendarColumn.Right) {
                return textRectRight - Timeline.CalendarColumn.Right;
            } else if (textRectLeft < Timeline.CalendarColumn.Left) {
                return textRectLeft - Timeline.CalendarColumn.Left;
            }
            return 0;
		}

        /// <summary>
        /// Reads the current TextRect, so it must be set first. Returns true only after replacing
        /// the text with ShortText and refreshing TextRect from the new bounds.
        /// </summary>
        protected bool SetShortText(Microsoft.Office.Core.TextRange2 tr, float to) {
            if ((to < 0 && TextRect.Right > Timeline.CalendarColumn.Right) || (to > 0 && TextRect.Left < Timeline.CalendarColumn.Left)) {
                tr.Delete();
                tr.Text = TimelineDynamicObject.ShortText;
                TextRect = new RectangleF(tr.BoundLeft, tr.BoundTop, tr.BoundWidth, tr.BoundHeight);
                return true;
            }
            return false;
        }
    }
}
