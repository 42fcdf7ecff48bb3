/*
 * Binds one timeline item's XML element to its PowerPoint shapes: a main shape, an optional
 * milestone indicator line and an optional hidden text line under the last row. Create adds the
 * shapes and then runs size, position, color and label updates in that order. Update repeats that
 * chain without recoloring, and FindShapes reattaches an already drawn item to its shapes by name.
 * Color is kept in the XML as a palette index with an rgb fallback. COM sub-objects fetched from
 * shapes are released with Marshal.ReleaseComObject after use.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Exceptions;
using telteZo.Modules.TimelineWizard.Highlights;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineItem : TimelineDynamicObject
    {
        public TimelineRow Row { get; set; }

        /// <summary>
        /// Reads and writes the XML attribute directly, so assigning a new RowId does not
        /// re-resolve Row; Row is matched only once, in the constructor.
        /// </summary>
        public string RowId
        {
            get { return XmlElement.GetAttribute("rowId"); }
            set { XmlElement.SetAttribute("rowId", value); }
        }


        public RectangleF ItemRect { get; set; }
        public RectangleF ItemIndicatorRect { get; set; }

        public bool FreeForm { get; set; }

        public TimelineItem(XmlElement xItem, Timeline timeline) : base(xItem, timeline) 
        {
            // Matched by exact string equality on each row's Id; if no row matches, Row stays
            // null.
            Row = timeline.Rows.FirstOrDefault(r => r.Id.Equals(RowId));

            // Runs before the label and highlight are built, so a legacy "color" attribute has
            // already become a palette index by the time anything reads Color.
            ResetColorInPalette();

            TimelineDynObjLabel = new TimelineLabel(XmlLabel, this);
            Highlight = new TimelineItemHighlight(this);
        }


        public void UpdateSize()
        {
            XmlElement xEle = Timeline.Layout.CalendarElements[ShapeType];
            // Width-to-height ratio for milestones: a milestone 12 high with ratio 1.5 ends up 18
            // wide (see the milestone branch below).
            float shapeRatio = xEle.GetAttribute("width").ParseFloat(1);
            // Milestone is checked first, so a milestone never takes the brace height even if its
            // ShapeType is Brace.
            Height = Milestone ? Timeline.Settings.MilestoneSize : ShapeType == ShapeType.Brace ? Timeline.Settings.BraceHeight : Timeline.Settings.ElementSize;

            if (Shape != null)
            {
                // Top is captured before the height change because resizing moves the shape's top,
                // and it is restored right after.
                float oldTop = Shape.Top;

                #region set shape size and position
                // Word wrap and auto-size are switched off so the text frame cannot resize the
                // shape again after its height is set.
                if (Shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    var tf2 = Shape.TextFrame2;
                    if (tf2.WordWrap != MsoTriState.msoFalse) tf2.WordWrap = MsoTriState.msoFalse;
                    if (tf2.AutoSize != MsoAutoSize.msoAutoSizeNone) tf2.AutoSize = MsoAutoSize.msoAutoSizeNone;
                    Marshal.ReleaseComObject(tf2);
                }

                Shape.SetHeight(Height); // needed to ensure correct width for labels etc.
                Shape.SetTop(oldTop); // needed because changed height of agenda item immediately changes top position
                #endregion

                #region Set width
                if (Timespan)
                {
                    // A visible outline is drawn half outside the shape on each side, so its
                    // weight is subtracted to keep the outer edge inside the day span.
                    float tAccentBorderWidth = 0; ;
                    LineFormat tLine = Shape.Line;
                    if (tLine.Visible == MsoTriState.msoTrue) tAccentBorderWidth = tLine.Weight;
                    Marshal.ReleaseComObject(tLine);

                    // Start and end are clamped to the visible range, so only the visible part of
                    // the span is measured.
                    DateTime tS = Start > Timeline.Settings.Start ? Start : Timeline.Settings.Start;
                    DateTime tE = End < Timeline.Settings.End ? End : Timeline.Settings.End;

                    // An item lying wholly outside the range clamps to tS > tE and is collapsed to
                    // zero width instead of being removed.
                    if (tS <= tE)
                    {
                        // Example: GetDays returning 2, DayWidth 10 and a 1 pt outline give (2 +
                        // 1) * 10 - 1 = 29 points.
                        float w = (((TimelineHelpers.GetDays(tS, tE, Timeline.Settings) + 1) * Timeline.DayWidth) - tAccentBorderWidth);
                        Shape.SetWidth(w);
                    }
                    else if (Shape.Width != 0) Shape.Width = 0;
                }
                else if (Milestone)
                {
                    // A milestone outside the visible range is collapsed to zero width rather than
                    // hidden.
                    if (Start < Timeline.Settings.Start || Start > Timeline.Settings.End)
                    {
                        if (Shape.Width != 0) Shape.Width = 0;
                    }
                    else
                    {
                        Shape.SetWidth(Height * shapeRatio);
                    }
                }
                #endregion
            }

            // The indicator is a vertical line running from below the calendar down to the bottom
            // of the last row.
            if (MilestoneLine && Indicator != null)
            {
                XmlElement xIndicator = (XmlElement) xEle.SelectSingleNode("indicator");
                float offSet1 = xIndicator.GetAttribute("offset1").ParseFloat();
                float offSet2 = xIndicator.GetAttribute("offset2").ParseFloat();

                TimelineRow lastRow = Timeline.Rows.Last();
                // UpdatePosition places the line's top offset1 below the calendar, so subtracting
                // offset1 and offset2 ends the line offset2 above the last row's bottom.
                float h = lastRow.Top + lastRow.Height - Timeline.Calendar.Bottom - offSet1 - offSet2;
                Indicator.SetHeight(h);
                // Zero width keeps the connector exactly vertical.
                if (Indicator.Width != 0) Indicator.Width = 0;
                Indicator.ZOrder(MsoZOrderCmd.msoBringToFront);
            }

            // Brought to front after the indicator, so the item shape always sits above its own
            // line.
            if (Shape != null) Shape.ZOrder(MsoZOrderCmd.msoBringToFront);
        }

        /// <summary>
        /// Must run after UpdateSize, because a milestone is centered on its point using the
        /// current Shape.Width.
        /// </summary>
        public void UpdatePosition()
        {
            float accentBorderWidth = 0;

            // Half the outline weight is added so the outline's outer edge, not its center, lines
            // up with the day boundary.
            if (Timespan)
            {
                LineFormat line = Shape.Line;
                if (line.Visible == MsoTriState.msoTrue)
                    accentBorderWidth = line.Weight;
                Marshal.ReleaseComObject(line);
            }

            DateTime s = Start > Timeline.Settings.Start ? Start : Timeline.Settings.Start;
            float dayWidth = Timeline.DayWidth;
            // Example: calendar column left 100, 4 days from the timeline start, DayWidth 10 and a
            // 2 pt outline give 100 + 40 + 1 = 141.
            float left = Timeline.CalendarColumn.Left + (TimelineHelpers.GetDays(Timeline.Settings.Start, s, Timeline.Settings) * dayWidth) + accentBorderWidth / 2;

            // When a day is 3 pixels wide or less, the right and center offsets are skipped and
            // the milestone stays on the day's left edge.
            if (Milestone && TimelineHelpers.DayWidthInPixels(Timeline) > 3)
            {
                switch (MilestonePosition)
                {
                    case MilestonePosition.Right:
                        left = left + dayWidth;
                        break;
                    case MilestonePosition.Center:
                        left = left + (dayWidth / 2);
                        break;
                }
            }

            if (Shape != null)
            {
                // Milestones are centered on the computed point, while spans start at it.
                float x = Milestone ? left - (Shape.Width / 2) : left;
                Shape.SetLeft(x);

                // RTL mirroring works on the already placed left-to-right position, so the LTR
                // placement has to happen first.
                if (Timeline.Settings.Rtl)
                {
                    Shape.Left = TimelineHelpers.ShapePositionToRtl(Shape, Timeline);
                }
            }
            
            if (MilestoneLine && Indicator != null)
            {
                float offSet1 = ((XmlElement)Timeline.Layout.CalendarElements[ShapeType].SelectSingleNode("indicator")).GetAttribute("offset1").ParseFloat();
                Indicator.SetLeft(left);
                if (Timeline.Settings.Rtl)
                {
                    Indicator.Left = TimelineHelpers.ShapePositionToRtl(Indicator, Timeline);
                }
                Indicator.Top = (Timeline.Calendar.Bottom + offSet1);
                // The indicator is shown or hidden to match the item, even though its position is
                // always updated.
                Indicator.Visible = Visible ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            }

            SetStartEndPosition();
        }

        /// <summary>
        /// Applies layout colors and fills in a missing item color with the layout default for the
        /// shape type. The default is written back through the Color setter, so it is stored in the
        /// XML.
        /// </summary>
        public void UpdateColor()
        {        
            XmlElement xCalEle = Timeline.Layout.CalendarElements[ShapeType];
            XmlElement xFill = (XmlElement)xCalEle.SelectSingleNode("fill");
            XmlElement xLine = (XmlElement)xCalEle.SelectSingleNode("line");

            string shapeColor = xFill?.GetAttribute("foreColor") ?? "";
            string borderColor = xLine?.GetAttribute("foreColor") ?? "";
            // The Color getter may rewrite the XML here if a legacy "color" attribute is still
            // present.
            bool isColorEmpty = string.IsNullOrEmpty(Color.Value);

            FillFormat shapeFill = null;
            ColorFormat shapeFillColor = null;
            LineFormat shapeLine = null;
            ColorFormat shapeLineColor = null;
            LineFormat line2 = null;
            ColorFormat line2Color = null;

            try
            {
                // The indicator's line color is only fetched here; it gets a color only in the
                // default branch or when there is no main shape.
                if (MilestoneLine && Indicator != null)
                {
                    line2 = Indicator.Line;
                    line2Color = line2.ForeColor;
                }

                if (Shape != null)
                {
                    shapeFill = Shape.Fill;
                    // The fill is forced to solid before its fore color is set, so a gradient or
                    // pattern fill from the layout is replaced.
                    if (shapeFill.Type != MsoFillType.msoFillSolid) shapeFill.Solid();
                    shapeFillColor = shapeFill.ForeColor;
                    shapeLine = Shape.Line;
                    shapeLineColor = shapeLine.ForeColor;

                    switch (ShapeType)
                    {
                        case ShapeType.BarDashed:
                        case ShapeType.ArrowDashed:
                        case ShapeType.ChevronDashed:
                            // Dashed shapes keep the layout fill and take the item color only on
                            // their outline, so the default comes from the layout line color.
                            if (isColorEmpty) Color = new TimelineColor(borderColor);
                            FormatHelpers.AssignColor(shapeLineColor, Color.Value);
                            FormatHelpers.AssignColor(shapeFillColor, shapeColor);
                            break;
                        case ShapeType.Brace:
                            // Braces ignore the item color entirely: the outline always takes the
                            // layout line color and the fill is hidden.
                            FormatHelpers.AssignColor(shapeLineColor, new TimelineColor(borderColor).Value);
                            if (shapeFill.Visible != MsoTriState.msoFalse) shapeFill.Visible = MsoTriState.msoFalse;
                            break;
                        default:
                            // Filled shapes use one color for outline, fill and indicator, with
                            // the layout fill color as default.
                            if (isColorEmpty) Color = new TimelineColor(shapeColor);
                            FormatHelpers.AssignColor(shapeLineColor, Color.Value);
                            FormatHelpers.AssignColor(shapeFillColor, Color.Value);
                            if (line2Color != null) FormatHelpers.AssignColor(line2Color, Color.Value);
                            break;
                    }
                }
                else if (line2Color != null)
                {
                    // With no main shape (an indicator only), the default comes from
                    // GetDefaultColor, which for LineGlobal reads the merged indicator line color.
                    if (isColorEmpty)
                    {
                        borderColor = GetDefaultColor();
                        Color = new TimelineColor(borderColor);
                    }
                    FormatHelpers.AssignColor(line2Color, Color.Value);
                }
            }
            finally
            {
                // Released in the reverse order of acquisition, and only those actually fetched
                // before any exception.
                if (line2Color != null) Marshal.ReleaseComObject(line2Color);
                if (line2 != null) Marshal.ReleaseComObject(line2);
                if (shapeLineColor != null) Marshal.ReleaseComObject(shapeLineColor);
                if (shapeLine != null) Marshal.ReleaseComObject(shapeLine);
                if (shapeFillColor != null) Marshal.ReleaseComObject(shapeFillColor);
                if (shapeFill != null) Marshal.ReleaseComObject(shapeFill);
            }
        }

        public override void UpdateLabel()
        {
            // Hidden items keep their label untouched.
            if (Visible) TimelineDynObjLabel.Update();
        }

        public override TimelineColor Color
        {
            get
            {

                // Reading Color can modify the XML, because it converts a legacy "color" attribute
                // first.
                if (XmlElement.HasAttribute("color"))
                {
                    ResetColorInPalette();
                }

                if (XmlElement.HasAttribute("palette"))
                {
                    var index = XmlElement.GetAttribute("palette").ParseInt();
                    // A palette index wins over rgb; rgb is only consulted when the index is -1.
                    // An element with no palette attribute yields an empty color.
                    if (index > -1) return TimelineHelpers.GetColorByIndex(Colors, index);
                    if (XmlElement.HasAttribute("rgb")) return new TimelineColor(XmlElement.GetAttribute("rgb"));
                }
                return new TimelineColor("");
            }
            set
            {

                // Colors found in the layout palette are stored only as an index, which leaves any
                // earlier rgb attribute in place but unused. A color not in the palette gets index
                // -1 plus its rgb value.
                var paletteIndex = TimelineHelpers.GetIndexByColor(value.Value, Timeline.Layout);
                XmlElement.SetAttribute("palette", paletteIndex.ToString());
                if (paletteIndex == -1) XmlElement.SetAttribute("rgb", value.Value);
            }
        }

        public override List<TimelineColor> Colors => Timeline.Layout.Colors;

        public override bool ColorsCustom => Timeline.Layout.ColorsCustom;


        /// <summary>
        /// Create all shapes when adding a new item.
        /// </summary>
        /// <param name="autoShapeType"></param>
        public void Create(MsoAutoShapeType autoShapeType)
        {
            // Clears FreeForm for the new item's shape.
            FreeForm = false;
            XmlElement xCalEle = Timeline.Layout.CalendarElements[ShapeType];

            // msoShapeNoSymbol means no main shape is created, which leaves only the indicator
            // line if there is one.
            if (autoShapeType != MsoAutoShapeType.msoShapeNoSymbol)
            {
                // Braces start as a plain rectangle; their contour comes from CreateFreeform.
                Shape = ShapeType != ShapeType.Brace
                    ? Timeline.AddShape(type: autoShapeType)
                    : Timeline.AddShape(type: MsoAutoShapeType.msoShapeRectangle);
                // This naming scheme is what FindShapes searches for when the item is loaded
                // again.
                Shape.Name = "rendavo_item_" + Id + "_shape";

                // add shadow
                XmlElement xShadow = xCalEle.SelectSingleNode("shadow") as XmlElement;
                if(xShadow != null)
                    TimelineFormatHelpers.FormatShadow(Shape, xShadow, Timeline.Settings.MilestoneSize);
            }

            if (MilestoneLine)
            {
                Indicator = Timeline.AddLine(false);
                Indicator.Name = "rendavo_item_" + Id + "_line";

                // The alternate dash style "dashStyle2" is applied to the indicator only for
                // dashed items whose layout defines it. An unparsable value falls back to a solid
                // line.
                if (Dashed && xCalEle.SelectSingleNode("indicator") is XmlElement xIndicator && xIndicator.HasAttribute("dashStyle2"))
                {
                    var dashStyle = xIndicator.GetAttribute("dashStyle2").ParseEnum(MsoLineDashStyle.msoLineSolid);
                    LineFormat indicatorLine = Indicator.Line;
                    if (indicatorLine.DashStyle != dashStyle) indicatorLine.DashStyle = dashStyle;
                    Marshal.ReleaseComObject(indicatorLine);
                }
            }

            // Size comes before position because milestone centering reads Shape.Width, and before
            // color because the shape has to exist with its final geometry.
            UpdateSize();
            UpdatePosition();
            UpdateColor();
            UpdateLabel();
            CreateMilestoneGlobalTextLine();
        }

        public void Update()
        {
            // Same chain as Create, but without UpdateColor, so user colors already on the shapes
            // are left alone.
            UpdateSize();
            UpdatePosition();
            UpdateLabel();
            CreateMilestoneGlobalTextLine();
        }

        /// <summary>
        /// Create unique brace shapes for items with timespan.
        /// </summary>
        public void CreateFreeform()
        {
            // Geometry is captured before the old shape is deleted; the new freeform reuses these
            // bounds. left1 may be swapped for RTL, while left2 keeps the original left for
            // placement.
            float left1 = Shape.Left;
            float left2 = Shape.Left;
            float width = Shape.Width;
            float top = Shape.Top;
            float height = Shape.Height;

            var ArrowFreeForm = ShapeType == ShapeType.ArrowSolid || ShapeType == ShapeType.ArrowDashed;
            var ChevronFreeForm = ShapeType == ShapeType.ChevronSolid || ShapeType == ShapeType.ChevronDashed;
            var BraceFreeForm = ShapeType == ShapeType.Brace;

            TimelineWizard.DeleteAndReleaseShape(Shape);

            // The first entry holds only the start point (x, y). Every later entry is {0, x, y},
            // one vertex of the outline, listed in drawing order.
            List<float[]> edges = new List<float[]>();
            if (!BraceFreeForm)
            {
                float right = left2 + width;
                float bottom = top + height;

                // Three vertices per zigzag edge. For height 20, d is 10 and top_e is top+5,
                // top+10 and top+15, which are the quarter, middle and three-quarter heights.
                int eck = 3;
                float d = (float)height / (eck - 1);
                float[] top_e = new float[eck], right_e = new float[eck], left_e = new float[eck];

                top_e[0] = top + d / 2;
                top_e[1] = top + d;
                top_e[2] = top + d * 1.5f;

                // suchQ is the zigzag depth and suchQ2 the arrow-head depth. Both are capped at
                // three quarters of the width so narrow shapes don't fold over.
                float suchQ = Math.Min(d / 2, width * 0.75f);
                float suchQ2 = Math.Min(height / 2, width * 0.75f);
                // The point depth of unbroken arrows and chevrons is half the height for wide
                // shapes, and half the width for shapes narrower than they are tall.
                float auslenkung = width >= height ? d : width / 2;

                
                // In RTL the sides are swapped and all offsets negated, so zigzags and points face
                // the mirrored direction with the same vertex code.
                if (Timeline.Settings.Rtl)
                {
                    float tLeft = right;
                    right = left1;
                    left1 = tLeft;
                    suchQ = -suchQ;
                    suchQ2 = -suchQ2;
                    auslenkung = -auslenkung;
                }

                // The right zigzag peaks outward at mid-height and steps back by suchQ at the
                // quarter points.
                right_e[0] = right - suchQ;
                right_e[1] = right;
                right_e[2] = right - suchQ;

                // The left zigzag notches inward at mid-height.
                left_e[0] = left1;
                left_e[1] = left1 + suchQ;
                left_e[2] = left1;

                // A break means the item is cut at the visible range. That side is drawn as a
                // zigzag, and both sides get one when both are cut.
                if (StartBreak && EndBreak)
                {
                    edges.Add(new float[] { left1, top });
                    edges.Add(new float[] { 0, right - suchQ, top });

                    for (int i = 0; i < eck; i++)
                    {
                        edges.Add(new float[] { 0, right_e[i], top_e[i] });
                    }

                    edges.Add(new float[] { 0, right - suchQ, bottom });
                    edges.Add(new float[] { 0, left1, bottom });

                    for (int i = eck - 1; i >= 0; i--)
                    {
                        edges.Add(new float[] { 0, left_e[i], top_e[i] });
                    }

                    edges.Add(new float[] { 0, left1, top });
                }
                else if (StartBreak)
                {
                    // The left side is cut. Arrows and chevrons keep their point on the right;
                    // other shapes get a flat right edge.
                    edges.Add(new float[] { left1, top });
                    for (int i = 0; i < eck; i++)
                    {
                        edges.Add(new float[] { 0, left_e[i], top_e[i] });
                    }
                    edges.Add(new float[] { 0, left1, bottom });
                    if (ArrowFreeForm || ChevronFreeForm)
                    {
                        edges.Add(new float[] { 0, right - suchQ2, bottom });
                        edges.Add(new float[] { 0, right, top_e[1] });
                        edges.Add(new float[] { 0, right - suchQ2, top });
                    }
                    else
                    {
                        edges.Add(new float[] { 0, right, bottom });
                        edges.Add(new float[] { 0, right, top });
                    }

                    edges.Add(new float[] { 0, left1, top });
                }
                else if (EndBreak)
                {
                    // The right side is cut. Only chevrons get the inward notch on the left, and
                    // arrows keep a flat left edge.
                    edges.Add(new float[] { left1, top });
                    edges.Add(new float[] { 0, right - suchQ, top });
                    for (int i = 0; i < eck; i++)
                    {
                        edges.Add(new float[] { 0, right_e[i], top_e[i] });
                    }
                    edges.Add(new float[] { 0, right - suchQ, bottom });
                    edges.Add(new float[] { 0, left1, bottom });
                    if (ChevronFreeForm) edges.Add(new float[] { 0, left1 + suchQ2, top_e[1] });
                    edges.Add(new float[] { 0, left1, top });
                }
                else
                {
                    // Neither side is cut. Arrows and chevrons are traced from the point's upper
                    // shoulder round to the same shoulder to close the outline.
                    if (ArrowFreeForm || ChevronFreeForm)
                    {
                        edges.Add(new float[] { right - auslenkung, top });
                        edges.Add(new float[] { 0, right, top_e[1] });
                        edges.Add(new float[] { 0, right - auslenkung, bottom });
                        edges.Add(new float[] { 0, left1, bottom });
                        if (ChevronFreeForm) edges.Add(new float[] { 0, left1 + auslenkung, top_e[1] });
                        edges.Add(new float[] { 0, left1, top });
                        edges.Add(new float[] { 0, right - auslenkung, top });
                    }
                }
            }
            else // freeform shape for brace
            {
                // The brace outline comes from TimelineHelpers.GetBraceContour, using the possibly
                // swapped left1.
                edges = TimelineHelpers.GetBraceContour(this, left1, top, width, height);
            }

            // Placed using the unswapped left2, so the bounds match the deleted shape in both
            // directions.
            Shape = Timeline.AddFreeform(edges, left2, top, width, height);
            Shape.Name = $"rendavo_item_{Id}_shape";

            // format text
            TextFrame2 tf2 = Shape.TextFrame2;
            TextRange2 tr2 = tf2.TextRange;
            tr2.Delete();
            // FormatElement runs while the frame holds one placeholder character, which is deleted
            // afterwards. This leaves the new shape's text frame formatted but empty.
            tr2.Text = "e";           
            TimelineFormatHelpers.FormatElement(Shape, Timeline.Layout.CalendarElements[ShapeType], Timeline.Settings.LabelFontSize);
            tr2.Delete();   // delete text again

            Marshal.ReleaseComObject(tr2);
            Marshal.ReleaseComObject(tf2);

            //we need to set color after since we deleted the previous one
            UpdateColor();
            UpdateLabel();
        }

        /// <summary>
        /// Remove reference to Com Object
        /// </summary>
        public void ReleaseComObjects()
        {
            // Fields are nulled after release, so a second call or a later null check skips them.
            if (Shape != null)
            {
                Marshal.ReleaseComObject(Shape);
                Shape = null;
            }

            if (Indicator != null)
            {
                Marshal.ReleaseComObject(Indicator);
                Indicator = null;
            }

            if (LabelBottomLine != null)
            {
                Marshal.ReleaseComObject(LabelBottomLine);
                LabelBottomLine = null;
            }
        }

        /// <summary>
        /// Delete corresponding shapes and remove Com Object
        /// </summary>
        public void DeleteAndReleaseComObjects()
        {
            // Deletes the main shape, indicator and bottom text line from the slide, not just the
            // references.
            TimelineWizard.DeleteAndReleaseShape(Shape);
            TimelineWizard.DeleteAndReleaseShape(Indicator);
            TimelineWizard.DeleteAndReleaseShape(LabelBottomLine);
        }

        /// <summary>
        /// "Freeze" last set color in palette when color of new item is undefined
        /// </summary>
        private void ResetColorInPalette()
        {
            // Converts a legacy "color" attribute into a palette index once, then removes it, so
            // later calls do nothing.
            if (XmlElement.HasAttribute("color"))
            {
                var paletteIndex = TimelineHelpers.GetIndexByColor(XmlElement.GetAttribute("color"), Timeline.Layout);
                XmlElement.SetAttribute("palette", paletteIndex.ToString());
                XmlElement.RemoveAttribute("color");
            }
        }

        /// <summary>
        /// Find corresponding shapes in presentation.
        /// </summary>
        public void FindShapes()
        {
            // Hidden items are not looked up, so their shape fields keep whatever they held
            // before.
            if (!Visible) return;

            // Tracks whether the prefixed name matched, so the indicator is searched for with the
            // same scheme as the main shape.
            bool newId = true;

            // LineGlobal items have no main shape, only the indicator.
            if (ShapeType != ShapeType.LineGlobal)
            {
                string name = "rendavo_item_" + Id + "_shape";
                Shape = Timeline.FindShape(name);
                if (Shape == null)
                {
                    // Falls back to names without the "rendavo_item_" prefix; the indicator is then
                    // looked up with the same naming scheme.
                    name = Id + "_shape";
                    Shape = Timeline.FindShape(name);
                    if (Shape != null) newId = false;
                }

                // A missing main shape is treated as an error, and so is a missing indicator for
                // milestone-line items.
                if (Shape == null) throw new TimelineShapeNotFoundException(name);
            }

            if (MilestoneLine)
            {
                var iName = newId ? "rendavo_item_" + Id + "_line" : Id + "_line";
                Indicator = Timeline.FindShape(iName);

                if (Indicator == null) throw new TimelineShapeNotFoundException(iName);
                LabelBottomLine = Timeline.FindShape("rendavo_item_" + Id + "_textline");    // Nothing Found - no Problem!
            }
        }

        /// <summary>
        /// Get the default color from the color palette to initialize the color picker.
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultColor()
        {
            // Returns an empty string for shape types the layout does not define, instead of
            // throwing.
            if (!Timeline.Layout.CalendarElements.ContainsKey(this.ShapeType)) return "";
            XmlElement xEle = Timeline.Layout.CalendarElements[ShapeType];
            XmlElement xLine, xFill;

            switch (this.ShapeType)
            {
                case ShapeType.BarDashed:
                case ShapeType.ArrowDashed:
                case ShapeType.ChevronDashed:
                case ShapeType.Brace:
                    xLine = (XmlElement)xEle.SelectSingleNode("./line");
                    return xLine?.GetAttribute("foreColor") ?? "";
                case ShapeType.LineGlobal:
                    if (!(xEle.SelectSingleNode("indicator") is XmlElement xLine1)) break;
                    // The indicator settings are merged with the layout's Standard element under
                    // "line" before reading, so the global line can inherit its color from
                    // Standard.
                    xLine1 = XmlHelpers.MergeSpecialCloned(Timeline.Layout.Standard, xLine1, "line");
                    if (xLine1.SelectSingleNode("./line") is XmlElement xLine2 && xLine2.HasAttribute("foreColor"))
                        return xLine2.GetAttribute("foreColor");
                    break;
                default:
                    xFill = (XmlElement)xEle.SelectSingleNode("./fill");
                    return xFill?.GetAttribute("foreColor") ?? "";
            }
            // Reached only for LineGlobal when no indicator or merged foreColor is found.
            return "";
        }

        /// <summary>
        /// Get if the color is default color (taken from palette). Needed for autmatically setting color while zoom.
        /// </summary>
        public void GetColorDefault()
        {
            // Compares color strings exactly, so the same color written differently counts as not
            // default.
            string defColor = GetDefaultColor();
            IsColorDefault = Color.Value == defColor;
        }

        /// <summary>
        /// Change color to default color.
        /// </summary>
        public void SetColorDefault()
        {
            // Does nothing until GetColorDefault has set the flag. Items whose color was changed
            // away from the default keep it.
            if (IsColorDefault)
            {
                Color = new TimelineColor(GetDefaultColor());
                SetColor();
            }
        }

        /// <summary>
        /// Change color.
        /// </summary>
        public void SetColor()
        {
            // Pushes the current Color onto existing shapes. Unlike UpdateColor, it fills in no
            // defaults and does not force a solid fill.
            FillFormat shapeFill = null;
            ColorFormat shapeFillColor = null;
            LineFormat shapeLine = null;
            ColorFormat shapeLineColor = null;
            LineFormat line2 = null;
            ColorFormat line2Color = null;

            try
            {
                if (MilestoneLine && Indicator != null)
                {
                    line2 = Indicator.Line;
                    line2Color = line2.ForeColor;
                }

                if (Shape != null)
                {
                    shapeFill = Shape.Fill;
                    shapeFillColor = shapeFill.ForeColor;
                    shapeLine = Shape.Line;
                    shapeLineColor = shapeLine.ForeColor;

                    switch (ShapeType)
                    {
                        // Dashed shapes only recolor their outline; the layout fill set by
                        // UpdateColor stays.
                        case ShapeType.BarDashed:
                        case ShapeType.ArrowDashed:
                        case ShapeType.ChevronDashed:
                            FormatHelpers.AssignColor(shapeLineColor, Color.Value);
                            break;
                        case ShapeType.Brace:
                            FormatHelpers.AssignColor(shapeLineColor, Color.Value);
                            if (shapeFill.Visible != MsoTriState.msoFalse) shapeFill.Visible = MsoTriState.msoFalse;
                            break;
                        default:
                            FormatHelpers.AssignColor(shapeLineColor, Color.Value);
                            FormatHelpers.AssignColor(shapeFillColor, Color.Value);
                            if (line2Color != null) FormatHelpers.AssignColor(line2Color, Color.Value);
                            break;
                    }
                }
                else if (line2Color != null)
                {
                    FormatHelpers.AssignColor(line2Color, Color.Value);
                }
            }
            finally
            {
                if (line2Color != null) Marshal.ReleaseComObject(line2Color);
                if (line2 != null) Marshal.ReleaseComObject(line2);
                if (shapeLineColor != null) Marshal.ReleaseComObject(shapeLineColor);
                if (shapeLine != null) Marshal.ReleaseComObject(shapeLine);
                if (shapeFillColor != null) Marshal.ReleaseComObject(shapeFillColor);
                if (shapeFill != null) Marshal.ReleaseComObject(shapeFill);
            }

            if (Shape != null)
            {
                //update label, too! Or at least text color
                TextFrame2 tf2 = null;
                TextRange2 tr2 = null;

                try
                {
                    // The label text lives in the item shape's own text frame, so its color is
                    // refreshed there too.
                    tf2 = Shape.TextFrame2;
                    tr2 = tf2.TextRange;
                    ((TimelineLabel)TimelineDynObjLabel).SetColor(tr2);
                }
                catch (Exception ex)
                {
                    // Label recoloring failures are logged and swallowed, so the shape colors set
                    // above are kept.
                    UiHelpers.LogError($"SetColor for TimelineItem with ID {Id} in row {RowId} failed.");
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (tr2 != null) Marshal.ReleaseComObject(tr2);
                    if (tf2 != null) Marshal.ReleaseComObject(tf2);
                }
            }
        }

        /// <summary>
        /// Stays false until GetColorDefault runs.
        /// </summary>
        public bool IsColorDefault { get; private set; } = false;

        /// <summary>
        /// Create textline for global milestones
        /// </summary>
        public void CreateMilestoneGlobalTextLine()
        {
            // should not be created while animations are active (due to shape back for animation)
            if (Shape == null || !HasText || !MilestoneGlobal || Timeline.Settings.Distribute) return;

            // The line spans the item's width at the bottom edge of the last row.
            float bottom = Timeline.Rows.Last().Bottom;

            LabelBottomLine = Timeline.AddLine(Shape.Left, bottom, Shape.Left + Shape.Width, bottom);
            LabelBottomLine.Name = "rendavo_item_" + Id + "_textline";
            // Kept invisible; Update, Create and FindShapes only keep it named and referenced
            // alongside the item.
            LabelBottomLine.Visible = MsoTriState.msoFalse;
        }
    }
}
