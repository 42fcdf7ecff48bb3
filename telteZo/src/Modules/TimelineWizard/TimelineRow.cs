/*
 * Models one timeline row backed by an XML element. It reads the row's text cells into
 * TimelineText objects bound to the timeline's columns and stores its line and shade flags as
 * attributes. It sizes the row from its text shapes and calendar items, then moves the PowerPoint
 * shapes into place. UpdateHeight fills private offsets (barTop, milestoneTop, braceTop and
 * per-layer heights) measured from the row's top. UpdateTop stacks the row under the previous one,
 * and UpdateItemsTop adds those offsets to Top, so rows need height and top updated in list order
 * before their items.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System.Diagnostics;
using System.Drawing;
using telteZo.Modules.TimelineWizard.Highlights;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineRow : TimelineObject
    {
        private XmlElement xRow = null;
        private Timeline timeline = null;

        private Dictionary<ColumnType, TimelineText> texts = null;

        public string Id { get; set; }
        public Timeline Timeline { get { return timeline; } }
        public Dictionary<ColumnType, TimelineText> Texts { get { return texts; } }
        /// <summary>
        /// Builds a new filtered list on every access from the timeline's items whose RowId matches
        /// this row, leaving out global milestone lines; each repeated read of Items below filters
        /// again.
        /// </summary>
        public List<TimelineItem> Items { get { return timeline.Items.Where(i => i.RowId == Id && !i.MilestoneLineGlobal).ToList(); } }
        public XmlElement XmlElement { get { return xRow; } }

        public bool NearAbove { get; set; }
        public int LayerCount { get; set; }
        public Shape BottomLine { get; set; }

        private TimelineText activity = null;
        private TimelineText calendar = null;
        private TimelineText responsible = null;
        private TimelineText comment = null;

        /// <summary>
        /// Offsets of the bar, milestone and brace blocks measured from the row's Top; they are set
        /// while the height is computed and added to Top when items are positioned.
        /// </summary>
        private float milestoneTop = 0;
        private float barTop = 0;
        private float braceTop = 0;
        /// <summary>
        /// Height of the stacked bar layers including label overhang; the milestone calculation can
        /// enlarge it when it shifts the bars down.
        /// </summary>
        private float heightBarItems = 0;
        /// <summary>
        /// Vertical step from each bar layer to the next, keyed by layer index; it is rebuilt only
        /// when the row has visible bars.
        /// </summary>
        private Dictionary<int, float> layersHeigth = new Dictionary<int, float>();

        public TimelineRow()
        {
        }

        public TimelineRow(XmlElement xRow, Timeline timeline)
        {
            this.xRow = xRow;
            this.timeline = timeline;

            this.Id = xRow.GetAttribute("id");

            // Texts is only built when the row has at least one text child; otherwise it stays
            // null.
            if (xRow.SelectNodes("text").Count > 0)
            {
                // The text type attribute selects the column: 1 Activity, 2 Calendar, 3
                // Responsible, 4 Comment.
                this.activity = new TimelineText((XmlElement)xRow.SelectSingleNode("text[@type='1']"), this, this.timeline.Columns[ColumnType.Activity]);
                this.calendar = new TimelineText((XmlElement)xRow.SelectSingleNode("text[@type='2']"), this, this.timeline.Columns[ColumnType.Calendar]);
                this.responsible = new TimelineText((XmlElement)xRow.SelectSingleNode("text[@type='3']"), this, this.timeline.Columns[ColumnType.Responsible]);
                this.comment = new TimelineText((XmlElement)xRow.SelectSingleNode("text[@type='4']"), this, this.timeline.Columns[ColumnType.Comment]);

                this.texts = new Dictionary<ColumnType, TimelineText>
                {
                    { ColumnType.Activity, activity },
                    { ColumnType.Calendar, calendar },
                    { ColumnType.Responsible, responsible },
                    { ColumnType.Comment, comment }
                };
            }

            Highlight = new TimelineRowHighlight(this);
        }

        public bool LineAbove
        {
            get
            {
                // The flag is kept as "1" or "0" on the row element, and ParseBool gets false as
                // its fallback.
                return xRow.GetAttribute("lineAbove").ParseBool(false);
            }
            set
            {
                xRow.SetAttribute("lineAbove", value ? "1" : "0");
            }
        }
        public bool LineBelow
        {
            get
            {
                return xRow.GetAttribute("lineBelow").ParseBool(false);
            }
            set
            {
                xRow.SetAttribute("lineBelow", value ? "1" : "0");
            }
        }
        public bool RowShade
        {
            get
            {
                return xRow.GetAttribute("rowShade").ParseBool(false);
            }
            set
            {
                xRow.SetAttribute("rowShade", value ? "1" : "0");
            }
        }
        public TimelineColor Color
        {
            get
            {
                // Resolution order: a palette index of zero or more picks from the layout's shade
                // colors. A negative index falls back to the row's rgb attribute. Otherwise,
                // including when shadespalette is absent, the row shade fill color is used if that
                // fill is visible. Failing all of these, the result is an empty color.
                if (XmlElement.HasAttribute("shadespalette"))
                {
                    int index = this.XmlElement.GetAttribute("shadespalette").ParseInt();
                    if (index > -1)
                    {
                        // Color palette
                        return TimelineHelpers.GetColorByIndex(this.Timeline.Layout.ShadesColors, index);
                    }
                    else
                    {
                        if (XmlElement.HasAttribute("rgb"))
                        {
                            // Color of shape @rgb
                            return new TimelineColor(XmlElement.GetAttribute("rgb"));
                        }
                    }
                }

                // Color of shape row shade
                XmlElement rowShadeFillElement = this.Timeline.Layout.RowShades.SelectSingleNode("fill") as XmlElement;
                if (rowShadeFillElement != null)
                {
                    bool visible = rowShadeFillElement.GetAttribute("visible").ParseBool(false);
                    if (visible)
                    {
                        if (rowShadeFillElement.HasAttribute("foreColor"))
                            return new TimelineColor(rowShadeFillElement.GetAttribute("foreColor"));
                    }
                }
                return new TimelineColor("");
            }
            set
            {
                // The setter stores the palette index; -1 means the color is not in the shades
                // palette, so the raw value also goes into rgb, which the getter reads only for a
                // negative index.
                var colorIndex = TimelineHelpers.GetIndexByShadesColor(value.Value, this.Timeline.Layout);
                XmlElement.SetAttribute("shadespalette", colorIndex.ToString());
                if (colorIndex == -1)
                {
                    XmlElement.SetAttribute("rgb", value.Value);
                }
            }
        }

        public float Top { get; set; }
        /// <summary>
        /// Height includes the spacing added in UpdateHeight; HeightRaw holds the value before that
        /// spacing.
        /// </summary>
        public float Height { get; set; }
        public float Bottom { get { return Top + Height; } }
        public float HeightRaw { get; set; }

        public void UpdateTop()
        {
            // The first row starts right under the calendar, and every later row starts at the
            // previous row's top plus its height, so rows must be updated in order.
            if (PreviousRow == null)
            {
                this.Top = this.timeline.Calendar.Bottom;
            }
            else
            {
                this.Top = PreviousRow.Top + PreviousRow.Height;
            }

            foreach (TimelineText text in texts.Values.Where(t => t.Column.Visible))
            {
                // An exception from moving one text shape is swallowed so the remaining texts are
                // still moved.
                try
                {
                    text.Shape.SetTop(this.Top);
                }
                catch { }
            }
        }

        public void UpdateHeight(float spacing, float marginTop, float marginBottom, float offset1 = 0, float offset2 = 0)
        { 
            // The text height is the tallest visible non-calendar text shape; with no such column,
            // the element size is used instead.
            bool hasTextColumns = this.Timeline.Columns.Values.Any(c => c.Type != ColumnType.Calendar && c.Visible);
            Height = hasTextColumns ? texts.Values.Where(t => t.Column.Visible && t.Column != calendar.Column).Max(t => t.Shape.Height) : this.Timeline.Settings.ElementSize;

            var fontSize = Timeline.Settings.LabelFontSize;
            // Margins are given in multiples of the label font size, while the offsets are
            // absolute.
            var marginTotal = (marginTop + marginBottom) * fontSize + offset1 + offset2;
            var maginTopAbs = (marginTop * fontSize + offset1);
               // Call order matters: the bar calculation resets barTop and the layer heights, then
               // the milestone calculation reads barTop and may raise barTop and heightBarItems to
               // align centres, so heightMax below uses the adjusted bar height.
               heightBarItems = Math.Max(GetCalendarHeigthBarItems(), this.Timeline.Settings.ElementSize);
            var heightMilestoneItems = GetCalendarHeigthMilestoneItems();
            var heightBraceItems = GetCalendarHeigthBraceItems();

            // Get max Height
            var heightMax = Math.Max(heightBarItems, heightMilestoneItems);
            // Example: font size 10, margins of 0.5 each and no offsets give marginTotal 10 and a
            // top margin of 5. With element size 20, no bars, milestones or braces, and a text
            // height of 30, Height = max(30, 20 + 0 + 10) = 30, which becomes 34 with spacing 4.
            Height = Math.Max(Height, heightMax + heightBraceItems + marginTotal);
            HeightRaw = Height;

            Height = Height + spacing;
            var heigthAdjusted = Height - marginTotal;

            // The bar block is centred in the space above the braces. Continuing the example, the
            // adjusted height is 24 and topRemainder is 12, so barTop = 0 + 5 + 12 - 10 = 7 and a
            // 20-high bar spans 7 to 27, centred in the 34-high row.
            var topRemainder = (heigthAdjusted - heightBraceItems) / 2;
            var topRemainderMax = heightMax + (heigthAdjusted - heightMax) / 2;

            barTop = barTop + (maginTopAbs + topRemainder) - heightMax / 2;
            // The milestone is recentred on the bar's middle here, replacing the offset from the
            // milestone calculation.
            milestoneTop = barTop + Timeline.Settings.ElementSize / 2 - Timeline.Settings.MilestoneSize / 2;
            // The brace block is centred at heightMax plus half of the space left after it,
            // counted from the top margin.
            braceTop = maginTopAbs + topRemainderMax - heightBraceItems / 2;

            foreach (TimelineText text in texts.Values.Where(t => t.Column.Visible))
            {
                try
                {
                    text.Shape.SetHeight(this.Height);
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns the height of all visible bar layers plus how far their labels stick out, and
        /// leaves barTop as the distance from the block's top to the first layer's top.
        /// </summary>
        private float GetCalendarHeigthBarItems()
        {
            var heigth = (float)0;
            // barTop is reset before the early return, so a row without bars starts from offset
            // zero.
            barTop = 0;

            if (!Items.Any(i => i.Visible && i.Timespan && i.ShapeType != ShapeType.Brace)) return 0;

            var elementSize = Timeline.Settings.ElementSize;
            layersHeigth = new Dictionary<int, float>();

            // Overlap is a percentage, and each further layer adds element size times (100 -
            // overlap)/100. For example, element size 20, 3 layers and overlap 50 give a factor of
            // 0.5, layer steps of 10 and an uncompressed height of 20 * (1 + 2 * 0.5) = 40.
            var overlapFactor = (100 - timeline.Settings.Calendar.Overlap) / 100f;
            heigth = 0;

            // Gesammt-Höhe
            var heigthUncompressed = elementSize * (1 + (LayerCount - 1) * overlapFactor);
            for (int i = 0; i < LayerCount; i++)
            {
                layersHeigth.Add(i, elementSize * overlapFactor);
            }

            // Temp variables
            float heigthAbove = 0;
            // heigthLayer is the current layer's offset from the first layer. Above and left track
            // overhang above the block, while below and right track the lowest label edge measured
            // from the block's top.
            float heigthBelow = 0;
            float heigthLeft = 0;
            float heigthRight = 0;
            float heigthLayer = 0;
            // Loop over layers
            for (int l = 0; l < LayerCount; l++)
            {
                // Temp variables
                float heightLabel;

                // Loop over items
                foreach (var item in Items.Where(i => i.Timespan && i.ShapeType != ShapeType.Brace && i.Layer == l && i.Visible))
                {
                    if (!item.HasText) continue;
                    heightLabel = item.TimelineDynObjLabel.TextRect.Height;

                    // Evaluate labels
                    if (item.TimelineDynObjLabel.TextPosition == TextPosition.Top)
                    {
                        // A top label overhangs the block only by its height minus the layer's own
                        // offset.
                        heigthAbove = Math.Max(heigthAbove, heightLabel - heigthLayer);
                    }
                    else if (item.TimelineDynObjLabel.TextPosition == TextPosition.Bottom)
                    {
                        heigthBelow = Math.Max(heigthBelow, heightLabel + heigthLayer + elementSize);
                    }
                    else if (item.TimelineDynObjLabel.TextPosition == TextPosition.Left || item.TimelineDynObjLabel.TextPosition == TextPosition.Right)
                    {
                        // A side label is centred on the element, so only the part taller than the
                        // element can overhang, half above and half below. For example, a 30-high
                        // label on a 20-high element in layer 0 gives 5 above and a bottom edge at
                        // 25.
                        var heighRest = heightLabel > elementSize ? (heightLabel - elementSize) / 2 : 0;
                        if (heighRest > 0)
                        {
                            heigthLeft = Math.Max(heigthLeft, heighRest - heigthLayer);
                            heigthRight = Math.Max(heigthRight, heighRest + heigthLayer + elementSize);
                        }
                    }
                }
                heigthLayer += layersHeigth[l];
            }
            
            // Bottom edges become overhang below the block. In the side-label example, 25 - 20 =
            // 5, so the total is 0 + 0 + 5 + 5 + 20 = 30 and barTop is 5.
            heigthBelow = Math.Max(0, heigthBelow - heigthUncompressed);
            heigth = heigthAbove + heigthBelow;
            heigthRight = Math.Max(0, heigthRight - heigthUncompressed);
            if (heigthAbove < heigthLeft)
            {
                // Label on left hand side is higher than label above -> Need to add the difference
                heigth += (heigthLeft - heigthAbove);
            }
            if (heigthBelow < heigthRight)
            {
                // Label on right hand side reaches lower than label below -> Need to add the difference
                heigth += (heigthRight - heigthBelow);
            }
            heigth += heigthUncompressed;

            this.barTop = Math.Max(heigthAbove, heigthLeft);

            return heigth;
        }

        /// <summary>
        /// Returns the height of the milestone block with its labels and aligns the milestone and
        /// bar centres by moving whichever lies higher; it reads barTop, so it must run after the
        /// bar calculation.
        /// </summary>
        private float GetCalendarHeigthMilestoneItems()
        {
            var heigth = (float)0;
            float heigthAbove = 0;
            float heigthBelow = 0;
            var heigthLayer = (float)0;
            var heigthLeft = (float)0;
            var heigthRight = (float)0;

            var marginMilestone = (float)10;
            heigth = 0;

            if (Items.Any(i => i.Visible && i.Milestone))
            {
                foreach (var item in Items.Where(i => i.Visible && i.Milestone))
                {
                    // The shape height of the last visible milestone becomes the base height.
                    marginMilestone = item.Height;
                    if (item.HasText)
                    {
                        if (item.TimelineDynObjLabel.TextPosition == TextPosition.Top)
                        {
                            heigthAbove = Math.Max(heigthAbove, item.TimelineDynObjLabel.TextRect.Height);
                        }
                        else if (item.TimelineDynObjLabel.TextPosition == TextPosition.Bottom)
                        {
                            heigthBelow = Math.Max(heigthBelow, item.TimelineDynObjLabel.TextRect.Height);
                        }
                        else if (item.TimelineDynObjLabel.TextPosition == TextPosition.Left || item.TimelineDynObjLabel.TextPosition == TextPosition.Right)
                        {
                            heigthLeft = Math.Max(heigthLeft, item.TimelineDynObjLabel.TextRect.Height);
                        }
                    }
                }

                // Cumulative height of shape and labels
                float heightLeft = heigthAbove;
                // Despite their names, heightLeft holds the top label height, heightRight the
                // bottom label height and heightPictogram the tallest side label.
                float heightRight = heigthBelow;
                float heightPictogram = heigthLeft;
                heigth = marginMilestone + heightLeft + heightRight;

                // A side label taller than the milestone extends half its extra height above and
                // half below, and only the part not already covered by the top or bottom label
                // adds to the height.
                float heighRest = heightPictogram > marginMilestone ? (heightPictogram - marginMilestone) / 2 : 0;

                if (heightLeft < heighRest)
                {
                    heigth += (heighRest - heightLeft);
                }
                if (heightRight < heighRest)
                {
                    heigth += (heighRest - heightRight);
                }

                this.milestoneTop = Math.Max(heightLeft, heighRest);

                // ... correct height to ensure pictogram is above level

                float diff = barTop + Timeline.Settings.ElementSize / 2 - (milestoneTop + Timeline.Settings.MilestoneSize / 2);
                // diff is the bar centre minus the milestone centre. For example, element size 20,
                // milestone size 16, barTop 0 and a top label of 12 give milestoneTop 12 and diff
                // = 10 - 20 = -10, so barTop becomes 12 + 8 - 10 = 10 and the bar height grows by
                // 10.
                if (diff > 0)
                {
                    // Shift down
                    this.milestoneTop = barTop + Timeline.Settings.ElementSize / 2 - Timeline.Settings.MilestoneSize / 2;
                    // Update height of row
                    heigth = milestoneTop + Timeline.Settings.MilestoneSize + Math.Max(heightRight, heighRest);
                }
                else
                if (diff < 0)
                {
                    // Also update corrdinates of calendar items
                    barTop = milestoneTop + Timeline.Settings.MilestoneSize / 2 - Timeline.Settings.ElementSize / 2;
                    // Subtracting a negative diff enlarges the bar block by the shift, so it stays
                    // tall enough for the moved bars.
                    heightBarItems = heightBarItems - diff;
                }
                
            }

            return heigth;
        }

        /// <summary>
        /// Returns the largest ShapeTop plus label height plus shape height over the visible
        /// braces, so ShapeTop acts as each brace's offset inside the brace block; the result is
        /// zero with no braces.
        /// </summary>
        private float GetCalendarHeigthBraceItems()
        {
            var heigth = (float)0;

            foreach (var item in Items.Where(i => i.Visible && i.ShapeType == ShapeType.Brace).ToList())
            {
                var span = item.HasText ? item.TimelineDynObjLabel.TextRect.Height : 0;
                heigth = Math.Max(heigth, item.ShapeTop + span + item.Height);
            }

            return heigth;
        }

        public TimelineRow PreviousRow
        {
            get
            {
                // IndexOf gives -1 for a row not in the list, which also yields null, as the first
                // row does.
                int index = timeline.Rows.IndexOf(this);

                if ((index - 1) >= 0)
                {
                    return timeline.Rows[index - 1];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// This needs Top from UpdateTop and the offsets from UpdateHeight, because each group is
        /// placed at Top plus its offset.
        /// </summary>
        public void UpdateItemsTop()
        {
            UpdateBarItemsTop();
            UpdateMilestoneItemsTop();
            UpdateBraceItemsTop();
        }

        private void UpdateBarItemsTop()
        {
            float layerTop = this.Top + this.barTop;
            var items = Items.Where(i => i.Visible && i.Timespan && i.ShapeType != ShapeType.Brace).ToList();
            for (int l = 0; l < LayerCount; l++)
            {
                foreach (var item in items.Where(i => i.Layer == l).ToList())
                {
                    item.Shape.SetTop(layerTop);
                }
                

                // The step lookup is guarded because layer heights are not rebuilt when the row
                // has no visible bars, so the dictionary may hold fewer entries than LayerCount.
                if (layersHeigth.Count > l)
                {
                    layerTop += this.layersHeigth[l];
                }
            }

            // Label rectangles are refreshed only after every bar shape has its new top.
            for(int i=0; i< items.Count; i++)
            {
                ((TimelineLabel)items[i].TimelineDynObjLabel).UpdateRects();
            }
        }
        public void UpdateMilestoneItemsTop()
        {
            float milestonTop = this.Top + this.milestoneTop;

            foreach (var item in Items.Where(i => i.Visible && i.Milestone))
            {
                // Every visible milestone in the row gets the same top.
                item.Shape.SetTop(milestonTop);
                ((TimelineLabel)item.TimelineDynObjLabel).UpdateRects();
            }
        }
        private void UpdateBraceItemsTop()
        {
            // This local shadows the braceTop field, and each brace then adds its own ShapeTop.
            float braceTop = this.Top + this.braceTop;

            foreach (var item in Items.Where(i => i.Visible && i.ShapeType == ShapeType.Brace))
            {
                item.Shape.SetTop(braceTop + item.ShapeTop);
                ((TimelineLabel)item.TimelineDynObjLabel).UpdateRects();
            }
        }

        public void UpdateMilestoneItemsIndicators()
        {
            foreach (var item in Items.Where(i => i.Visible && i.MilestoneLine))
            {
                var indicator = (XmlElement)this.Timeline.Layout.CalendarElements[item.ShapeType].SelectSingleNode("indicator");
                var offset1 = indicator.GetAttribute("offset1").ParseFloat();
                var offset2 = indicator.GetAttribute("offset2").ParseFloat();
                // The indicator runs from the calendar's bottom to the last row's bottom, less the
                // layout offsets, so every row must be positioned first. For example, calendar
                // bottom 100, last row bottom 400 and offsets of 5 and 5 give 290.
                var indHeigt = Timeline.Rows.Last().Bottom-Timeline.Calendar.Bottom-offset1-offset2;
                item.Indicator.SetHeight(indHeigt);
            }
        }

        public void ReleaseComObjects()
        {
            foreach (var text in this.texts.Values)
            {
                text.ReleaseComObjects();
            }
        }

        public void FindShapes()
        {
            foreach (var text in texts.Values)
            {
                if (text.Column.Visible)
                {
                    text.FindShapes();
                    // Top and Height are overwritten by each visible text in turn, so the row ends
                    // up with the values of the last visible one enumerated.
                    this.Top = text.Shape.Top;
                    this.Height = text.Shape.Height;
                }
            }
        }

        public void CreateTimelineTexts(float maxFontSize)
        {
            // Every column's default shape is formatted from its layout element, visible or not,
            // before a visible column gets its own rectangle.
            this.Timeline.BackupAndRestoreDefaultShapes(() =>
            {
                foreach (TimelineColumn column in this.timeline.Columns.Values)
                {
                    XmlElement xColumn = this.timeline.Layout.GetColumn(column.Type);
                    TimelineFormatHelpers.FormatDefaultShape(xColumn, (float)column.FontSize, maxFontSize);

                    if (column.Visible)
                    {
                        TimelineText text = this.Texts[column.Type];

                        text.Shape = this.timeline.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, false);
                        string shapeType = column.Type.ToString().ToLowerInvariant();
                        // The shape name combines the lower-case column type with the text's Id.
                        text.Shape.Name = "rendavo_" + shapeType + "_" + text.Id;

                        // The calendar column only gets an empty positioned rectangle. Other texts
                        // receive their text and bullet format before AutoSize, so the measured
                        // height that UpdateHeight later reads reflects the final formatting.
                        if (column != this.timeline.CalendarColumn)
                        {
                            text.UpdateText();

                            TimelineFormatHelpers.FormatBulletFormat(text.Shape, (XmlElement)xColumn.SelectSingleNode("bulletformat"));

                            text.AutoSize();
                        }

                        // Only the left edge is set here; top and height come later from UpdateTop
                        // and UpdateHeight.
                        text.Shape.SetLeft(column.Left);
                    }
                }
            });
        }

        public void DeleteTimelineTextsRow()
        {
            foreach (TimelineColumn column in this.timeline.Columns.Values)
            {
                if (column.Visible)
                {
                    TimelineWizard.DeleteAndReleaseShape(this.Texts[column.Type].Shape);
                }
            }

            // After clearing, lookups by column type on this row no longer find any text.
            this.Texts.Clear();
        }

        public void SetColor()
        {
            // Only shaded rows are recoloured, and the Color getter is evaluated again for each
            // visible column.
            if (RowShade)
            {
                foreach (TimelineColumn column in this.timeline.Columns.Values)
                {
                    if (column.Visible)
                    {
                        FillFormat fill = this.Texts[column.Type].Shape.Fill;
                        ColorFormat color = fill.ForeColor;
                        FormatHelpers.AssignColor(color, this.Color.Value, null, false);

                        // The ColorFormat and FillFormat COM wrappers are released after use, the
                        // child before the fill it came from.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fill);
                    }
                }
            }
        }

        public bool IsSrc { get; set; }
        public bool IsMove { get; set; }
    }
}
