/*
 * Builds and maintains a PowerPoint group of three parts: a square background, a box and a check
 * mark, which is a check, a cross or a zero-size placeholder. Its settings live in the element's
 * XML. The Shape constructor reclaims the parts from an existing group by their names. The
 * parameterless constructor builds them through CreateCheckSmartElement. Both then call Update to
 * lay the parts out and Format to style and stack them. Dispose sets a flag that turns Update and
 * Format into no-ops once the COM references have been released.
 */
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.SmartElements.Elements
{
    public class CheckSmartElement : SmartElement
    {
        /// <summary>
        /// Side length of the square background, in points; box and check sizes and offsets in
        /// UpdateSizeAndPosition are fractions of it.
        /// </summary>
        private float size;
        /// <summary>
        /// Set by Dispose so that Update and Format return early instead of touching released,
        /// nulled shape fields.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Cached check type, read back from the check shape's numeric name when wrapping a group,
        /// or from the XML "shape" attribute when building.
        /// </summary>
        private CheckType shapeType;

        /// <summary>
        /// The three group members, held as COM references that are released on replacement in
        /// CreateCheckSmartElement or in Dispose.
        /// </summary>
        private Shape box;
        private Shape checkShape;
        private Shape background;

        public bool BoxVisible
        {
            // Passes true as the fallback, so the box shows unless the "box" attribute says
            // otherwise.
            get { return FileHelpers.ParseBool(Xml.GetAttribute("box"), true); }
            set
            {
                // The attribute is written before Update because Update reads BoxVisible back from
                // the XML.
                Xml.SetAttribute("box", value ? "1" : "0");
                Update();
                SaveXml();
            }
        }


        public CheckType ShapeType
        {
            get { return shapeType; }
            set
            {
                // Only records the type in the XML and saves it; the existing check shape is left
                // as is until CreateCheckSmartElement rebuilds the group.
                if (value != shapeType)
                {
                    shapeType = value;
                    Xml.SetAttribute("shape", shapeType.ToString());
                    SaveXml();
                }
            }
        }


        public float Size
        {
            get { return size; }
            set
            {
                // Relayouts through Update but does not save; the group constructor recovers size
                // from the group's height instead.
                if (value != size)
                {
                    size = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Height/width ratios measured from the created shapes so UpdateSizeAndPosition can fit
        /// them without distortion; 1 also serves as the "not yet measured" marker in the group
        /// constructor.
        /// </summary>
        private float checkHW = 1f; // height/width
        private float boxHW = 1f;

        public CheckSmartElement(Shape shp) : base(shp, false)
        {
            FormType = typeof(CheckSmartElementsBar);


            // Only a group is parsed; for any other shape the part fields stay null.
            if (shp.Type == MsoShapeType.msoGroup)
            {
                GroupShapes gos = shp.GroupItems;
                foreach (Shape group in gos)
                {
                    // The check shape is recognised by a numeric name, which
                    // CreateCheckSmartElement sets to the CheckType's integer value.
                    if (int.TryParse(group.Name, out int checkTypeValue))
                    {
                        checkShape = group;
                        if (checkShape.Width > 0 && checkHW == 1f)
                        {
                            checkHW = checkShape.Height / checkShape.Width;
                        }
                    }
                    else
                    {
                        if (group.Name == "box")
                        {
                            box = group;
                            if (box.Width > 0 && boxHW == 1f)
                            {
                                boxHW = box.Height / box.Width;
                            }
                        }
                        else if (group.Name == "background")
                        {
                            background = group;
                        }
                        else
                        {
                            // Members matching no known name are kept by no field, so their
                            // references are released at once.
                            Marshal.ReleaseComObject(group);
                        }
                    }
                }
                Marshal.ReleaseComObject(gos);
                // The group's height is taken as the background's side length.
                size = Shape.Height;
                // Converts the numeric name back to the enum; this needs a numeric-named member to
                // have been found, otherwise checkShape is null here.
                shapeType = (CheckType)Convert.ToUInt32(checkShape.Name);
                Update();
                Format();
            }

        }

        public CheckSmartElement()
        {
            // Refreshes the auto colour entry in the XML before the shapes are built and
            // formatted.
            UpdateAutoColor();
            size = h;
            CreateCheckSmartElement();
            Update();
            Format();
            SaveXml();
        }

        /// <summary>
        /// Reads the "auto" attribute of the current check type's element and writes it into the
        /// colour entry marked auto='1'. An HTML colour goes into "rgb", anything else into
        /// "theme", and the other attribute is removed so only one kind remains. Returns "" when
        /// there is no element or no auto value, and returns the value unwritten when no auto
        /// colour entry exists.
        /// </summary>
        public string UpdateAutoColor()
        {
            XmlElement xmlElement = XmlElementFromCheckType();

            if (xmlElement == null) return "";

            string auto = xmlElement.GetAttribute("auto");
            if (string.IsNullOrEmpty(auto)) return "";

            XmlElement xColor = (XmlElement)Xml.SelectSingleNode("colors/color[@auto='1']");

            if (xColor != null)
            {
                if (ColorHelpers.IsHtml(auto))
                {
                    if (xColor.HasAttribute("theme"))
                    {
                        xColor.RemoveAttribute("theme");
                    }
                    xColor.SetAttribute("rgb", auto);
                }
                else
                {
                    if (xColor.HasAttribute("rgb"))
                    {
                        xColor.RemoveAttribute("rgb");
                    }
                    xColor.SetAttribute("theme", auto);
                }
            }
            return auto;
        }

        public void CreateCheckSmartElement()
        {
            // Style tags are read before the old group reference is released so they can be copied
            // onto the new group.
            string styleID = null;
            string styleName = null;
            string styleKeep = null;
            if (Shape != null)
            {
                Tags tags = Shape.Tags;
                styleID = tags["rendavo_style_id"];
                styleName = tags["rendavo_style_name"];
                styleKeep = tags["rendavo_style_keep"];
                Marshal.ReleaseComObject(tags);
            }
            // The colour is captured now and reassigned after regrouping, when Shape refers to the
            // new group.
            string color = Color;

            float left = x;
            float top = y;

            if (background != null)
            {
                // Rebuilding reuses the old background's position so the element stays where it
                // was on the slide.
                left = background.Left;
                top = background.Top;
                background.Delete();
                Marshal.ReleaseComObject(background);
                background = null;
            }

            background = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, left, top, size, size);
            DisableAutoSize(background);
            background.Name = "background";

            if (box != null)
            {
                box.Delete();
                Marshal.ReleaseComObject(box);
                box = null;
            }
            box = CreateBox();
            box.Name = "box";
            DisableAutoSize(box);
            // Remeasured because CreateBox may return a deserialized freeform with its own
            // proportions.
            boxHW = box.Height / box.Width;

            if (checkShape != null)
            {
                checkShape.Delete();
                Marshal.ReleaseComObject(checkShape);
                checkShape = null;
            }

            // A missing or unrecognised "shape" value gives Empty. Its zero-size rectangle still
            // provides a numeric-named third member for the group constructor to find.
            switch (Xml.GetAttribute("shape"))
            {
                case "Check":
                    shapeType = CheckType.Check;
                    checkShape = CreateShape("check", true);
                    break;
                case "Cross":
                    shapeType = CheckType.Cross;
                    checkShape = CreateShape("cross", true);
                    break;
                default:
                    shapeType = CheckType.Empty;
                    checkShape = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, 0, 0);
                    break;
            }

            DisableAutoSize(checkShape);
            // ShapeType returns the shapeType field set just above, so the name matches the chosen
            // type.
            checkShape.Name = ((int)ShapeType).ToString();
            // The zero-width placeholder gets ratio 1, avoiding a division by zero.
            checkHW = checkShape.Width > 0 ? checkShape.Height / checkShape.Width : 1f;

            if (Shape != null)
            {
                try
                {
                    Marshal.ReleaseComObject(Shape);
                }
                catch { }
                finally
                {
                    Shape = null;
                }
            }


            // Inserting each part at index 0 reverses the order, so the array is background, box,
            // check.
            List<Shape> shapeList = new List<Shape>();
            shapeList.Insert(0, checkShape);
            shapeList.Insert(0, box);
            shapeList.Insert(0, background);

            CreateGroup(true, shapeList.ToArray());

            if (styleID != null)
            {
                Tags tags = Shape.Tags;
                tags.Add("rendavo_style_id", styleID);
                tags.Add("rendavo_style_name", styleName);
                tags.Add("rendavo_style_keep", styleKeep);
                Marshal.ReleaseComObject(tags);
            }
            Color = color;
        }

        /// <summary>
        /// Formats each part from its named XML element with the element's Color. It then brings
        /// background, box and check to front in that order, so the check ends on top and the
        /// background at the bottom. Exceptions are logged and swallowed.
        /// </summary>
        public override void Format()
        {
            if (disposed)
            {
                return;
            }
            try
            {
                XmlElement boxXml = Xml.SelectSingleNode("elements/element[@name='box']") as XmlElement;
                FormatHelpers.FormatElement(box, boxXml, Color);

                XmlElement backgroundXml = Xml.SelectSingleNode("elements/element[@name='background']") as XmlElement;
                FormatHelpers.FormatElement(background, backgroundXml, Color);

                XmlElement checkXml = XmlElementFromCheckType();
                FormatHelpers.FormatElement(checkShape, checkXml, Color);


                if (background != null) background.ZOrder(MsoZOrderCmd.msoBringToFront);
                if (box != null) box.ZOrder(MsoZOrderCmd.msoBringToFront);
                if (checkShape != null) checkShape.ZOrder(MsoZOrderCmd.msoBringToFront);

            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return;
            }
        }

        /// <summary>
        /// Resizes the background to size around its current centre, then places box and check
        /// inside it; exceptions are logged and swallowed.
        /// </summary>
        public void Update()
        {
            if (disposed)
            {
                return;
            }

            try
            {
                // Example: old height 40 and size 30 give offset 5, so left and top move by 5 and
                // the centre stays put; a larger size gives a negative offset.
                float offset = (background.Height - size) / 2;
                background.Left += offset;
                background.Top += offset;
                background.Width = size;
                background.Height = size;

                // Visibility is reapplied on every update, so a BoxVisible change takes effect
                // here.
                box.Visible = BoxVisible ? MsoTriState.msoTrue : MsoTriState.msoFalse;

                XmlElement boxXml = Xml.SelectSingleNode("elements/element[@name='box']") as XmlElement;
                UpdateSizeAndPosition(boxXml, box, boxHW);

                if (ShapeType != CheckType.Empty)
                {
                    XmlElement checkXml = XmlElementFromCheckType();
                    UpdateSizeAndPosition(checkXml, checkShape, checkHW);
                }
                else
                {
                    // An Empty check collapses to zero size at the background's top-left corner.
                    checkShape.Left = background.Left;
                    checkShape.Top = background.Top;
                    checkShape.Width = 0;
                    checkShape.Height = 0;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return;
            }
        }


        /// <summary>
        /// Returns the shape deserialized from the named element's freeform when one is stored.
        /// Otherwise it returns a zero-size rectangle when freeform is true, or a size-by-size
        /// rounded rectangle.
        /// </summary>
        private Shape CreateShape(string element, bool freeform = false)
        {
            XmlElement xmlElement = Xml.SelectSingleNode("elements/element[@name='" + element + "']") as XmlElement;

            if (xmlElement != null)
            {
                XmlElement freeFormXml = xmlElement.SelectSingleNode("freeform") as XmlElement;
                if (freeFormXml != null && freeFormXml.HasAttribute("serialized"))
                {
                    return PowerPointHelpers.DeserializeFreeform(SlideShapes, freeFormXml.GetAttribute("serialized"));
                }
            }

            if (freeform) return SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, 0, 0);
            return SlideShapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, x, y, size, size);
        }


        private Shape CreateBox()
        {
            // Defaults to the first "box" element but prefers one whose "shape" attribute matches
            // the current check type, so each type can carry its own box.
            XmlElement xmlElement = Xml.SelectSingleNode("elements/element[@name='box']") as XmlElement;
            XmlNodeList nodeList = Xml.SelectNodes("elements/element[@name='box']");
            foreach (XmlElement element in nodeList)
            {
                if (element.HasAttribute("shape") && element.GetAttribute("shape") == Xml.GetAttribute("shape"))
                {
                    xmlElement = element;
                    break;
                }
            }


            if (xmlElement != null)
            {
                XmlElement freeFormXml = xmlElement.SelectSingleNode("freeform") as XmlElement;
                if (freeFormXml != null && freeFormXml.HasAttribute("serialized"))
                {
                    return PowerPointHelpers.DeserializeFreeform(SlideShapes, freeFormXml.GetAttribute("serialized"));
                }
            }

            return SlideShapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, x, y, size, size);
        }

        private XmlElement XmlElementFromCheckType()
        {
            // Lowercases the shape attribute to form the element name, for example "Cross" selects
            // the element named "cross".
            return Xml.SelectSingleNode("elements/element[@name='" + Xml.GetAttribute("shape").ToLower() + "']") as XmlElement;
        }

        /// <summary>
        /// Example: size 40 with a "size" attribute of 0.5 gives availableSize 20 and margin 10, so
        /// the shape is 20 by 20. With hw 0.5 its height becomes 10. Its centre is background left
        /// + 20, so its left is background left + 10. Without XML the shape takes 0.8 of size with
        /// no offset.
        /// </summary>
        private void UpdateSizeAndPosition(XmlElement xElement, Shape shp, float hw = 1f)
        {
            float backgroundLeft = background.Left;
            float backgroundTop = background.Top;

            float availableSize = xElement != null ? FileHelpers.ParseFloat(xElement.GetAttribute("size"), 0.8f) * size : 0.8f * size;
            float offsetX = xElement != null ? FileHelpers.ParseFloat(xElement.GetAttribute("offsetX"), 0f) * size : 0f;
            float offsetY = xElement != null ? FileHelpers.ParseFloat(xElement.GetAttribute("offsetY"), 0f) * size : 0f;

            float maxLeftTopDistance = (size - availableSize) / 2;

            // size minus both margins equals availableSize, so the shape starts as an
            // availableSize square.
            shp.Width = size - 2 * maxLeftTopDistance;
            shp.Height = size - 2 * maxLeftTopDistance;

            // Keeps the longer side at availableSize and shrinks the other to preserve the
            // height/width ratio.
            if (hw < 1)
            {
                shp.Height = shp.Width * hw;
            }
            else if (hw > 1)
            {
                shp.Width = shp.Height / hw;
            }

            float shapeCenterHorizontal = backgroundLeft + maxLeftTopDistance + availableSize / 2 + offsetX;
            float shapeCenterVertical = backgroundTop + maxLeftTopDistance + availableSize / 2 + offsetY;

            shp.Left = shapeCenterHorizontal - shp.Width / 2;
            // Clamping applies only when an offset is set, keeping the shifted shape inside the
            // background square.
            if (offsetX != 0)
            {
                if (shp.Left < backgroundLeft) shp.Left = backgroundLeft;
                if (shp.Left + shp.Width > backgroundLeft + size) shp.Left = backgroundLeft + size - shp.Width;
            }

            shp.Top = shapeCenterVertical - shp.Height / 2;
            if (offsetY != 0)
            {
                if (shp.Top < backgroundTop) shp.Top = backgroundTop;
                if (shp.Top + shp.Height > backgroundTop + size) shp.Top = backgroundTop + size - shp.Height;
            }

        }


        /// <summary>
        /// Sets the flag first, then releases each part's reference without deleting it from the
        /// slide. Release failures are ignored and the fields are nulled regardless.
        /// </summary>
        public override void Dispose()
        {
            disposed = true;

            if (box != null)
            {
                try { Marshal.ReleaseComObject(box); }
                catch { }
                finally { box = null; }
            }

            if (checkShape != null)
            {
                try { Marshal.ReleaseComObject(checkShape); }
                catch { }
                finally { checkShape = null; }
            }

            if (background != null)
            {
                try { Marshal.ReleaseComObject(background); }
                catch { }
                finally { background = null; }
            }

            base.Dispose();
        }
    }
}
