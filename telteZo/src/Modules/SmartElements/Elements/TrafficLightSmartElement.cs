/*
 * Drives a traffic-light element built from a PowerPoint group that holds a background shape, one
 * "single" oval and "red", "amber" and "green" ovals. One constructor wraps an existing group: it
 * finds the parts by name and infers type, size, background visibility and the lit state from the
 * drawn shapes. The other constructor builds a new group and lays it out. Update sets layout and
 * visibility from Type, Size and BackgroundVisible. Format applies the fills of the XML element
 * nodes for the current TrafficLight state, choosing the four-state or six-state table by the
 * mixed flag. Dispose flags the instance so both methods return early afterwards, then releases
 * the shape references.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;

using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;

using ppt = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.SmartElements.Elements
{
    using Core = Microsoft.Office.Core;
    public class TrafficLightSmartElement : SmartElement
    {
        /// <summary>
        /// Layout mode: "Horizontal", "Vertical" or "Single". Any other text lays out like
        /// Horizontal in Update, since only the Single and Vertical checks change positions.
        /// </summary>
        private string type;
        private bool backgroundVisible;
        /// <summary>
        /// Edge across the lights: the height for Horizontal and Single, the width for Vertical.
        /// With a background it includes the padding, so each light gets size / (1 + 2 × padding).
        /// </summary>
        private float size;
        /// <summary>
        /// Index into the Format tables. When not mixed: 0 red, 1 amber, 2 green, 3 off. When
        /// mixed: 0 red, 1 red+amber, 2 amber, 3 amber+green, 4 green, 5 off.
        /// </summary>
        private int trafficLight;
        /// <summary>
        /// Fill colors read from XML in the order red, amber, green, off. A missing node is
        /// skipped, so later positions shift and the count drops below four.
        /// </summary>
        private List<int> colors;

        /// <summary>
        /// Set by Dispose; Format and Update check it so they never touch released shapes.
        /// </summary>
        private bool disposed;
        
        /// <summary>
        /// Parts of the group, matched by shape name. Any of them may stay null when an existing
        /// group lacks it, which is why Update checks each one.
        /// </summary>
        private ppt.Shape background;
        private ppt.Shape red;
        private ppt.Shape amber;
        private ppt.Shape green;
        private ppt.Shape single;        

        public List<int> Colors { get { return colors; } }

        public string Type
        {
            get { return type; }
            set
            {
                // Equal values leave the shapes untouched; a new value re-runs layout only and
                // does not re-apply fills.
                if (value != type)
                {
                    type = value;
                    Update();
                }
            }
        }

        public bool Mixed
        {
            get
            {
                if (Type == "Single") { return false; }
                else
                {
                    // Read from the XML "mixed" attribute on every call, defaulting to false. A
                    // Single layout always reports false, so the four-state table applies to it.
                    return FileHelpers.ParseBool(Xml.GetAttribute("mixed"), false);
                }
            }
        }

        public bool BackgroundVisible
        {
            get { return backgroundVisible; }
            set
            {
                if (value != backgroundVisible)
                {
                    backgroundVisible = value;
                    Update();
                }
            }
        }

        public float Size
        {
            get { return size; }
            set
            {
                if (value != size)
                {
                    size = value;
                    Update();
                }
            }
        }

        public int TrafficLight
        {
            get { return trafficLight; }
            set
            {
                // A new state re-applies fills through Format but leaves the layout alone.
                if (value != trafficLight)
                {
                    trafficLight = value;
                    Format();
                }
            }
        }

        // CONSTRUCTORS
        public TrafficLightSmartElement(ppt.Shape shp) : base(shp, false)
        {
            FormType = typeof(TrafficLightSmartElementsBar);

            // Only a group is read back. Any other shape leaves all fields at their defaults: type
            // null, size 0, state 0.
            if (shp.Type == Core.MsoShapeType.msoGroup)
            {
                var shapes = PowerPointHelpers.GetGroupItems(shp);

                foreach (var item in shapes) 
                {
                    switch (item.Name)
                    {
                        case "background":
                            background = item;
                            break;
                        case "single":
                            single = item;
                            break;
                        case "red":
                            red = item;
                            break;
                        case "amber":
                            amber = item;
                            break;
                        case "green":
                            green = item;
                            break;
                        default:
                            // Unrecognised children are released at once because no field keeps
                            // them.
                            Marshal.ReleaseComObject(item);
                            break;
                    }
                }

                // More than twice as wide as tall gives Horizontal, more than twice as tall as
                // wide gives Vertical, anything else gives Single. For example, 90×30 is
                // Horizontal and 60×40 is Single.
                if (Shape.Width > 2 * Shape.Height) { type = "Horizontal"; }
                else if (Shape.Height > 2 * Shape.Width) { type = "Vertical"; }
                else { type = "Single"; }
                size = Type == "Vertical" ? Shape.Width : Shape.Height;

                backgroundVisible = background != null && background.Visible == Core.MsoTriState.msoTrue;

                GetColors();
                // Mixed is read only after type is set, because a Single type forces it to false.
                var mixed = Mixed;

                // Detection needs all four colors. Otherwise the state falls back to all off: 5
                // when mixed, 3 when not.
                if (Colors.Count == 4)
                {
                    if (single != null || (red != null & amber != null & green != null))
                    {
                        var result = new Dictionary<int, double>();
                        
                        // With a visible single light, the state becomes the Colors position with
                        // the smallest CompareTo result against its fill (0 red, 1 amber, 2 green,
                        // 3 off). That position is stored unchanged in both modes.
                        if (single != null && single.Visible == Core.MsoTriState.msoTrue)
                        {
                            var labColor = GetLabColor(single);
                            for (int i = 0; i < Colors.Count; i++) { result.Add(i, labColor.CompareTo(new LabColor(Colors[i]))); }                            
                            trafficLight = result.OrderBy(c => c.Value).FirstOrDefault().Key;
                        }
                        else
                        {
                            // Each of the three lights is tested against the off color, and a
                            // CompareTo result of zero counts as unlit. One lit light maps to its
                            // own state and none lit maps to all off. In mixed mode, red+amber
                            // gives 1 and amber+green gives 3. Any other mix leaves the state at
                            // 0.
                            var offColor = new LabColor(Colors[Colors.Count - 1]);
                            var redColor = GetLabColor(red);
                            var amberColor = GetLabColor(amber);
                            var greenColor = GetLabColor(green);

                            if (redColor.CompareTo(offColor) != 0 && amberColor.CompareTo(offColor) == 0 && greenColor.CompareTo(offColor) == 0) { trafficLight = 0; }
                            else if (redColor.CompareTo(offColor) == 0 && amberColor.CompareTo(offColor) != 0 && greenColor.CompareTo(offColor) == 0) { trafficLight = mixed ? 2 : 1; }
                            else if (redColor.CompareTo(offColor) == 0 && amberColor.CompareTo(offColor) == 0 && greenColor.CompareTo(offColor) != 0) { trafficLight = mixed ? 4 : 2; }
                            else if (redColor.CompareTo(offColor) == 0 && amberColor.CompareTo(offColor) == 0 && greenColor.CompareTo(offColor) == 0) { trafficLight = mixed ? 5 : 3; }
                            else if (mixed && redColor.CompareTo(offColor) != 0 && amberColor.CompareTo(offColor) != 0) { trafficLight = 1; }
                            else if (mixed && amberColor.CompareTo(offColor) != 0 && greenColor.CompareTo(offColor) != 0) { trafficLight = 3; }
                        }
                    }
                    else { trafficLight = mixed ? 5 : 3; }
                }
                else { trafficLight = mixed ? 5 : 3; }
            }
        }

        /// <summary>
        /// Builds a new element from XML settings: type and background flag come from attributes,
        /// size takes w for Vertical and h otherwise, and the state starts at 0 (red).
        /// </summary>
        public TrafficLightSmartElement() : base()
        {
            type = Xml.GetAttribute("type");
            backgroundVisible = FileHelpers.ParseBool(Xml.GetAttribute("background"), false);
            size = Type == "Vertical" ? w : h;

            trafficLight = 0;

            // CREATE SHAPE AND MOVE IT TO THE CURRENT SLIDE
            background = SlideShapes.AddShape(Core.MsoAutoShapeType.msoShapeRoundedRectangle, x, y, 0, 0);
            // These names are what the group constructor matches on when the element is read back
            // from a slide.
            background.Name = "background";
            DisableAutoSize(background);

            single = SlideShapes.AddShape(Core.MsoAutoShapeType.msoShapeOval, x, y, 0, 0);
            single.Name = "single";
            DisableAutoSize(single);

            red = SlideShapes.AddShape(Core.MsoAutoShapeType.msoShapeOval, x, y, 0, 0);
            red.Name = "red";
            DisableAutoSize(red);

            amber = SlideShapes.AddShape(Core.MsoAutoShapeType.msoShapeOval, x, y, 0, 0);
            amber.Name = "amber";
            DisableAutoSize(amber);

            green = SlideShapes.AddShape(Core.MsoAutoShapeType.msoShapeOval, x, y, 0, 0);
            green.Name = "green";
            DisableAutoSize(green);

            CreateGroup(true, background, single, red, amber, green);

            // Update sizes and places the zero-size shapes created above, then Format applies
            // fills for state 0, and only then is the XML saved.
            GetColors();
            Update();
            Format();

            SaveXml();
        }

        // METHODS
        private void GetColors()
        {
            // The list is rebuilt on each call, so repeated reads do not append duplicates.
            colors = new List<int>();

            AddColor("red");
            AddColor("amber");
            AddColor("green");
            AddColor("off");
        }

        private void AddColor(string color)
        {
            if (Xml != null)
            {
                // The fill's foreColor attribute is first parsed as plain RGB. A result of -1
                // means it is not one, so it is resolved against the shape's theme colors instead.
                if (Xml.SelectSingleNode(String.Format("elements/element[@name='{0}']/fill", color)) is XmlElement e)
                {
                    var xml = e.GetAttribute("foreColor");
                    var rgb = xml.ToRgb();
                    if (rgb == -1)
                    {
                        var themeColors = Shape.GetThemeColors();
                        rgb = xml.XmlToRgb(themeColors);
                    }
                    colors.Add(rgb);
                }
            }
        }

        // DRAWING
        public override void Format()
        {
            // Returns without change once disposed or when there is no XML.
            if (disposed) { return; }
            
            if (Xml == null) { return; }

            var backgroundElement = Xml.SelectSingleNode("elements/element[@name='background']") as XmlElement;
            var redElement = Xml.SelectSingleNode("elements/element[@name='red']") as XmlElement;
            var amberElement = Xml.SelectSingleNode("elements/element[@name='amber']") as XmlElement;
            var greenElement = Xml.SelectSingleNode("elements/element[@name='green']") as XmlElement;
            var offElement = Xml.SelectSingleNode("elements/element[@name='off']") as XmlElement;

            try
            {                
                // In the element nodes, redElement is red, amberElement is amber, greenElement is green and offElement is off. Each
                // state sets both the single light and the three-light set, so switching Type
                // needs no re-format.
                background.FormatElement(backgroundElement);

                // The four-state table lights one color or none. The mixed table adds red+amber
                // (1) and amber+green (3), and in both of those and in state 2 the single light
                // shows amber.
                if (!Mixed)
                {
                    switch (TrafficLight)
                    {
                        case 0:
                            single.FormatElement(redElement); red.FormatElement(redElement);
                            amber.FormatElement(offElement); green.FormatElement(offElement);
                            break;

                        case 1:
                            single.FormatElement(amberElement); red.FormatElement(offElement);
                            amber.FormatElement(amberElement); green.FormatElement(offElement);
                            break;

                        case 2:
                            single.FormatElement(greenElement); red.FormatElement(offElement);
                            amber.FormatElement(offElement); green.FormatElement(greenElement);
                            break;

                        case 3:
                            single.FormatElement(offElement); red.FormatElement(offElement);
                            amber.FormatElement(offElement); green.FormatElement(offElement);
                            break;
                    }
                }
                else
                {
                    switch (TrafficLight)
                    {
                        case 0:
                            single.FormatElement(redElement); red.FormatElement(redElement);
                            amber.FormatElement(offElement); green.FormatElement(offElement);
                            break;

                        case 1:
                            single.FormatElement(amberElement); red.FormatElement(redElement);
                            amber.FormatElement(amberElement); green.FormatElement(offElement);
                            break;

                        case 2:
                            single.FormatElement(amberElement); red.FormatElement(offElement);
                            amber.FormatElement(amberElement); green.FormatElement(offElement);
                            break;

                        case 3:
                            single.FormatElement(amberElement); red.FormatElement(offElement);
                            amber.FormatElement(amberElement); green.FormatElement(greenElement);
                            break;

                        case 4:
                            single.FormatElement(greenElement); red.FormatElement(offElement);
                            amber.FormatElement(offElement); green.FormatElement(greenElement);
                            break;

                        case 5:
                            single.FormatElement(offElement); red.FormatElement(offElement);
                            amber.FormatElement(offElement); green.FormatElement(offElement);
                            break;
                    }
                }
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }
        }

        private void Update()
        {
            if (disposed) { return; }
            
            if (Xml == null) { return; }

            try
            {
                var isSingle = Type == "Single";
                var isVertical = Type == "Vertical";

                var singleVis = isSingle ? Core.MsoTriState.msoTrue : Core.MsoTriState.msoFalse;
                var groupVis = isSingle ? Core.MsoTriState.msoFalse : Core.MsoTriState.msoTrue;

                // Padding and spacing come from XML as multiples of one light's size, defaulting
                // to 0.5. Padding is 0 without a background and spacing is 0 for Single.
                var bkgPadding = BackgroundVisible ? FileHelpers.ParseFloat(Xml.GetAttribute("padding"), 0.5f) : 0;
                var itemSpacing = isSingle ? 0 : FileHelpers.ParseFloat(Xml.GetAttribute("spacing"), 0.5f);

                // Single shows only the single oval; every other type shows the three-light set
                // and hides the single oval.
                if (background != null) { background.Visible = BackgroundVisible ? Core.MsoTriState.msoTrue : Core.MsoTriState.msoFalse; }
                if (single != null) { single.Visible = singleVis; }
                if (red != null) { red.Visible = groupVis; }
                if (amber != null) { amber.Visible = groupVis; }
                if (green != null) { green.Visible = groupVis; }

                // Worked example: size 30 with the background on and padding and spacing at 0.5
                // gives itemSize 30 / 2 = 15. Horizontal then makes the background 3·15 + 2·15·0.5
                // + 2·15·0.5 = 75 wide and 15 + 15 = 30 tall, so the size edge is kept.
                var itemSize = BackgroundVisible ? size / (1 + 2 * bkgPadding) : size;

                if (background != null)
                {
                    if (BackgroundVisible)
                    {
                        if (isSingle)
                        {
                            background.Width = itemSize + 2 * itemSize * bkgPadding;
                            background.Height = itemSize + 2 * itemSize * bkgPadding;
                        }
                        else
                        {
                            background.Width = isVertical ? itemSize + 2 * itemSize * bkgPadding : 3 * itemSize + 2 * itemSize * itemSpacing + 2 * itemSize * bkgPadding;
                            background.Height = isVertical ? 3 * itemSize + 2 * itemSize * itemSpacing + 2 * itemSize * bkgPadding : itemSize + 2 * itemSize * bkgPadding;
                        }
                    }
                    else
                    {
                        // A hidden background is shrunk to zero but still gives the anchor point
                        // for the lights below.
                        background.Width = 0;
                        background.Height = 0;
                    }
                }

                if (single != null) { single.Width = itemSize; single.Height = itemSize; }
                if (red != null) { red.Width = itemSize; red.Height = itemSize; }
                if (amber != null) { amber.Width = itemSize; amber.Height = itemSize; }
                if (green != null) { green.Width = itemSize; green.Height = itemSize; }

                // Every light is placed from the background's top-left corner, so without a
                // background no light is moved.
                if (background != null)
                {
                    var x0 = background.Left;
                    var y0 = background.Top;

                    // With itemSize 15 and padding 0.5, lights start 7.5 in. Amber and green step
                    // by itemSize + spacing·itemSize, so Horizontal puts them at x0 + 30 and x0 +
                    // 52.5. Single stacks all lights on the first spot.
                    if (single != null) { single.Left = x0 + bkgPadding * itemSize; single.Top = y0 + bkgPadding * itemSize; }
                    if (red != null) { red.Left = x0 + bkgPadding * itemSize; red.Top = y0 + bkgPadding * itemSize; }
                    if (amber != null) { amber.Left = isVertical | isSingle ? x0 + bkgPadding * itemSize : x0 + bkgPadding * itemSize + itemSize + itemSpacing * itemSize; amber.Top = !isVertical | isSingle ? y0 + bkgPadding * itemSize : y0 + bkgPadding * itemSize + itemSize + itemSpacing * itemSize; }
                    if (green != null) { green.Left = isVertical | isSingle ? x0 + bkgPadding * itemSize : x0 + bkgPadding * itemSize + 2 * itemSize + 2 * itemSpacing * itemSize; green.Top = !isVertical | isSingle ? y0 + bkgPadding * itemSize : y0 + bkgPadding * itemSize + 2 * itemSize + 2 * itemSpacing * itemSize; }
                }
            }
            catch (Exception e) { UiHelpers.LogError(e); }
        }

        public override void Dispose()
        {
            // The flag is set before anything is released, so any later Format or Update call
            // returns at once.
            disposed = true;

            // A failed release is ignored, and the field is nulled in every case.
            if (background != null) { try { Marshal.ReleaseComObject(background); } catch { } finally { background = null; } }
            if (single != null) { try { Marshal.ReleaseComObject(single); } catch { } finally { single = null; } }
            if (red != null) { try { Marshal.ReleaseComObject(red); } catch { } finally { red = null; } }
            if (amber != null) { try { Marshal.ReleaseComObject(amber); } catch { } finally { amber = null; } }
            if (green != null) { try { Marshal.ReleaseComObject(green); } catch { } finally { green = null; } }

            base.Dispose();
        }

        /// <summary>
        /// Reads the shape's fill color as RGB into a LabColor and releases the Fill and ForeColor
        /// COM objects it fetched. The shape itself stays with the caller.
        /// </summary>
        private LabColor GetLabColor(ppt.Shape shp)
        {
            var fillColor = shp.Fill;
            var foreColor = fillColor.ForeColor;

            var labColor = new LabColor(foreColor.RGB);

            Marshal.ReleaseComObject(foreColor);
            Marshal.ReleaseComObject(fillColor);

            return labColor;
        }
    }
}
