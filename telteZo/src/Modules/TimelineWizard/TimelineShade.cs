/*
 * Draws a date interval as a rectangle on a PowerPoint slide. The rectangle runs from just below
 * the calendar to the bottom of the last row. When the shade has text, it also gets a brace
 * freeform and, unless distribution is on, a hidden line beneath it. Create finds or adds the
 * rectangle by name, then sizes it before positioning it, and styles the line and fill only on a
 * newly added shape. FindShapes instead relinks to shapes already on the slide and throws when a
 * required one is missing. The colour lives in the shade's XML element as a palette index with an
 * rgb fallback, and COM objects taken from shapes are released right after use.
 */
namespace telteZo.Modules.TimelineWizard {
    using telteZo.Helpers;
    using telteZo.Modules.TimelineWizard.Exceptions;
    using telteZo.Modules.TimelineWizard.Highlights;
    using Linq = System.Linq.Enumerable;
    using Core = Microsoft.Office.Core;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents a timeline shade that is defined by an interval between two dates
    /// </summary>
    public class TimelineShade : TimelineDynamicObject {
        /// <summary>
        /// The shape of the bracket
        /// </summary>
        public PowerPoint.Shape ShapeBrace { get; set; }
        /// <summary>
        /// Gets or sets the group index for shades that represent the same group
        /// </summary>
        public int Group { get; set; }
        /// <summary>
        /// Gets a boolean indicating whether the shade is selected or not
        /// </summary>
        public bool Selected { get; set; }
        /// <summary>
        /// Gets a boolean indicating whether the shape color is the default or not
        /// </summary>
        public bool IsColorDefault { get; private set; }

        /// <summary>
        /// Initializes a new instance of a <see cref="TimelineShade"/>
        /// </summary>
        /// <param name="xShade">An XML element of the shade</param>
        /// <param name="timeline">The timeline where the shade belongs to</param>
        public TimelineShade(XmlElement xShade, Timeline timeline) : base(xShade, timeline) {
            // The shade's "label" child element is handed to the label, or null when the element
            // has none.
            TimelineDynObjLabel = new TimelineShadeLabel(xShade.SelectSingleNode("label") as XmlElement, this);
            Highlight = new TimelineShadeHighlight(this);
        }

        /// <summary>
        /// Updates the width and height of the timeline shade
        /// </summary>
        public void UpdateSize() {
            // Both offsets come from the weekend-shade layout node, with 0 as the fallback when an
            // attribute is absent.
            float offset1 = FileHelpers.ParseFloat(Timeline.Layout.CalendarWeekendShades.GetAttribute("offset1"), 0.0f);
            float offset2 = FileHelpers.ParseFloat(Timeline.Layout.CalendarWeekendShades.GetAttribute("offset2"), 0.0f);

            // Example: calendar bottom 100, offset1 5, last row top 300 and height 40, offset2 5
            // give top 105 and height 340 - 105 - 5 = 230. Rows must be non-empty, because Last
            // throws on an empty sequence.
            float top = Timeline.Calendar.Bottom + offset1;
            float height = Linq.Last(Timeline.Rows).Top + Linq.Last(Timeline.Rows).Height - top - offset2;

            // Without an attached shape the whole update is skipped, including the text-frame and
            // width work.
            if (Shape != null) {
                Shape.SetHeight(height);
                Shape.SetTop(top);

                // The outline weight counts only when the outline is visible; it is later
                // subtracted from the width.
                float lineWeight = 0;
                PowerPoint.LineFormat sl = Shape.Line;
                if (sl.Visible == Core.MsoTriState.msoTrue)
                    lineWeight = sl.Weight;
                Marshal.ReleaseComObject(sl);

                // Word wrap and autosize are switched off so the text frame cannot resize the box
                // set here; each is written only when it differs.
                if (Shape.HasTextFrame == Core.MsoTriState.msoTrue) {
                    PowerPoint.TextFrame2 tf2 = Shape.TextFrame2;
                    if (tf2.WordWrap != Core.MsoTriState.msoFalse) {
                        tf2.WordWrap = Core.MsoTriState.msoFalse;
                    }
                    if (tf2.AutoSize != Core.MsoAutoSize.msoAutoSizeNone) {
                        tf2.AutoSize = Core.MsoAutoSize.msoAutoSizeNone;
                    }
                    Marshal.ReleaseComObject(tf2);
                }

                // Clamps the interval to the timeline range. Example: a shade from 1 to 10 March
                // with settings from 5 to 31 March gives start 5 March and end 10 March.
                DateTime start = Start > Timeline.Settings.Start ?
                    Start : Timeline.Settings.Start;
                DateTime end = End < Timeline.Settings.End ?
                    End : Timeline.Settings.End;

                // If GetDays returns 5 with DayWidth 10 and a line weight of 1, the width is (5 +
                // 1) * 10 - 1 = 59.
                if (start <= end) {
                    //+1 is due to the fact with StartsAndEndsAt the count begins at 0 (not 1)
                    Shape.Width = (TimelineHelpers.GetDays(start, end, Timeline.Settings) + 1) *
                        Timeline.DayWidth - lineWeight;
                } else {
                    // When the interval lies wholly outside the timeline, the clamped start passes
                    // the end and the shade collapses to zero width.
                    Shape.Width = 0;
                }
            }
        }

        /// <summary>
        /// Updates the left and right position of the timeline shade
        /// </summary>
        public void UpdatePosition() {
            // Unlike UpdateSize, this method does not check for a null Shape, so a shape must be
            // attached first.
            float lineWeight = 0;
            PowerPoint.LineFormat sl = Shape.Line;
            if (sl.Visible == Core.MsoTriState.msoTrue)
                lineWeight = sl.Weight;
            Marshal.ReleaseComObject(sl);
            //For the left, consider if the interval start is actually within the diagram
            //If it's outside, then don't show the beginning of the interval
            DateTime start = Start > Timeline.Settings.Start ?
                Start : Timeline.Settings.Start;
            // Example: column left 50, GetDays 3, DayWidth 10 and weight 2 give 50 + 30 + 1 = 81.
            // The half-weight shift pairs with the weight taken off the width, keeping the outline
            // inside the day span.
            float left = Timeline.CalendarColumn.Left + TimelineHelpers.GetDays(Timeline.Settings.Start, start, Timeline.Settings) *
                Timeline.DayWidth + (lineWeight / 2);
            Shape.SetLeft(left);

            // Mirroring happens after SetLeft, so the helper is given the shape at its
            // left-to-right position.
            if (Timeline.Settings.Rtl) {
                Shape.Left = TimelineHelpers.ShapePositionToRtl(Shape, Timeline);
            }

            //Update start-end position of the shade
            SetStartEndPosition();
        }

        /// <summary>
        /// Updates the color of the timeline shade
        /// </summary>
        public void UpdateColor() {
            //Set the style of the elements
            XmlElement fillNode = Timeline.Layout.IntervalShades.SelectSingleNode("./fill") as XmlElement;
            // Without a fill node in the layout, the current fill is left untouched.
            if (fillNode == null)
                return;

            // The colour is empty when neither a palette index nor an rgb value is stored, as the
            // Color getter shows.
            bool empty = String.IsNullOrEmpty(Color.Value);
            PowerPoint.FillFormat f = Shape.Fill;

            // A missing or false "visible" attribute hides the fill (else branch).
            if (FileHelpers.ParseBool(fillNode.GetAttribute("visible"), false)) {
                // Non-solid fills are made solid first, and that fact is passed on to AssignColor.
                var onlyNone = f.Type != Core.MsoFillType.msoFillSolid;
                if (onlyNone)
                    f.Solid();
                PowerPoint.ColorFormat cf = f.ForeColor;
                // A shade with no colour of its own takes the layout's foreColor and writes it
                // back through the Color setter, so later calls see a stored colour.
                if (empty && fillNode != null && fillNode.HasAttribute("foreColor")) {
                    string layoutFore = fillNode.GetAttribute("foreColor");
                    var tlColor = new TimelineColor(layoutFore);
                    FormatHelpers.AssignColor(cf, layoutFore, null, onlyNone);
                    Color = tlColor;
                } else {
                    FormatHelpers.AssignColor(cf, Color.Value);
                }

                // Transparency changes only when the layout names one, and it is written only when
                // it differs.
                if (fillNode.HasAttribute("transparency")) {
                    var transparency = FileHelpers.ParseFloat(fillNode.GetAttribute("transparency"), 0);
                    if (f.Transparency != transparency)
                        f.Transparency = transparency;
                }

                if (f.Visible != Core.MsoTriState.msoTrue)
                    f.Visible = Core.MsoTriState.msoTrue;
                Marshal.ReleaseComObject(cf);
            } else {
                if (f.Visible != Core.MsoTriState.msoFalse)
                    f.Visible = Core.MsoTriState.msoFalse;
            }
            Marshal.ReleaseComObject(f);
        }

        /// <summary>
        /// Updates the line format of the timeline shade
        /// </summary>
        public void UpdateLine() {
            // The layout's "line" child, or null when there is none, drives the outline format.
            XmlElement lineNode = Timeline.Layout.IntervalShades.SelectSingleNode("line") as XmlElement;
            TimelineFormatHelpers.FormatLine(Shape, lineNode);
        }

        #region Shades colors management
        /// <summary>
        /// A palette index of 0 or more selects from Colors. A negative index falls back to the rgb
        /// attribute. Example: shadespalette="2" yields entry 2 through GetColorByIndex.
        /// </summary>
        public override TimelineColor Color {
            get {
                if (XmlElement.HasAttribute("shadespalette")) {
                    int idx = FileHelpers.ParseInt(XmlElement.GetAttribute("shadespalette"));
                    if (idx > -1) {
                        return TimelineHelpers.GetColorByIndex(Colors, idx);
                    } else {
                        if (XmlElement.HasAttribute("rgb")) {
                            return new TimelineColor(XmlElement.GetAttribute("rgb"));
                        }
                    }
                }
                // With no palette attribute, or a negative index without rgb, the empty colour is
                // returned, which UpdateColor treats as unset.
                return new TimelineColor("");
            }
            set {
                // An index of -1 means the value is not in the layout's shade palette, so the raw
                // value is kept in rgb. A found index leaves any old rgb in place, but the getter
                // ignores it.
                int idx = TimelineHelpers.GetIndexByShadesColor(value.Value, Timeline.Layout);
                XmlElement.SetAttribute("shadespalette", idx.ToString());
                if (idx == -1) {
                    XmlElement.SetAttribute("rgb", value.Value);
                }
            }
        }
        /// <summary>
        /// Both the palette and the custom flag are read live from the layout, so they follow
        /// layout changes.
        /// </summary>
        public override List<TimelineColor> Colors {
            get {
                return Timeline.Layout.ShadesColors;
            }
        }
        public override bool ColorsCustom {
            get {
                return Timeline.Layout.ShadesColorsCustom;
            }
        }
        #endregion

        /// <summary>
        /// Creates the interval shade shape
        /// </summary>
        public void Create() {
            // The flag is true only for a newly added rectangle. An existing one keeps its line
            // and fill, and only its size and position are reapplied.
            bool createProperties = false;

            Shape = Timeline.FindShape("rendavo_intervalshade_shape_" + Id);
            if (Shape == null) {
                Shape = Timeline.AddShape(Core.MsoAutoShapeType.msoShapeRectangle);
                Shape.Name = $"rendavo_intervalshade_shape_{Id}";
                createProperties = true;
            }

            //Set the style of the elements
            if (createProperties) {
                UpdateLine();
            }

            // UpdateSize runs first, so the width is already current when UpdatePosition places
            // the shape and, in RTL, mirrors it.
            UpdateSize();
            UpdatePosition();

            if (createProperties) {
                UpdateColor();
            }
        }
        /// <summary>
        /// Only shades with text get a brace. This method reads Shape's left and width, so Create
        /// must have run before it.
        /// </summary>
        public void CreateBrace() {
            if (!HasText)
                return;

            // Layout formatting and the hidden fill apply only to a newly drawn brace; the finally
            // block releases the fill even if formatting throws.
            if (CreateBraceFreeform()) {
                //Do not include brackets in the shade shape
                //We only want the ability to select the timeline shade
                //It's not worth it to have the selection for the horizontal lines and the bracket (horiz. line + 2 vert. lines).
                PowerPoint.FillFormat shpBracFill = null;
                try {
                    if (Timeline.Layout.CalendarBrackets != null)
                        TimelineFormatHelpers.FormatElement(ShapeBrace, Timeline.Layout.CalendarBrackets);
                    shpBracFill = ShapeBrace.Fill;
                    shpBracFill.Visible = Core.MsoTriState.msoFalse;
                } finally {
                    if (shpBracFill != null)
                        Marshal.ReleaseComObject(shpBracFill);
                }
            }

            UpdateLabel();

            // The line sits 2 points below the brace's bottom, and y is only used when the line
            // has to be added.
            float y = ShapeBrace.Top + ShapeBrace.Height + 2;
            // With distribution off, the bottom line is found by name or added hidden across the
            // shade's width. With distribution on, LabelBottomLine is not set here.
            if (!Timeline.Settings.Distribute) {
                LabelBottomLine = Timeline.FindShape("rendavo_intervalshade_line_" + Id);
                if (LabelBottomLine == null) {
                    LabelBottomLine = Timeline.AddLine(Shape.Left, y, Shape.Left + Shape.Width, y);
                    LabelBottomLine.Name = $"rendavo_intervalshade_line_{Id}";
                    LabelBottomLine.Visible = Core.MsoTriState.msoFalse;
                }
            }
        }
        /// <summary>
        /// The brace matches the shade's left and width, uses the settings' brace height, and its
        /// top sits half the bottom border weight below the last row. Example: row bottom 340 and
        /// weight 2 give 341.
        /// </summary>
        public bool CreateBraceFreeform() {
            float shapeBraceEleft = Shape.Left;
            float shapeBraceEwidth = Shape.Width;
            float shapeBraceEheight = Timeline.Settings.BraceHeight;
            float borderBottomWeight = Timeline.BottomBorderWeight;
            float shapeBraceEtop = Linq.Last(Timeline.Rows).Bottom + borderBottomWeight * 0.5f;
            bool createProperties = false;

            ShapeBrace = Timeline.FindShape("rendavo_intervalshade_brace_" + Id);
            if (ShapeBrace == null) {
                List<float[]> contour = TimelineHelpers.GetBraceContour(this, shapeBraceEleft, shapeBraceEtop, shapeBraceEwidth, shapeBraceEheight);

                ShapeBrace = Timeline.AddFreeform(contour, shapeBraceEleft, shapeBraceEtop, shapeBraceEwidth, shapeBraceEheight);
                ShapeBrace.Name = "rendavo_intervalshade_brace_" + Id;
                createProperties = true;
            } else {
                ShapeBrace.SetLeft(shapeBraceEleft);
                ShapeBrace.SetTop(shapeBraceEtop);
                ShapeBrace.SetWidth(shapeBraceEwidth);
                ShapeBrace.SetHeight(shapeBraceEheight);
            }

            // Returns true only when a new freeform was added, which tells CreateBrace to format
            // it.
            return createProperties;
        }
        public void UpdateBraceLayer() {
            float borderBottomWeight = Timeline.BottomBorderWeight;
            float top = Linq.Last(Timeline.Rows).Bottom + borderBottomWeight * 0.5f;

            // The same base top as CreateBraceFreeform is shifted by LabelTop; ShapeBrace must
            // already be set.
            ShapeBrace.Top = top + LabelTop;

            UpdateLabel();
        }
        public override void UpdateLabel() {
            // Hidden shades leave their label untouched.
            if (Visible)
                TimelineDynObjLabel.Update();
        }

        /// <summary>
        /// Each reference is nulled after release, so a second call does nothing.
        /// </summary>
        public void ReleaseComObjects() {
            if (Shape != null) {
                Marshal.ReleaseComObject(Shape);
                Shape = null;
            }
            if (ShapeBrace != null) {
                Marshal.ReleaseComObject(ShapeBrace);
                ShapeBrace = null;
            }
            if (LabelBottomLine != null) {
                Marshal.ReleaseComObject(LabelBottomLine);
                LabelBottomLine = null;
            }
        }
        /// <summary>
        /// Finds and associates the timeline shade with the shapes already existing in a presentation slide
        /// </summary>
        public void FindShapes() {
            // Invisible shades are not linked, and their shape references stay as they were.
            if (!Visible)
                return;

            // The intervalshade name is tried first and the shade name second. newVersion records
            // which one matched, so the brace and line are looked up under the same naming. If
            // neither matches, the exception carries the shade-named candidate.
            bool newVersion = true;
            string name = "rendavo_intervalshade_shape_" + Id;
            Shape = Timeline.FindShape(name);
            if (Shape == null) {
                name = "rendavo_shade_shape_" + Id;
                Shape = Timeline.FindShape(name);
                if (Shape != null) {
                    newVersion = false;
                }
            }
            if (Shape == null)
                throw new TimelineShapeNotFoundException(name);

            // For shades with text the brace is required, but the bottom line may be absent and
            // stay null, as it is never added when distribution is on.
            if (HasText) {
                string name2 = newVersion ?
                    "rendavo_intervalshade_brace_" + Id :
                    "rendavo_shade_brace_" + Id;
                ShapeBrace = Timeline.FindShape(name2);
                if (ShapeBrace == null)
                    throw new TimelineShapeNotFoundException(name2);

                LabelBottomLine = Timeline.FindShape(
                    newVersion ?
                    "rendavo_intervalshade_line_" + Id :
                    "rendavo_shade_line_" + Id);
            }
        }

        /// <summary>
        /// Gets the default color defined by the layout
        /// </summary>
        /// <returns>The color in hexadecimal format</returns>
        public override string GetDefaultColor() {
            // Without a fill node or foreColor, the default is the empty string.
            XmlElement fillNode = Timeline.Layout.IntervalShades.SelectSingleNode("./fill") as XmlElement;
            if (fillNode != null && fillNode.HasAttribute("foreColor")) {
                return fillNode.GetAttribute("foreColor");
            }
            return "";
        }
        public void GetColorDefault() {
            var def = GetDefaultColor();
            // When the shade has no colour and the layout no default, both are empty and the flag
            // is true.
            IsColorDefault = Color.Value == def;
        }
        public void SetColorDefault() {
            // The flag comes from the last GetColorDefault call, which must run first. When the
            // flag is set, the shade takes the layout's current default and repaints.
            if (IsColorDefault) {
                Color = new TimelineColor(GetDefaultColor());
                SetColor();
            }
        }
        /// <summary>
        /// Unlike UpdateColor, this ignores the layout's visibility and transparency and only
        /// forces a solid fill in the stored colour.
        /// </summary>
        public void SetColor() {
            if (Shape != null) {
                PowerPoint.FillFormat fill = Shape.Fill;
                var onlyNone = fill.Type != Core.MsoFillType.msoFillSolid;
                if (onlyNone)
                    fill.Solid();
                PowerPoint.ColorFormat cf = fill.ForeColor;
                FormatHelpers.AssignColor(cf, Color.Value, null, onlyNone);
                Marshal.ReleaseComObject(cf);
                Marshal.ReleaseComObject(fill);
            }
        }
    }
}
