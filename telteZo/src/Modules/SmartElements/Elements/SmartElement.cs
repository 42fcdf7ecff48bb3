/*
 * Base class for smart elements. It binds a PowerPoint shape to an XML configuration and a style,
 * and can rebuild both from the shape's tags. The shape constructor reattaches to an existing
 * shape by reading its tags. The parameterless constructor loads the configuration by Id and
 * computes a default position, after which subclass code tags the new shape through CreateGroup or
 * MakeSmart. The color setters write into the XML, reformat through Format and persist through
 * SaveXml. COM objects fetched along the way are released right after use, and Dispose releases
 * the held shape and the cached shape collection.
 */
using telteZo.Helpers;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using System;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.SmartElements.Elements
{
    /// <summary>
    /// Wraps one marker shape on a slide. Its XML settings live in the shape's
    /// "rendavo_smart_element_xml" tag and its style in the "rendavo_style_*" tags, so the state survives
    /// save and reload.
    /// </summary>
    public class SmartElement
    {
        private Style style;
        private Shapes slideShapes;
        private string id;
        private XmlElement xml;
        private bool keepStyle;
        private bool disposed;

        /// <summary>
        /// Position and size for a new shape, set by the parameterless constructor. alignment is
        /// the anchor code from the position XML and defaults to 5.
        /// </summary>
        protected float x, y, w, h;
        protected int alignment = 5;

        public Type FormType { get; protected set; }

        public Shape Shape { get; protected set; }

        public string StyleId { get; private set; }

        public string StyleName { get; private set; }

        public bool StyleAgnostic { get; private set; }

        public bool Selecting { get; set; }

        /// <summary>
        /// Resolution order: an explicit color attribute, then the colors/color entry marked
        /// default (its value, rgb, then theme), otherwise "5!14". Reading the getter sets Auto to
        /// true as a side effect when that default entry has auto="1".
        /// </summary>
        public string Color
        {
            get
            {
                if (Xml.HasAttribute("color")) return Xml.GetAttribute("color");
                var xColor = Xml.SelectSingleNode("colors/color[@default='1']") as XmlElement;
                if (xColor != null)
                {
                    if (xColor.GetAttribute("auto") == "1") Auto = true;
                    if (xColor.HasAttribute("value")) return xColor.GetAttribute("value");
                    if (xColor.HasAttribute("rgb")) return xColor.GetAttribute("rgb");
                    if (xColor.HasAttribute("theme")) return xColor.GetAttribute("theme");
                }
                return "5!14";
            }
            set
            {
                // Writes the attribute, reformats the shapes with the new color, then stores the
                // XML in the shape tag, so the change is both visible and persisted.
                Xml.SetAttribute("color", value);
                Format();
                SaveXml();
            }
        }

        /// <summary>
        /// Falls back to ColorOffDefault when there is no colorOff attribute. Its setter reformats
        /// and saves the same way Color's setter does.
        /// </summary>
        public string ColorOff
        {
            get
            {
                if (Xml.HasAttribute("colorOff")) return Xml.GetAttribute("colorOff");
                return ColorOffDefault;
            }
            set
            {
                Xml.SetAttribute("colorOff", value);
                Format();
                SaveXml();
            }
        }

        /// <summary>
        /// Built from the "off" element: the fill foreColor, with the font color appended after '!'
        /// only when both exist. For example, fill "1" and font "2" give "1!2". The result is empty
        /// when the fill color is missing, even if a font color exists.
        /// </summary>
        public string ColorOffDefault
        {
            get
            {
                var color = "";
                var xOff = Xml.SelectSingleNode("elements/element[@name='off']") as XmlElement;
                if (xOff != null)
                {
                    var xFillColorOff = xOff.SelectSingleNode("fill") as XmlElement;
                    if (xFillColorOff != null && xFillColorOff.HasAttribute("foreColor"))
                    {
                        color = xFillColorOff.GetAttribute("foreColor");
                        var xFontColorOff = xOff.SelectSingleNode("font") as XmlElement;
                        if (xFontColorOff != null && xFontColorOff.HasAttribute("color"))
                        {
                            color = $"{color}!{xFontColorOff.GetAttribute("color")}";
                        }
                    }
                }
                return color;
            }
        }

        public bool ShowColorDropdownOff
        {
            get
            {
                var xOff = Xml.SelectSingleNode("elements/element[@name='off']") as XmlElement;
                return xOff != null && FileHelpers.ParseBool(xOff.GetAttribute("showColorDropdown"), false);
            }
        }

        /// <summary>
        /// Unlike the Color setter, the Auto and RightToLeft setters only change the XML. The
        /// change reaches the shape tag only on a later SaveXml.
        /// </summary>
        public bool Auto
        {
            get { return FileHelpers.ParseBool(Xml.GetAttribute("auto"), false); }
            set
            {
                Xml.SetAttribute("auto", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Mirrored into the rendavo_style_keep tag. An unchanged value returns early and writes no
        /// tag.
        /// </summary>
        public bool KeepStyle
        {
            get { return keepStyle; }
            set
            {
                if (value == keepStyle) return;
                keepStyle = value;

                var tags = Shape.Tags;
                tags.Add("rendavo_style_keep", value ? "1" : "0");
                System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
            }
        }

        public bool RightToLeft
        {
            get { return FileHelpers.ParseBool(Xml.GetAttribute("rightToLeft"), false); }
            set
            {
                Xml.SetAttribute("rightToLeft", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Assigning a different element saves it to the shape tag at once. SaveXml does nothing
        /// while Shape is null.
        /// </summary>
        public XmlElement Xml
        {
            get { return xml; }
            set
            {
                if (value == xml) return;
                xml = value;
                SaveXml();
            }
        }

        /// <summary>
        /// Derived from the runtime class name by cutting at the last "SmartElement". For example,
        /// TableSmartElement gives "Table", and the base class itself gives an empty Id.
        /// </summary>
        public string Id
        {
            get
            {
                if (id == null)
                {
                    var name = GetType().Name;
                    id = name.Substring(0, name.LastIndexOf("SmartElement"));
                }
                return id;
            }
        }

        public Style Style
        {
            get { return style; }
            set
            {
                // Null is ignored rather than clearing the style. A new style drops the keep flag
                // tag and clears the keepStyle field.
                if (value == null || value == style) return;
                style = value;

                StyleId = style.Id;
                StyleName = style.Name;

                var tags = Shape.Tags;
                tags.Add("rendavo_style_id", StyleId);
                tags.Add("rendavo_style_name", StyleName);
                tags.Delete("rendavo_style_keep");
                keepStyle = false;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Cached on first access from the slide in the active window's view, so it keeps that
        /// slide's shapes until Dispose even if another slide becomes active.
        /// </summary>
        public Shapes SlideShapes
        {
            get
            {
                if (slideShapes == null)
                {
                    var win = PowerPointHelpers.PptApp.ActiveWindow;
                    var view = win.View;
                    Slide slide = view.Slide;

                    slideShapes = slide.Shapes;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(view);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(win);
                }
                return slideShapes;
            }
        }

        /// <summary>
        /// Reattaches to an existing shape. All tag reads share one try, so an exception leaves the
        /// later values unset; the XML then falls back to the configuration for Id, except for
        /// TableSmartElement, which keeps a null Xml.
        /// </summary>
        public SmartElement(Shape shp, bool styleAgnostic = false)
        {
            Shape = shp;
            StyleAgnostic = styleAgnostic;
            // Style-agnostic elements read no tags and no XML, so Xml stays null and alignment
            // stays 5.
            if (styleAgnostic) return;

            Tags tags = null;
            string xmlString = null;
            try
            {
                tags = shp.Tags;
                StyleId = tags["rendavo_style_id"];
                StyleName = tags["rendavo_style_name"];
                xmlString = tags["rendavo_smart_element_xml"];
                keepStyle = tags["rendavo_style_keep"] == "1";
            }
            catch { }
            finally
            {
                if (tags != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
            }
            // With an unknown style id, TryGetValue leaves style null while StyleId and StyleName
            // keep the tag values.
            if (StyleId != null) StyleManager.Styles.TryGetValue(StyleId, out style);
            if (!string.IsNullOrWhiteSpace(xmlString))
            {
                var xml = new SafeXmlDocument();
                try
                {
                    xml.LoadXml(xmlString);
                    this.xml = xml.DocumentElement;
                }
                catch { }
            }
            if (this.xml == null)
            {
                if (!(this is TableSmartElement)) this.xml = SmartElements.GetSmartElementXml(Id);
            }

            if (this.xml != null)
            {
                // Only alignment is read here; the position offsets are applied only when a new
                // element is prepared.
                var position = this.xml.SelectSingleNode("./position") as XmlElement;
                alignment = position != null ? FileHelpers.ParseInt(position.GetAttribute("alignment"), 5) : 5;
            }
        }

        /// <summary>
        /// Prepares a new element and throws InvalidOperationException when no configuration exists
        /// for Id. Shape is still null here, so assigning Xml does not write a tag.
        /// </summary>
        public SmartElement()
        {
            Xml = SmartElements.GetSmartElementXml(Id);
            if (Xml == null) throw new InvalidOperationException($"Configuration for Smart Element '{Id}' not found.");

            var ppt = PowerPointHelpers.PptApp;
            var pres = ppt.ActivePresentation;
            var setup = pres.PageSetup;
            float sldWidth = setup.SlideWidth;
            float sldHeight = setup.SlideHeight;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(setup);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pres);

            var position = Xml.SelectSingleNode("position") as XmlElement;
            if (position != null)
            {
                // Missing left and top default to the slide center, and missing width and height
                // default to 12. The switch then moves the anchor point to the top-left corner.
                // For example, alignment 5 with left 480 and width 12 gives x = 474, while codes
                // outside 2–9 leave left and top as the corner.
                x = FileHelpers.ParseFloat(position.GetAttribute("left"), sldWidth / 2);
                y = FileHelpers.ParseFloat(position.GetAttribute("top"), sldHeight / 2);
                w = FileHelpers.ParseFloat(position.GetAttribute("width"), 12);
                h = FileHelpers.ParseFloat(position.GetAttribute("height"), 12);
                alignment = FileHelpers.ParseInt(position.GetAttribute("alignment"), 5);
                switch (alignment)
                {
                    case 2: //center horizontal
                        x -= w / 2;
                        break;
                    case 3: //right
                        x -= w;
                        break;
                    case 4: //center vertical
                        y -= h / 2;
                        break;
                    case 5: //center
                        x -= w / 2;
                        y -= h / 2;
                        break;
                    case 6:
                        x -= w;
                        y -= h / 2;
                        break;
                    case 7:
                        y -= h;
                        break;
                    case 8:
                        x -= w / 2;
                        y -= h;
                        break;
                    case 9:
                        x -= w;
                        y -= h;
                        break;
                }
                return;
            }
            // Without a position element, a 12 by 12 shape is centered on the slide.
            w = 12;
            h = 12;
            x = sldWidth / 2 - w / 2;
            y = sldHeight / 2 - h / 2;
        }

        /// <summary>
        /// Applies the XML element whose name matches the shape's name, or each member's name for a
        /// group, using the current Color. Shapes without a matching element are left unchanged,
        /// and errors are logged instead of thrown.
        /// </summary>
        public virtual void Format()
        {
            if (disposed) return;
            if (Shape == null) return;
            try
            {
                XmlElement xElement;
                if (Shape.Type == MsoShapeType.msoGroup)
                {
                    foreach (Shape shape in Shape.GetGroupItems())
                    {
                        xElement = Xml.SelectSingleNode($"elements/element[@name='{shape.Name}']") as XmlElement;
                        if (xElement != null)
                        {
                            shape.FormatElement(xElement,
                                Color //color
                            );
                        }
                    }
                }
                else
                {
                    xElement = Xml.SelectSingleNode($"elements/element[@name='{Shape.Name}']") as XmlElement;
                    if (xElement != null)
                    {
                        Shape.FormatElement(xElement, 
                            Color //color
                        );
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        public virtual void SaveXml()
        {
            if (Shape != null && Xml != null)
            {
                Tags tags = null;
                try
                {
                    tags = Shape.Tags;
                    tags.Add("rendavo_smart_element_xml", Xml.OuterXml);
                }
                catch (Exception ex)
                {
                    ex.LogError();
                }
                finally
                {
                    if (tags != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
                }
            }
        }

        protected void CreateGroup(bool lockAspectRatio, params Shape[] shapes)
        {
            // Groups the last shapes.Length shapes on the slide by index, not the array passed in,
            // so those shapes must be the most recently added ones. For example, with 10 shapes on
            // the slide and 3 passed, the indexes are 8, 9 and 10.
            int[] indexes = Enumerable.Range(SlideShapes.Count - shapes.Length + 1, shapes.Length).ToArray();
            var range = SlideShapes.Range(indexes);
            Shape = range.Group();

            // Assigning Style writes the style tags to Shape, which is why the group is assigned
            // to Shape first.
            Style = StyleManager.GetStyle(false);
            var tags = Shape.Tags;
            tags.Add("rendavo_smart_element", Id);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);

            if (lockAspectRatio) Shape.LockAspectRatio = MsoTriState.msoTrue;
            // Selecting is true only while Select runs, and the finally block clears it even if
            // Select throws.
            Selecting = true;
            try
            {
                Shape.Select();
            }
            finally
            {
                Selecting = false;
            }
        }

        protected void MakeSmart(bool lockAspectRatio, Shape shape)
        {
            // The style tags go to Shape through the Style setter, while the element tag and the
            // aspect-ratio lock go to the passed shape.
            Style = StyleManager.GetStyle(false);
            var tags = shape.Tags;
            tags.Add("rendavo_smart_element", Id);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);

            if (lockAspectRatio) shape.LockAspectRatio = MsoTriState.msoTrue;
            shape.Select();
        }

        protected void DisableAutoSize(Shape shp)
        {
            // With autosize off, text changes no longer resize the shape.
            TextFrame2 tf = shp.TextFrame2;
            tf.AutoSize = MsoAutoSize.msoAutoSizeNone;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
        }

        /// <summary>
        /// Sets disposed first so that later Format calls return early. Release errors are ignored,
        /// and both references are nulled regardless.
        /// </summary>
        public virtual void Dispose()
        {
            disposed = true;

            if (Shape != null)
            {
                try { System.Runtime.InteropServices.Marshal.ReleaseComObject(Shape); }
                catch { }
                finally { Shape = null; }
            }

            if (slideShapes != null)
            {
                try { System.Runtime.InteropServices.Marshal.ReleaseComObject(slideShapes); }
                catch { }
                finally { slideShapes = null; }
            }

            PowerPointHelpers.CollectGarbage();
        }
    }
}
