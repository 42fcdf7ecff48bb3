/*
 * Builds and maintains a rating graphic on a slide: a group of numbered shapes laid out in a grid,
 * plus an optional background and two hidden "on" and "off" template shapes. The shape constructor
 * reads an existing group and recovers value, count, size and shape ratio from the members' names,
 * fills and geometry; the parameterless constructor creates the shapes from attributes in Xml.
 * Update positions and sizes the grid from count, Columns, size and the padding and spacing
 * attributes. Format applies the on style to shapes numbered up to Value and the off style to the
 * rest. Layout setters call Update and Value calls Format, and a disposed flag stops both once
 * Dispose has released the COM references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Marshal = System.Runtime.InteropServices.Marshal;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;

namespace telteZo.Modules.SmartElements.Elements
{
    public class EvaluationSmartElement : SmartElement
    {
        /// <summary>
        /// Set by Dispose; Update and Format return at once when it is true, so released shapes are
        /// never touched.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Group members found by name. The fills of on and off are what the constructor compares
        /// against to work out which numbered shapes are lit.
        /// </summary>
        private Shape background;
        private Shape on;
        private Shape off;

        /// <summary>
        /// Kept only in Xml as "1" or "0", and read by Update to count rows from the bottom; the
        /// setter does not redraw, so UpdateDirection is needed afterwards.
        /// </summary>
        public bool BottomUp
        {
            get
            {
                return FileHelpers.ParseBool(Xml.GetAttribute("bottomUp"), false);
            }
            set
            {
                Xml.SetAttribute("bottomUp", value ? "1" : "0");
            }
        }

        private bool backgroundVisible;
        public bool BackgroundVisible
        {
            get
            {
                return backgroundVisible;
            }
            set
            {
                if (value != backgroundVisible)
                {
                    backgroundVisible = value;
                    Update();
                }
            }
        }

        private int count;
        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                if (value != count)
                {
                    count = value;
                    Update();
                }
            }
        }

        private MsoAutoShapeType autoShapeType;
        public MsoAutoShapeType AutoShapeType
        {
            get
            {
                return autoShapeType;
            }
            set
            {
                if (value != autoShapeType)
                {
                    autoShapeType = value;
                    try
                    {
                        // Applies the new type to each numbered shape that exists. When the value
                        // is msoShapeNotPrimitive the field is still updated, but every shape
                        // keeps its current geometry.
                        for (int i = 1; i <= 100; i++)
                        {
                            Shape shp;
                            if (shapes.TryGetValue(i, out shp))
                            if (value != MsoAutoShapeType.msoShapeNotPrimitive)
                            {
                                shp.AutoShapeType = value;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the enum name for built-in types, or the Xml "shape" attribute otherwise.
        /// </summary>
        public string ShapeType { get; set; }
        /// <summary>
        /// Height divided by width of a numbered shape; Update uses it to fit each shape inside a
        /// square cell.
        /// </summary>
        public float ShapeRatio { get; set; }

        private float size;

        /// <summary>
        /// With the background hidden this is the side of one cell. With it shown, cell = size * R
        /// / (R + 2 * padding), where R = rows + (rows - 1) * spacing. Example: one row and padding
        /// 0.25 turn a size of 30 into a cell of 20.
        /// </summary>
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

        private int value;
        /// <summary>
        /// Number of lit shapes; a change only restyles and leaves the layout as it is.
        /// </summary>
        public int Value
        {
            get
            {
                return this.value;
            }
            set
            {
                if (value != this.value)
                {
                    this.value = value;
                    Format();
                }
            }
        }

        /// <summary>
        /// The "columns" attribute, capped at count, with count as the parse fallback, which gives
        /// a single row. Example: count 5 and an attribute of 8 give 5.
        /// </summary>
        public int Columns
        {
            get
            {
                return Math.Min(FileHelpers.ParseInt(Xml.GetAttribute("columns"), count), count);
            }
            set
            {
                // Zero removes the attribute, which IsColumnsAuto then reports as automatic.
                if(value == 0)
                {
                    Xml.RemoveAttribute("columns");
                } else
                {
                    Xml.SetAttribute("columns", value.ToString());
                }
                // Unlike the other setters, this one redraws and saves Xml even when the value has
                // not changed.
                Update();
                SaveXml();
            }
        }

        /// <summary>
        /// Overall extent in points, computed by Update rather than read from any shape.
        /// </summary>
        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>
        /// True when the attribute is absent or parses to zero.
        /// </summary>
        public bool IsColumnsAuto
        {
            get
            {
                return FileHelpers.ParseInt(Xml.GetAttribute("columns"), 0) == 0;
            }
        }

        /// <summary>
        /// Numbered shapes keyed by their integer name; loops over 1..100 use TryGetValue, so
        /// missing keys are skipped.
        /// </summary>
        private Dictionary<int, Shape> shapes = new Dictionary<int, Shape>();

        public EvaluationSmartElement(Shape shp) : base(shp, false)
        {
            FormType = typeof(EvaluationSmartElementsBar);
            ShapeRatio = 1;
            
            // Only a group is read; any other shape leaves every field at its default and no
            // redraw happens.
            if (shp.Type == MsoShapeType.msoGroup)
            {
                foreach (Shape item in PowerPointHelpers.GetGroupItems(shp))
                {
                    int i;
                    // Members named with a number become grid cells, and the others are matched by
                    // name; members that match nothing are released at once because no field keeps
                    // them.
                    if (int.TryParse(item.Name, out i))
                    {
                        shapes.Add(i, item);
                    }
                    else if (item.Name.StartsWith("background", StringComparison.Ordinal))
                    {
                        background = item;
                    }
                    else if (item.Name == "on")
                    {
                        on = item;
                    }
                    else if (item.Name == "off")
                    {
                        off = item;
                    }
                    else
                    {
                        Marshal.ReleaseComObject(item);
                    }
                }
                // The fill state of the templates is read once, and the fill and colour COM
                // objects are released straight away.
                FillFormat fillFormatOn = on.Fill;
                ColorFormat colorFormatOn = fillFormatOn.ForeColor;
                bool visibleOn = fillFormatOn.Visible == MsoTriState.msoTrue;
                int rgbOn = colorFormatOn.RGB;
                Marshal.ReleaseComObject(colorFormatOn);
                Marshal.ReleaseComObject(fillFormatOn);
                FillFormat fillFormatOff = off.Fill;
                ColorFormat colorFormatOff = fillFormatOff.ForeColor;
                bool visibleOff = fillFormatOff.Visible == MsoTriState.msoTrue;
                Marshal.ReleaseComObject(colorFormatOff);
                Marshal.ReleaseComObject(fillFormatOff);
                foreach (KeyValuePair<int, Shape> item in shapes)
                {
                    FillFormat fillFormat = item.Value.Fill;
                    ColorFormat colorFormat = fillFormat.ForeColor;
                    bool visible = fillFormat.Visible == MsoTriState.msoTrue;
                    int rgb = colorFormat.RGB;
                    // If on is filled and off is not, a shape is lit when its fill visibility
                    // matches on's. If on and off share the same visibility, a shape is lit when
                    // its RGB equals on's. value takes the key of the last lit shape enumerated,
                    // e.g. 3 when only shapes 1 to 3 match.
                    if (((visibleOn && !visibleOff) && (visible == visibleOn)) || ((visibleOn == visibleOff) && (rgb == rgbOn)))
                    {
                        value = item.Key;
                    }
                    Marshal.ReleaseComObject(colorFormat);
                    Marshal.ReleaseComObject(fillFormat);
                }
                backgroundVisible = background != null && background.Visible == MsoTriState.msoTrue;
                // count is the highest key among the visible numbered shapes; with none visible,
                // Max throws and the constructor fails.
                count = (from s in shapes where s.Value.Visible == MsoTriState.msoTrue select s.Key).Max();
                float padding = BackgroundVisible ? FileHelpers.ParseFloat(Xml.GetAttribute("padding"), 0.25f) : 0;
                float spacing = FileHelpers.ParseFloat(Xml.GetAttribute("spacing"), 0.25f);
                // Ceiling division: count 7 over 3 columns gives 7 / 3 = 2, and since 2 < 2.33
                // rows becomes 3. The decimal casts keep the comparison exact.
                int rows = count / Columns;
                if (((decimal)rows) < ((decimal)count) / ((decimal)Columns))
                {
                    rows++;
                }
                // The cell side is the larger dimension of shape 1, and size is rebuilt by
                // inverting Update's formula. Example: 1 row, padding 0.25 and a 20 pt cell give
                // size = 20 / 1 * (1 + 0.5) = 30.
                float shapeWidthPts = Math.Max(shapes[1].Height, shapes[1].Width);
                size = BackgroundVisible ? shapeWidthPts / (rows + (rows - 1) * spacing) * (rows + (rows - 1) * spacing + padding * 2) : shapeWidthPts;
                // The ratio is only recomputed for a non-primitive shape 1; built-in shapes keep
                // the ratio of 1 set above, and a zero width is skipped.
                if (shapes[1].AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive)
                {
                    if(shapes[1].Width != 0)
                    {
                        ShapeRatio = shapes[1].Height/shapes[1].Width;
                    }
                }
                // Goes through the property setter, so each numbered shape is reassigned to the
                // type of the first enumerated shape.
                AutoShapeType = shapes.Count > 0 ? shapes.FirstOrDefault().Value.AutoShapeType : MsoAutoShapeType.msoShapeMixed;
                if (AutoShapeType != MsoAutoShapeType.msoShapeNotPrimitive)
                {
                    ShapeType = AutoShapeType.ToString();
                }
                else
                {
                    ShapeType = Xml.GetAttribute("shape");
                }

                // Re-lays and restyles the group so the slide matches the recovered state.
                Update();
                Format();
            }
        }

        /// <summary>
        /// Builds a new element from Xml, with defaults of count 5 and value 3.
        /// CreateEvaluationSmartElement must run first because Update reads the background it
        /// creates.
        /// </summary>
        public EvaluationSmartElement() : base()
        {
            string shape = Xml.GetAttribute("shape");

            CreateEvaluationSmartElement(shape);

            BackgroundVisible = FileHelpers.ParseBool(Xml.GetAttribute("background"), false);
            count = FileHelpers.ParseInt(Xml.GetAttribute("count"), 5);
            value = FileHelpers.ParseInt(Xml.GetAttribute("value"), 3);
            // With no freeform definition the name is read as a built-in type with an msoShape
            // prefix, e.g. "Oval" becomes msoShapeOval; an unknown name falls back to a five-point
            // star.
            if(GetFreeform(shape) == null)
            {
                ShapeType = string.Format("msoShape{0}", shape);
                MsoAutoShapeType msoValue;
                if(Enum.TryParse<MsoAutoShapeType>(string.Format("msoShape{0}", shape), out msoValue))
                {
                    AutoShapeType = msoValue;
                } else
                {
                    AutoShapeType = MsoAutoShapeType.msoShape5pointStar;
                }
            } else
            {
                ShapeType = shape;
            }
            // The starting size is the element height h.
            size = h;
            Update();
            Format();
            SaveXml();
        }

        /// <summary>
        /// Recreates every member shape. The background keeps its previous bounds and name if one
        /// exists, and otherwise uses the base x, y, w and h. On and off come back as hidden
        /// zero-size shapes, and 100 numbered shapes are built as h × h rectangles or as copies of
        /// a freeform read from Xml.
        /// </summary>
        public void CreateEvaluationSmartElement(string id)
        {
            float top = y;
            float left = x;
            float width = w;
            float height = h;
            string backgroundName = string.Empty;
            if (background != null)
            {
                left = background.Left;
                top = background.Top;
                width = background.Width;
                height = background.Height;
                backgroundName = background.Name;
                background.Delete();
                Marshal.ReleaseComObject(background);
                background = null;
            }
            x = left;
            y = top;
            background = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, left, top, width, height);
            // New elements get "background_NewVersion", which makes IsOldVersion false for them.
            background.Name = backgroundName.Length == 0 ? "background_NewVersion" : backgroundName;
            DisableAutoSize(background);

            if (on != null)
            {
                on.Delete();
                Marshal.ReleaseComObject(on);
                on = null;
            }
            on = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, x, y, 0, 0);
            on.Name = "on";
            on.Visible = MsoTriState.msoFalse;
            DisableAutoSize(on);

            if (off != null)
            {
                off.Delete();
                Marshal.ReleaseComObject(off);
                off = null;
            }
            off = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, x, y, 0, 0);
            off.Name = "off";
            off.Visible = MsoTriState.msoFalse;
            DisableAutoSize(off);

            XmlElement xFreeform = GetFreeform(id);

            foreach (Shape item in shapes.Values)
            {
                item.Delete();
                Marshal.ReleaseComObject(item);
            }
            shapes.Clear();
            Shape shpFreeform = null;
            // All 100 shapes are created whatever the count; Update hides and shrinks those above
            // count, so count can rise to 100 without rebuilding.
            for (int i = 1; i <= 100; i++)
            {
                Shape shp = null;
                if (xFreeform == null)
                {
                    shp = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, h, h);
                }
                else
                {
                    // The freeform is deserialised once and then duplicated for each cell; the
                    // template is deleted after the loop.
                    if (shpFreeform == null)
                    {
                        shpFreeform = CreateShape(xFreeform);
                    }
                    ShapeRange shpRange = shpFreeform.Duplicate();
                    shp = shpRange[1];
                    Marshal.ReleaseComObject(shpRange);
                }
                shp.Name = i.ToString();
                DisableAutoSize(shp);
                shapes.Add(i, shp);
                // Reassigned on each pass, so the last shape's ratio is kept; square rectangles
                // give 1.
                ShapeRatio = shp.Width > 0 ? shp.Height / shp.Width: 1;
            }
            if (shpFreeform != null)
            {
                DeleteAndReleaseShape(shpFreeform);
            }
            // The group order ends up as background, off, on, then 1..100.
            List<Shape> items = shapes.Values.ToList();
            items.Insert(0, on);
            items.Insert(0, off);
            items.Insert(0, background);
            this.CreateGroup(false, items.ToArray());
        }

        private Shape CreateShape(XmlElement xFreeform)
        {
            // Line breaks are stripped from the serialized attribute before it is deserialised.
            return PowerPointHelpers.DeserializeFreeform(SlideShapes, xFreeform.GetAttribute("serialized").Replace("\r\n", ""));
        }

        /// <summary>
        /// Looks for the id under shapes/value first and then under shapes/freeform, and accepts
        /// only elements with a serialized attribute; null means a built-in shape.
        /// </summary>
        public XmlElement GetFreeform(string element)
        {
            XmlElement xShape = Xml.SelectSingleNode(String.Format("shapes/value[@id = '{0}']", element)) as XmlElement;
            if(xShape != null && xShape.HasAttribute("serialized"))
            {
                return xShape;
            } else
            {
                xShape = Xml.SelectSingleNode(String.Format("shapes/freeform[@id = '{0}']", element)) as XmlElement;
                if (xShape != null && xShape.HasAttribute("serialized"))
                {
                    return xShape;
                }
            }
            return null;
        }

        /// <summary>
        /// Styles every part from the elements/element entries in Xml. Shapes 1..value get the on
        /// style with Color, and all others, including hidden ones above Count, get the off style
        /// with ColorOff. Example: count 5 and value 3 light 1 to 3.
        /// </summary>
        public override void Format()
        {
            if (disposed)
            {
                return;
            }
            try
            {
                XmlElement xElementBackground = Xml.SelectSingleNode("elements/element[@name='background']") as XmlElement;
                XmlElement xElementOn = Xml.SelectSingleNode("elements/element[@name='on']") as XmlElement;
                XmlElement xElementOff = Xml.SelectSingleNode("elements/element[@name='off']") as XmlElement;
                if (ShowColorDropdownOff)
                {
                    // The off style is cloned before its foreColor is blanked, so the stored Xml
                    // is not changed.
                    xElementOff = (XmlElement)xElementOff.Clone();
                    XmlElement xFill = xElementOff.SelectSingleNode("fill") as XmlElement;
                    if (xFill != null && xFill.HasAttribute("foreColor"))
                    {
                        xFill.SetAttribute("foreColor", "");
                    }
                }
                FormatHelpers.FormatElement(background, xElementBackground, Color);
                FormatHelpers.FormatElement(on, xElementOn, Color);
                FormatHelpers.FormatElement(off, xElementOff, ColorOff);
                for (int i = 1; i <= 100; i++)
                {
                    Shape shp;
                    if (shapes.TryGetValue(i, out shp))
                    {
                        if (i <= Count)
                        {
                            if (i <= value)
                            {
                                FormatHelpers.FormatElement(shp, xElementOn, Color); //ON
                            }
                            else
                            {
                                FormatHelpers.FormatElement(shp, xElementOff, ColorOff); //OFF
                            }
                        }
                        else
                        {
                            FormatHelpers.FormatElement(shp, xElementOff, ColorOff); //OFF
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Lays out the grid. The cell side comes from size, padding and spacing, each shape is
        /// centred in its square cell using ShapeRatio, and each step between cells is (1 +
        /// spacing) cells. When the background is off it is hidden and sized to zero.
        /// </summary>
        public void Update()
        {
            if (disposed)
            {
                return;
            }
            try
            {
                int rows = count / Columns;
                if (((decimal)rows) < ((decimal)count) / ((decimal)Columns))
                {
                    rows++;
                }
                float left = background.Left;
                float top = background.Top;
                float padding = BackgroundVisible ? FileHelpers.ParseFloat(Xml.GetAttribute("padding"), 0.25f) : 0;
                float spacing = FileHelpers.ParseFloat(Xml.GetAttribute("spacing"), 0.25f);
                float shapeWidthPts = BackgroundVisible ? (rows + (rows - 1) * spacing) * this.size / (rows + (rows - 1) * spacing + padding * 2) : this.size;
                // Fits the shape inside the cell: a ratio of 2 gives width cell / 2 and height
                // cell, and a ratio of 0.5 gives width cell and height cell / 2.
                float shapeWidthPt = ShapeRatio <= 1 ? shapeWidthPts : shapeWidthPts / ShapeRatio;
                float shapeHeightPt = ShapeRatio >= 1 ? shapeWidthPts : shapeWidthPts * ShapeRatio;
                MsoTriState visible = BackgroundVisible ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                float backgroundWidth = BackgroundVisible ? (Columns + (Columns - 1) * spacing + padding * 2) * shapeWidthPts : 0;
                float backgroundHeight = BackgroundVisible ? (rows + (rows - 1) * spacing + padding * 2) * shapeWidthPts : 0;
                // Each property is written only when it differs, which avoids needless COM writes.
                if (background.Visible != visible)
                {
                    background.Visible = visible;
                }
                if (background.Width != backgroundWidth)
                {
                    background.Width = backgroundWidth;
                }
                if (background.Height != backgroundHeight)
                {
                    background.Height = backgroundHeight;
                }
                Width = (Columns + (Columns - 1) * spacing + padding * 2) * shapeWidthPts;
                Height = (rows + (rows - 1) * spacing + padding * 2) * size;
                for (int n = 1; n <= 100; n++)
                {
                    // Example with 3 columns: n = 7 gives row 3, col 1, and n = 6 gives 6 % 3 = 0,
                    // so col becomes 3 in row 2.
                    int row = ((n - 1) / Columns) + 1;
                    int col = n % Columns;
                    if (col == 0) col = Columns;
                    Shape shape;
                    if (shapes.TryGetValue(n, out shape))
                    {
                        bool visibleShape = n <= count;
                        MsoTriState visibleShp = visibleShape ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                        if (shape.Visible != visibleShp)
                        {
                            shape.Visible = visibleShp;
                        }
                        float leftPaddingWidth = (shapeWidthPts - shapeWidthPt) / 2;
                        float topPaddingHeight = (shapeWidthPts - shapeHeightPt) / 2;
                        float shapeLeft = 0;
                        if (RightToLeft)
                        {
                            // RightToLeft mirrors the column order, as BottomUp does the rows
                            // below; shapes above count are parked at the background's top-left
                            // corner with zero size.
                            shapeLeft = visibleShape ? left + leftPaddingWidth + (padding + (Columns - col) * (1 + spacing)) * shapeWidthPts : left;
                        }
                        else
                        {
                            // Example: padding 0.25, spacing 0.25 and a 20 pt cell put column 2 at
                            // left + (0.25 + 1.25) * 20 = left + 30, plus the centring offset.
                            shapeLeft = visibleShape ? left + leftPaddingWidth + (padding + (col - 1) * (1 + spacing)) * shapeWidthPts : left;
                        }
                        if (shape.Left != shapeLeft)
                        {
                            shape.Left = shapeLeft;
                        }
                        float shapeTop = 0;
                        if (BottomUp)
                        {
                            shapeTop = visibleShape ? top + topPaddingHeight + (padding + (rows - row) * (1 + spacing)) * shapeWidthPts : top;
                        }
                        else
                        {
                            shapeTop = visibleShape ? top + topPaddingHeight + (padding + (row - 1) * (1 + spacing)) * shapeWidthPts : top;
                        }
                        if (shape.Top != shapeTop)
                        {
                            shape.Top = shapeTop;
                        }
                        float shapeWidth = visibleShape ? shapeWidthPt : 0;
                        float shapeHeight = visibleShape ? shapeHeightPt : 0;
                        if (shape.Width != shapeWidth)
                        {
                            shape.Width = shapeWidth;
                        }
                        if (shape.Height != shapeHeight)
                        {
                            shape.Height = shapeHeight;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Redraws after RightToLeft or BottomUp has changed.
        /// </summary>
        public void UpdateDirection()
        {
            Update();
        }

        public bool IsOldVersion()
        {
            // True only when the background is named exactly "background".
            return background != null && background.Name == "background";
        }

        /// <summary>
        /// Releases the COM references without deleting any shape. disposed is set first, so later
        /// Update or Format calls do nothing.
        /// </summary>
        public override void Dispose()
        {
            disposed = true;
            if(background != null)
            {
                try
                {
                    Marshal.ReleaseComObject(background);
                } catch
                {
                } finally
                {
                    background = null;
                }
            }
            if (on != null)
            {
                try
                {
                    Marshal.ReleaseComObject(on);
                }
                catch
                {
                }
                finally
                {
                    on = null;
                }
            }
            if (off != null)
            {
                try
                {
                    Marshal.ReleaseComObject(off);
                }
                catch
                {
                }
                finally
                {
                    off = null;
                }
            }
            foreach (Shape item in shapes.Values)
            {
                try
                {
                    Marshal.ReleaseComObject(item);
                }
                catch
                {
                }
            }
            shapes.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Removes the shape from the slide and then releases it; each step is logged on its own,
        /// so the release runs even if the delete fails.
        /// </summary>
        public static void DeleteAndReleaseShape(Shape shp)
        {
            if(shp != null)
            {
                try
                {
                    shp.Delete();
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    try
                    {
                        Marshal.ReleaseComObject(shp);
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }
    }
}
