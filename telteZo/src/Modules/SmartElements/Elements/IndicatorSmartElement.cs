/*
 * Shows a PowerPoint group as a row or column of up to 26 numbered indicator shapes, with exactly
 * one shown in the "on" format and the rest in the "off" format. Two hidden zero-size shapes named
 * "on" and "off" carry those two formats. One constructor builds the shapes from the element's XML
 * settings. The other rebuilds the same state by reading back an existing group: shape names, fill
 * colours, positions and label text. Property setters store a value and then call Update, which
 * handles layout, visibility and labels, and/or Format, which handles colours. Update relies on
 * countOld, which the Count setter sets, to keep the strip anchored when the count changes.
 */
namespace telteZo.Modules.SmartElements.Elements
{
    using Forms;
    using Helpers;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using EE = Microsoft.Office.Core;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    public class IndicatorSmartElement : SmartElement
    {
        /// <summary>
        /// Stored in the element XML as "1" or "0"; a missing or unparsable attribute reads as
        /// false.
        /// </summary>
        public bool Vertical
        {
            get { return FileHelpers.ParseBool(Xml.GetAttribute("vertical"), false); }
            set { Xml.SetAttribute("vertical", value ? "1" : "0"); }
        }

        public int Count
        {
            get
            {
                return count;
            }
            // Remembers the previous count in countOld so the next Update can shift the strip by
            // the change in length, according to the alignment.
            set
            {
                if (value != count)
                {
                    countOld = count;
                    count = value;
                    Update();
                }
            }
        }

        public int EnumerationType
        {
            get
            {
                return enumerationType;
            }
            // Update rewrites every label in the new style, then Format reapplies colours and
            // fonts.
            set
            {
                if (value != enumerationType)
                {
                    enumerationType = value;
                    Update();
                    Format();
                }
            }
        }

        public EE.MsoAutoShapeType AutoShapeType
        {
            get
            {
                return autoShapeType;
            }
            // Only reshapes numbered shapes already in the dictionary; the "on"/"off" carriers
            // keep their type, and before any shapes exist the loop changes nothing.
            set
            {
                if (value != autoShapeType)
                {
                    autoShapeType = value;
                    for (int i = 1; i <= 26; i++)
                    {
                        PowerPoint.Shape shp;

                        if (shapes.TryGetValue(i, out shp))
                        {
                            shp.AutoShapeType = value;
                        }
                    }
                }
            }
        }

        public float Size
        {
            get
            {
                return size;
            }
            set
            {
                if (value != size)
                {
                    size = value;
                    Update();
                }
            }
        }

        public int Value
        {
            get
            {
                return value;
            }
            // Only Format runs here, because which shape is highlighted does not affect layout.
            set
            {
                if (value != this.value)
                {
                    this.value = value;
                    Format();
                }
            }
        }

        private int count;
        /// <summary>
        /// Non-zero only between a Count change and the next Update, which consumes it and resets
        /// it to 0.
        /// </summary>
        private int countOld;
        private int value;
        private int enumerationType;
        private string enumerationFormat;
        private float size;
        private EE.MsoAutoShapeType autoShapeType;
        private bool disposed = false;
        /// <summary>
        /// Keyed by indicator number 1–26, which is also the shape's name in the group.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, PowerPoint.Shape> shapes = new System.Collections.Generic.Dictionary<int, PowerPoint.Shape>();
        private PowerPoint.Shape on;
        private PowerPoint.Shape off;

        /// <summary>
        /// Rebuilds state from an existing group. Group members named with an integer become
        /// indicators. "on" and "off" become the format carriers. Every other member's COM
        /// reference is released at once.
        /// </summary>
        public IndicatorSmartElement(PowerPoint.Shape shp)
            : base(shp, false)
        {
            FormType = typeof(IndicatorSmartElementsBar);

            if (shp.Type == EE.MsoShapeType.msoGroup)
            {
                foreach (PowerPoint.Shape item in PowerPointHelpers.GetGroupItems(shp))
                {
                    var key = 0;

                    if (Int32.TryParse(item.Name, out key))
                        shapes.Add(key, item);
                    else if (item.Name == "on")
                        on = item;
                    else if (item.Name == "off")
                        off = item;
                    else
                        Marshal.ReleaseComObject(item);
                }

                // The on-colour is the reference for finding the highlighted indicator below.
                var fillOn = on.Fill;
                var colorOn = fillOn.ForeColor;
                var rgbOn = colorOn.RGB;

                Marshal.ReleaseComObject(colorOn);
                Marshal.ReleaseComObject(fillOn);

                // Value becomes the key of the indicator whose fill matches the on-colour; the
                // last match in dictionary order wins, and with no match value stays 0.
                foreach (var item in shapes)
                {
                    var fillElement = item.Value.Fill;
                    var colorElement = fillElement.ForeColor;

                    if (colorElement.RGB == rgbOn)
                        value = item.Key;

                    Marshal.ReleaseComObject(colorElement);
                    Marshal.ReleaseComObject(fillElement);
                }

                // Vertical only if more than one indicator is visible and every indicator's Left
                // is within 1 point of the first one's; a single visible indicator reads as
                // horizontal.
                Vertical = shapes.Count(s => s.Value.Visible == EE.MsoTriState.msoTrue) > 1 && shapes.All(s => Math.Abs(s.Value.Left - shapes.First().Value.Left) < 1);
                // Indicators are square, so the strip's cross dimension (width when vertical,
                // height otherwise) equals one indicator's size.
                size = Vertical ? Shape.Width : Shape.Height;
                // Count is the highest visible key, which needs at least one visible indicator
                // since Max is taken over the filtered set.
                count = shapes.Where(s => s.Value.Visible == EE.MsoTriState.msoTrue).Max(s => s.Key);
                // Assigned through the setter, so every indicator is set to the first one's shape
                // type.
                AutoShapeType = shapes.Count > 0 ? shapes.FirstOrDefault().Value.AutoShapeType : EE.MsoAutoShapeType.msoShapeMixed;

                if (shapes.Count > 0)
                {
                    var textFrame2 = shapes.First().Value.TextFrame2;
                    var textRange2 = textFrame2.TextRange;
                    var s = textRange2.Text;

                    if (s.Length > 0)
                    {
                        // The style is inferred from the first character Update would write for
                        // label 1. '0' covers formats with leading zeros, e.g. format "00" gives
                        // "01".
                        switch (s[0])
                        {
                            case '0':
                            case '1':
                                enumerationType = 1;
                                break;

                            case 'A':
                                enumerationType = 2;
                                break;

                            case 'a':
                                enumerationType = 3;
                                break;

                            case '١':
                                enumerationType = 4;
                                break;

                            default:
                                enumerationType = 0;
                                break;
                        }
                    }
                    else
                        enumerationType = 0;

                    Marshal.ReleaseComObject(textRange2);
                    Marshal.ReleaseComObject(textFrame2);
                }

                // Not recoverable from the shapes, so it is read from the XML.
                enumerationFormat = Xml.GetAttribute("enumerationFormat");

                Update();
                Format();
            }
        }

        /// <summary>
        /// Creates a new indicator strip from XML settings. The shape type comes from the "shape"
        /// attribute, with rectangle as the fallback.
        /// </summary>
        public IndicatorSmartElement()
            : base()
        {
            switch (Xml.GetAttribute("shape"))
            {
                case "Rectangle":
                    AutoShapeType = EE.MsoAutoShapeType.msoShapeRectangle;
                    break;

                case "Oval":
                    AutoShapeType = EE.MsoAutoShapeType.msoShapeOval;
                    break;

                case "Diamond":
                    AutoShapeType = EE.MsoAutoShapeType.msoShapeDiamond;
                    break;

                default:
                    AutoShapeType = EE.MsoAutoShapeType.msoShapeRectangle;
                    break;
            }

            // Zero-size hidden carriers: Format styles them like the indicators, so the group
            // constructor can later recover the highlighted value from the on-colour.
            on = SlideShapes.AddShape(AutoShapeType, x, y, 0, 0);
            on.Name = "on";
            on.Visible = EE.MsoTriState.msoFalse;

            DisableAutoSize(on);

            off = SlideShapes.AddShape(AutoShapeType, x, y, 0, 0);
            off.Name = "off";
            off.Visible = EE.MsoTriState.msoFalse;

            DisableAutoSize(off);

            // 26 indicators, enough for labels A–Z. Margins are zeroed and bullets hidden so a
            // label sits centred in its shape.
            for (var i = 1; i <= 26; i++)
            {
                var shp = SlideShapes.AddShape(AutoShapeType, x, y, h, h);
                shp.Name = i.ToString();

                DisableAutoSize(shp);

                var textFrame2 = shp.TextFrame2;
                var textRange2 = textFrame2.TextRange;
                var paragraphFormat2 = textRange2.ParagraphFormat;
                var bulletFormat2 = paragraphFormat2.Bullet;

                textFrame2.MarginBottom = 0;
                textFrame2.MarginLeft = 0;
                textFrame2.MarginRight = 0;
                textFrame2.MarginTop = 0;
                textFrame2.HorizontalAnchor = EE.MsoHorizontalAnchor.msoAnchorNone;
                textFrame2.VerticalAnchor = EE.MsoVerticalAnchor.msoAnchorMiddle;
                paragraphFormat2.Alignment = EE.MsoParagraphAlignment.msoAlignCenter;
                bulletFormat2.Visible = EE.MsoTriState.msoFalse;

                Marshal.ReleaseComObject(bulletFormat2);
                Marshal.ReleaseComObject(paragraphFormat2);
                Marshal.ReleaseComObject(textRange2);
                Marshal.ReleaseComObject(textFrame2);

                shapes.Add(i, shp);
            }

            // Group order is "off", "on", then indicators 1–26.
            var shps = shapes.Values.ToList();
            shps.Insert(0, on);
            shps.Insert(0, off);

            CreateGroup(false, shps.ToArray());

            // Defaults apply when attributes are absent: 5 indicators, third highlighted, no
            // labels. Each indicator is as tall as the element.
            count = FileHelpers.ParseInt(Xml.GetAttribute("count"), 5);
            value = FileHelpers.ParseInt(Xml.GetAttribute("value"), 3);
            enumerationType = FileHelpers.ParseInt(Xml.GetAttribute("enumerationType"), 0);
            enumerationFormat = Xml.GetAttribute("enumerationFormat");
            size = h;

            Update();
            Format();

            SaveXml();
        }

        /// <summary>
        /// Styles "on" from the XML "on" node and "off" from the "off" node. Indicator i gets the
        /// "on" style only when i equals value and i ≤ Count, so a value of 0 or one above Count
        /// highlights nothing.
        /// </summary>
        public override void Format()
        {
            if (disposed) return;

            var onElementNode = Xml.SelectSingleNode("elements/element[@name='on']") as System.Xml.XmlElement;
            var offElementNode = Xml.SelectSingleNode("elements/element[@name='off']") as System.Xml.XmlElement;

            // Works on a clone so the stored XML keeps its colours. FormatHelpers receives an
            // emptied fill foreColor and a font color of "!" instead.
            if (ShowColorDropdownOff)
            {
                offElementNode = (System.Xml.XmlElement)offElementNode.Clone();

                var fillElement = offElementNode.SelectSingleNode("fill") as System.Xml.XmlElement;

                if (fillElement != null && fillElement.HasAttribute("foreColor"))
                    fillElement.SetAttribute("foreColor", "");

                var fontElement = offElementNode.SelectSingleNode("font") as System.Xml.XmlElement;

                if (fontElement != null && fontElement.HasAttribute("color"))
                    fontElement.SetAttribute("color", "!");
            }

            // Formatting errors are logged and stop the remaining shapes from being styled.
            try
            {
                FormatHelpers.FormatElement(on, onElementNode, Color);
                FormatHelpers.FormatElement(off, offElementNode, ColorOff);

                for (var i = 1; i <= 26; i++)
                {
                    PowerPoint.Shape shp;

                    if (shapes.TryGetValue(i, out shp))
                    {
                        if (i <= Count)
                        {
                            if (i == value)
                                FormatHelpers.FormatElement(shp, onElementNode, Color);
                            else
                                FormatHelpers.FormatElement(shp, offElementNode, ColorOff);
                        }
                        else
                            FormatHelpers.FormatElement(shp, offElementNode, ColorOff);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Lays out the strip from a reference top-left corner. Visible indicators step by (1 +
        /// gap) × size, e.g. size 20 and gap 0.25 give a 25-point step. Indicators above count are
        /// hidden, zero-sized and parked at the reference.
        /// </summary>
        public void Update()
        {
            if (disposed) return;
            if (shapes.Count == 0) return;

            try
            {
                // Label font size as a fraction of the indicator size.
                var ratio = FileHelpers.ParseFloat(Xml.GetAttribute("ratio"), 0.66f);
                var floor = FileHelpers.ParseBool(Xml.GetAttribute("floor"), true);
                var firstShape = shapes.First().Value;
                var lastShape = shapes.Last().Value;
                // When the first and last entries are indicators 1 and 26, as the new-element
                // constructor adds them, one of them sits at the strip's top-left, because hidden
                // indicators are parked there and visible ones extend right or down.
                var referenceLeft = Math.Min(firstShape.Left, lastShape.Left);
                var referenceTop = Math.Min(firstShape.Top, lastShape.Top);
                var gap = FileHelpers.ParseFloat(Xml.GetAttribute("spacing"), 0.25f);
                var vertical = Vertical;

                // Keeps the aligned edge fixed when the count changes. Going from 5 to 7 with gap
                // 0.25 and size 20 gives extraSpace 2 × 1.25 × 20 = 50, so a horizontal strip with
                // alignment 2 moves left by 25.
                if (countOld > 0)
                {
                    var extraSpace = (Count - countOld) * (1 + gap) * size;
                    var extraWidth = !vertical ? extraSpace : 0;
                    var extraHeight = !vertical ? 0 : extraSpace;

                    // Values 1–9 act as a 3×3 anchor grid. Columns (1,4,7 / 2,5,8 / 3,6,9) shift
                    // left by 0, half or all of the extra width. Rows (1–3 / 4–6 / 7–9) shift up
                    // by 0, half or all of the extra height.
                    switch (alignment)
                    {
                        case 1:
                            break;
                        case 2:
                            referenceLeft -= extraWidth / 2;
                            break;
                        case 3:
                            referenceLeft -= extraWidth;
                            break;
                        case 4:
                            referenceTop -= extraHeight / 2;
                            break;
                        case 5:
                            referenceLeft -= extraWidth / 2;
                            referenceTop -= extraHeight / 2;
                            break;
                        case 6:
                            referenceLeft -= extraWidth;
                            referenceTop -= extraHeight / 2;
                            break;
                        case 7:
                            referenceTop -= extraHeight;
                            break;
                        case 8:
                            referenceLeft -= extraWidth / 2;
                            referenceTop -= extraHeight;
                            break;
                        case 9:
                            referenceLeft -= extraWidth;
                            referenceTop -= extraHeight;
                            break;
                    }

                    // Cleared so the shift is applied only once per Count change.
                    countOld = 0;
                }

                on.Left = referenceLeft;
                on.Top = referenceTop;
                off.Left = referenceLeft;
                off.Top = referenceTop;

                for (var i = 1; i <= 26; i++)
                {
                    // Right-to-left also walks the keys in reverse, but each shape's position
                    // comes from its key j, so the order matters only for iteration.
                    var j = RightToLeft ? 26 - i + 1 : i;
                    PowerPoint.Shape shp;

                    if (shapes.TryGetValue(j, out shp))
                    {
                        var leftShape = j <= count;

                        shp.Visible = leftShape ? EE.MsoTriState.msoTrue : EE.MsoTriState.msoFalse;

                        if (RightToLeft)
                        {
                            // Right-to-left horizontal puts indicator 1 rightmost, at
                            // referenceLeft + (count − 1) × step. Vertical right-to-left puts
                            // indicator 1 at the top.
                            shp.Left = leftShape ? vertical ? referenceLeft : referenceLeft + (count - j) * (1 + gap) * size : referenceLeft;
                            shp.Top = leftShape ? vertical ? referenceTop + (j - 1) * (1 + gap) * size : referenceTop : referenceTop;
                        }
                        else
                        {
                            // Left-to-right horizontal starts indicator 1 at referenceLeft.
                            // Vertical left-to-right stacks upward: with count 5, indicator 1 sits
                            // 4 steps below the top and indicator 5 at the top.
                            shp.Left = leftShape ? vertical ? referenceLeft : referenceLeft + (j - 1) * (1 + gap) * size : referenceLeft;
                            shp.Top = leftShape ? vertical ? referenceTop + (count - j) * (1 + gap) * size : referenceTop : referenceTop;
                        }

                        shp.Width = leftShape ? size : 0;
                        shp.Height = leftShape ? size : 0;

                        var textFrame2 = shp.TextFrame2;
                        var textRange2 = textFrame2.TextRange;
                        var font2 = textRange2.Font;

                        // 0 clears the label. 1 writes the number, optionally with a .NET numeric
                        // format string. 2 and 3 write letters (64 + 1 is 'A', 64 + 26 is 'Z'; 96
                        // + j gives lowercase). 4 swaps each ASCII digit for its Arabic-Indic
                        // form, e.g. 12 becomes "١٢". Any other value leaves the text unchanged.
                        switch (enumerationType)
                        {
                            case 0:
                                textRange2.Delete();
                                break;

                            case 1:
                                if (!String.IsNullOrWhiteSpace(enumerationFormat))
                                    textRange2.Text = j.ToString(enumerationFormat, CultureInfo.InvariantCulture);
                                else
                                    textRange2.Text = j.ToString(CultureInfo.InvariantCulture);
                                break;

                            case 2:
                                textRange2.Text = ((Char)(64 + j)).ToString(CultureInfo.InvariantCulture);
                                break;

                            case 3:
                                textRange2.Text = ((Char)(96 + j)).ToString(CultureInfo.InvariantCulture);
                                break;

                            case 4:
                                textRange2.Text = j.ToString()
                                    .Replace('0', '٠')
                                    .Replace('1', '١')
                                    .Replace('2', '٢')
                                    .Replace('3', '٣')
                                    .Replace('4', '٤')
                                    .Replace('5', '٥')
                                    .Replace('6', '٦')
                                    .Replace('7', '٧')
                                    .Replace('8', '٨')
                                    .Replace('9', '٩');
                                break;
                        }

                        // With size 20 and ratio 0.66 the font is 13.2, floored to 13. The floor
                        // of 1 keeps tiny indicators from getting a zero or fractional-below-one
                        // size, e.g. size 1 gives 0 after flooring and is raised to 1.
                        if (floor)
                            font2.Size = Math.Max((Single)Math.Floor(size * ratio), 1);
                        else
                            font2.Size = Math.Max(size * ratio, 1);

                        Marshal.ReleaseComObject(font2);
                        Marshal.ReleaseComObject(textRange2);
                        Marshal.ReleaseComObject(textFrame2);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Re-runs the full layout so a changed RightToLeft takes effect, since only Update reads
        /// it.
        /// </summary>
        public void UpdateDirection()
        {
            Update();
        }

        public override void Dispose()
        {
            // Set first so any later Format or Update returns at once instead of touching released
            // shapes.
            disposed = true;

            if (on != null)
            {
                try
                {
                    Marshal.ReleaseComObject(on);
                }
                catch { }
                finally { on = null; }
            }

            if (off != null)
            {
                try
                {
                    Marshal.ReleaseComObject(off);
                }
                catch { }
                finally { off = null; }
            }

            // Each release is attempted separately, so one failure does not skip the rest.
            foreach (var item in shapes.Values)
            {
                try
                {
                    Marshal.ReleaseComObject(item);
                }
                catch { }
            }

            shapes.Clear();

            base.Dispose();
        }
    }
}
