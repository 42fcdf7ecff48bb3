using DevExpress.XtraEditors;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using telteZo.Forms;
using Office = Microsoft.Office.Core;

namespace telteZo.Helpers
{
    /// <summary>
    /// Applies formatting described in XML (fill, line, shadow, reflection, font, paragraph,
    /// bullets) to shapes and text, and reads the number format of texts.
    ///
    /// Colours are colour XML (see ColorHelpers). The attribute names are the ones the format
    /// presets are written with: fill (visible, foreColor, backColor, transparency), line
    /// (visible, weight, style, dashStyle, foreColor, transparency, begin/endArrowhead
    /// Style/Width/Length), font (name, size, bold, italic, underlineStyle, color, spacing,
    /// kerning, allcaps), paragraphformat (alignment, leftIndent, firstLineIndent, rightIndent,
    /// spaceBefore/Within/After with lineRuleBefore/Within/After) and bullet levels
    /// (level[@index]/bullet, numbering and text, their indents in multiples of the font size).
    /// </summary>
    public static class FormatHelpers
    {
        /// <summary>
        /// How decimal numbers are written in a set of texts.
        /// </summary>
        public enum CheckNumberFormatResult
        {
            /// <summary>The numbers can be read either way (for example "1,234").</summary>
            Ambiguous,
            DecimalSeparatorComma,
            DecimalSeparatorPeriod,
            /// <summary>Some text is not a number.</summary>
            Invalid,
            /// <summary>Some numbers use a comma, others a period.</summary>
            Mixed
        }

        private const string NumberFormatPeriod = "1,234.56";
        private const string NumberFormatComma = "1.234,56";

        #region Colours

        /// <summary>
        /// Sets the colour from colour XML; blank does nothing. With a shape, a theme colour is
        /// resolved to RGB through that shape's theme. Values are written only when they differ,
        /// unless force (for a format whose current values don't count, such as a fill that was
        /// just made solid).
        /// </summary>
        public static void AssignColor(ColorFormat colorFormat, string value, Shape shp = null, bool force = false)
        {
            AssignColor(new ColorHelpers.ColorAccess(colorFormat), value, shp, force);
        }

        public static void AssignColor(Office.ColorFormat colorFormat, string value, Shape shp = null, bool force = false)
        {
            AssignColor(new ColorHelpers.ColorAccess(colorFormat), value, shp, force);
        }

        internal static void AssignColor(ColorHelpers.ColorAccess color, string value, Shape shp, bool force)
        {
            if (string.IsNullOrWhiteSpace(value)) return;

            // Anything after "!" is the font part of a "fill!font" pair.
            string[] parts = value.Split('!')[0].Trim().Split(':');
            float brightness = parts.Length > 1 && parts[1].Length > 0 ? FileHelpers.ParseFloat(parts[1], 0f) : 0f;
            float tintAndShade = parts.Length > 2 && parts[2].Length > 0 ? FileHelpers.ParseFloat(parts[2], 0f) : 0f;

            bool html = ColorHelpers.IsHtml(parts[0]);
            // Neither an HTML colour nor a theme index: nothing to assign.
            int index = 0;
            if (!html && !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out index)) return;

            if (html || shp != null)
            {
                int rgb = html
                    ? ColorHelpers.ToRgb(ColorHelpers.FromHtml(parts[0]))
                    : PowerPointHelpers.GetThemeColors(shp)[(Office.MsoThemeColorIndex)index];
                if (force || color.ObjectThemeColor > Office.MsoThemeColorIndex.msoNotThemeColor || color.RGB != rgb) color.RGB = rgb;
            }
            else
            {
                Office.MsoThemeColorIndex theme = (Office.MsoThemeColorIndex)index;
                if (force || color.ObjectThemeColor != theme) color.ObjectThemeColor = theme;
            }
            if (force || color.Brightness != brightness) color.Brightness = brightness;
            if (force || color.TintAndShade != tintAndShade) color.TintAndShade = tintAndShade;
        }

        /// <summary>
        /// Gives the target the source's colour: the theme colour with its brightness, or the RGB.
        /// </summary>
        public static void CopyColor(ColorFormat source, ColorFormat target)
        {
            CopyColor(new ColorHelpers.ColorAccess(source), new ColorHelpers.ColorAccess(target));
        }

        public static void CopyColor(Office.ColorFormat source, Office.ColorFormat target)
        {
            CopyColor(new ColorHelpers.ColorAccess(source), new ColorHelpers.ColorAccess(target));
        }

        private static void CopyColor(ColorHelpers.ColorAccess source, ColorHelpers.ColorAccess target)
        {
            AssignColor(target, ColorHelpers.ToXml(source), null, true);
        }

        #endregion

        #region Shapes

        /// <summary>
        /// Formats the shape from an element: shapeStyle and autoShapeType attributes and the
        /// fill, line, reflection, shadow, textframe, font, bulletformat and paragraphformat
        /// children. color ("fill!font") stands in for colours the element leaves blank.
        /// </summary>
        public static void FormatElement(this Shape shp, XmlElement xElement, string color = null)
        {
            if (shp == null || xElement == null) return;

            string[] colors = (color ?? "").Split('!');
            string fillColor = colors[0], fontColor = colors.Length > 1 ? colors[1] : null;

            if (Enum.TryParse(xElement.GetAttribute("shapeStyle"), out Office.MsoShapeStyleIndex shapeStyle) && shapeStyle > 0 && shp.ShapeStyle != shapeStyle)
                shp.ShapeStyle = shapeStyle;
            if (Enum.TryParse(xElement.GetAttribute("autoShapeType"), out Office.MsoAutoShapeType autoShapeType) && autoShapeType > 0 &&
                shp.Type == Office.MsoShapeType.msoAutoShape && shp.AutoShapeType != autoShapeType)
                shp.AutoShapeType = autoShapeType;

            if (xElement.SelectSingleNode("fill") is XmlElement xFill && shp.Type != Office.MsoShapeType.msoLine)
            {
                FillFormat fill = shp.Fill;
                FormatFill(fill, xFill, fillColor);
                Marshal.ReleaseComObject(fill);
            }
            if (xElement.SelectSingleNode("line") is XmlElement xLine)
            {
                LineFormat line = shp.Line;
                FormatLine(line, xLine, Blank(xLine.GetAttribute("foreColor")) ? fillColor : null);
                Marshal.ReleaseComObject(line);
            }
            FormatReflection(shp, xElement.SelectSingleNode("reflection") as XmlElement);
            FormatShadow(shp, xElement.SelectSingleNode("shadow") as XmlElement);

            if (shp.HasTextFrame != Office.MsoTriState.msoTrue) return;

            TextFrame2 tf = shp.TextFrame2;
            try
            {
                if (xElement.SelectSingleNode("textframe") is XmlElement xTextFrame) FormatTextFrame(tf, xTextFrame);

                Office.TextRange2 tr = tf.TextRange;
                if (xElement.SelectSingleNode("font") is XmlElement xFont)
                {
                    Office.Font2 font = tr.Font;
                    FormatFont(font, xFont, fontColor);
                    Marshal.ReleaseComObject(font);
                }
                FormatBullets(tr, xElement.SelectSingleNode("bulletformat") as XmlElement);
                if (xElement.SelectSingleNode("paragraphformat") is XmlElement xParagraph)
                {
                    Office.ParagraphFormat2 pf = tr.ParagraphFormat;
                    FormatParagraph(pf, xParagraph);
                    Marshal.ReleaseComObject(pf);
                }
                Marshal.ReleaseComObject(tr);
            }
            finally
            {
                Marshal.ReleaseComObject(tf);
            }
        }

        private static bool Blank(string value) => string.IsNullOrWhiteSpace(value);

        private static void FormatFill(FillFormat fill, XmlElement xFill, string defaultColor)
        {
            if (!FileHelpers.ParseBool(xFill.GetAttribute("visible"), true))
            {
                if (fill.Visible != Office.MsoTriState.msoFalse) fill.Visible = Office.MsoTriState.msoFalse;
                return;
            }

            bool notSolid = fill.Type != Office.MsoFillType.msoFillSolid;
            if (notSolid) fill.Solid();

            string foreColor = xFill.GetAttribute("foreColor");
            if (Blank(foreColor)) foreColor = defaultColor;
            if (!Blank(foreColor))
            {
                ColorFormat fore = fill.ForeColor;
                AssignColor(fore, foreColor, null, notSolid);
                Marshal.ReleaseComObject(fore);
            }

            float transparency = FileHelpers.ParseFloat(xFill.GetAttribute("transparency"), 0f);
            if (fill.Transparency != transparency) fill.Transparency = transparency;
            if (fill.Visible != Office.MsoTriState.msoTrue) fill.Visible = Office.MsoTriState.msoTrue;
        }

        /// <summary>
        /// Formats the shape's line; see FormatLine(LineFormat, ...).
        /// </summary>
        public static void FormatLine(Shape shp, XmlElement xLine, string defaultColor = null, bool endArrow = false, bool beginArrow = false)
        {
            LineFormat line = shp.Line;
            try
            {
                FormatLine(line, xLine, defaultColor, endArrow, beginArrow);
            }
            finally
            {
                Marshal.ReleaseComObject(line);
            }
        }

        /// <summary>
        /// Formats a line from its element; "visible" false hides it. defaultColor is used when the
        /// element has no foreColor. endArrow and beginArrow put a triangle at that end unless the
        /// element names the arrowhead itself.
        /// </summary>
        public static void FormatLine(LineFormat line, XmlElement xLine, string defaultColor = null, bool endArrow = false, bool beginArrow = false)
        {
            if (xLine == null) return;

            if (!FileHelpers.ParseBool(xLine.GetAttribute("visible"), true))
            {
                if (line.Visible != Office.MsoTriState.msoFalse) line.Visible = Office.MsoTriState.msoFalse;
                return;
            }
            FormatLineVisible(line, xLine, defaultColor, endArrow, beginArrow);
        }

        /// <summary>
        /// Formats a line and shows it, whatever its "visible" attribute says.
        /// </summary>
        public static void FormatLineVisible(LineFormat line, XmlElement xLine, string defaultColor = null, bool endArrow = false, bool beginArrow = false)
        {
            if (xLine == null) return;

            if (line.Visible != Office.MsoTriState.msoTrue) line.Visible = Office.MsoTriState.msoTrue;
            if (xLine.HasAttribute("weight"))
            {
                float weight = FileHelpers.ParseFloat(xLine.GetAttribute("weight"), 0.75f);
                if (line.Weight != weight) line.Weight = weight;
            }
            if (xLine.HasAttribute("style"))
            {
                Office.MsoLineStyle style = (Office.MsoLineStyle)FileHelpers.ParseInt(xLine.GetAttribute("style"), 1);
                if (line.Style != style) line.Style = style;
            }
            if (xLine.HasAttribute("dashStyle"))
            {
                Office.MsoLineDashStyle dashStyle = (Office.MsoLineDashStyle)FileHelpers.ParseInt(xLine.GetAttribute("dashStyle"), 1);
                if (line.DashStyle != dashStyle) line.DashStyle = dashStyle;
            }

            string foreColor = xLine.GetAttribute("foreColor");
            if (Blank(foreColor)) foreColor = defaultColor;
            if (!Blank(foreColor))
            {
                ColorFormat fore = line.ForeColor;
                AssignColor(fore, foreColor);
                Marshal.ReleaseComObject(fore);
            }
            if (xLine.HasAttribute("transparency"))
            {
                float transparency = FileHelpers.ParseFloat(xLine.GetAttribute("transparency"), 0f);
                if (line.Transparency != transparency) line.Transparency = transparency;
            }

            Office.MsoArrowheadStyle triangle = Office.MsoArrowheadStyle.msoArrowheadTriangle;
            if (xLine.HasAttribute("beginArrowheadStyle")) line.BeginArrowheadStyle = (Office.MsoArrowheadStyle)FileHelpers.ParseInt(xLine.GetAttribute("beginArrowheadStyle"), 1);
            else if (beginArrow) line.BeginArrowheadStyle = triangle;
            if (xLine.HasAttribute("endArrowheadStyle")) line.EndArrowheadStyle = (Office.MsoArrowheadStyle)FileHelpers.ParseInt(xLine.GetAttribute("endArrowheadStyle"), 1);
            else if (endArrow) line.EndArrowheadStyle = triangle;
            if (xLine.HasAttribute("beginArrowheadWidth")) line.BeginArrowheadWidth = (Office.MsoArrowheadWidth)FileHelpers.ParseInt(xLine.GetAttribute("beginArrowheadWidth"), 2);
            if (xLine.HasAttribute("endArrowheadWidth")) line.EndArrowheadWidth = (Office.MsoArrowheadWidth)FileHelpers.ParseInt(xLine.GetAttribute("endArrowheadWidth"), 2);
            if (xLine.HasAttribute("beginArrowheadLength")) line.BeginArrowheadLength = (Office.MsoArrowheadLength)FileHelpers.ParseInt(xLine.GetAttribute("beginArrowheadLength"), 2);
            if (xLine.HasAttribute("endArrowheadLength")) line.EndArrowheadLength = (Office.MsoArrowheadLength)FileHelpers.ParseInt(xLine.GetAttribute("endArrowheadLength"), 2);
        }

        /// <summary>
        /// Shadow from its element, sizes in points; "visible" false removes it.
        /// </summary>
        public static void FormatShadow(Shape shp, XmlElement xShadow)
        {
            if (shp == null || xShadow == null) return;

            ShadowFormat shadow = shp.Shadow;
            try
            {
                if (!FileHelpers.ParseBool(xShadow.GetAttribute("visible"), true))
                {
                    if (shadow.Visible != Office.MsoTriState.msoFalse) shadow.Visible = Office.MsoTriState.msoFalse;
                    return;
                }
                if (xShadow.HasAttribute("type")) shadow.Type = (Office.MsoShadowType)FileHelpers.ParseInt(xShadow.GetAttribute("type"), 21);
                if (xShadow.HasAttribute("style")) shadow.Style = (Office.MsoShadowStyle)FileHelpers.ParseInt(xShadow.GetAttribute("style"), 2);
                if (xShadow.HasAttribute("foreColor"))
                {
                    ColorFormat fore = shadow.ForeColor;
                    AssignColor(fore, xShadow.GetAttribute("foreColor"));
                    Marshal.ReleaseComObject(fore);
                }
                if (xShadow.HasAttribute("blur")) shadow.Blur = FileHelpers.ParseFloat(xShadow.GetAttribute("blur"), 0f);
                if (xShadow.HasAttribute("offsetX")) shadow.OffsetX = FileHelpers.ParseFloat(xShadow.GetAttribute("offsetX"), 0f);
                if (xShadow.HasAttribute("offsetY")) shadow.OffsetY = FileHelpers.ParseFloat(xShadow.GetAttribute("offsetY"), 0f);
                if (xShadow.HasAttribute("size")) shadow.Size = FileHelpers.ParseFloat(xShadow.GetAttribute("size"), 100f);
                if (xShadow.HasAttribute("transparency")) shadow.Transparency = FileHelpers.ParseFloat(xShadow.GetAttribute("transparency"), 0f);
                if (xShadow.HasAttribute("obscured")) shadow.Obscured = FileHelpers.ParseBool(xShadow.GetAttribute("obscured")) ? Office.MsoTriState.msoTrue : Office.MsoTriState.msoFalse;
                if (xShadow.HasAttribute("rotateWithShape")) shadow.RotateWithShape = FileHelpers.ParseBool(xShadow.GetAttribute("rotateWithShape")) ? Office.MsoTriState.msoTrue : Office.MsoTriState.msoFalse;
                if (shadow.Visible != Office.MsoTriState.msoTrue) shadow.Visible = Office.MsoTriState.msoTrue;
            }
            finally
            {
                Marshal.ReleaseComObject(shadow);
            }
        }

        /// <summary>
        /// Reflection from its element, sizes in points; type 0 removes it.
        /// </summary>
        public static void FormatReflection(Shape shp, XmlElement xReflection)
        {
            if (shp == null || xReflection == null) return;

            Office.ReflectionFormat reflection = shp.Reflection;
            try
            {
                if (xReflection.HasAttribute("type")) reflection.Type = (Office.MsoReflectionType)FileHelpers.ParseInt(xReflection.GetAttribute("type"), 0);
                if (reflection.Type == Office.MsoReflectionType.msoReflectionTypeNone) return;
                if (xReflection.HasAttribute("blur")) reflection.Blur = FileHelpers.ParseFloat(xReflection.GetAttribute("blur"), 0f);
                if (xReflection.HasAttribute("offset")) reflection.Offset = FileHelpers.ParseFloat(xReflection.GetAttribute("offset"), 0f);
                if (xReflection.HasAttribute("size")) reflection.Size = FileHelpers.ParseFloat(xReflection.GetAttribute("size"), 100f);
                if (xReflection.HasAttribute("transparency")) reflection.Transparency = FileHelpers.ParseFloat(xReflection.GetAttribute("transparency"), 0f);
            }
            finally
            {
                Marshal.ReleaseComObject(reflection);
            }
        }

        private static void FormatTextFrame(TextFrame2 tf, XmlElement xTextFrame)
        {
            if (xTextFrame.HasAttribute("marginLeft")) tf.MarginLeft = FileHelpers.ParseFloat(xTextFrame.GetAttribute("marginLeft"), 0f);
            if (xTextFrame.HasAttribute("marginRight")) tf.MarginRight = FileHelpers.ParseFloat(xTextFrame.GetAttribute("marginRight"), 0f);
            if (xTextFrame.HasAttribute("marginTop")) tf.MarginTop = FileHelpers.ParseFloat(xTextFrame.GetAttribute("marginTop"), 0f);
            if (xTextFrame.HasAttribute("marginBottom")) tf.MarginBottom = FileHelpers.ParseFloat(xTextFrame.GetAttribute("marginBottom"), 0f);
            if (xTextFrame.HasAttribute("wordWrap")) tf.WordWrap = FileHelpers.ParseBool(xTextFrame.GetAttribute("wordWrap")) ? Office.MsoTriState.msoTrue : Office.MsoTriState.msoFalse;
            if (xTextFrame.HasAttribute("autoSize")) tf.AutoSize = (Office.MsoAutoSize)FileHelpers.ParseInt(xTextFrame.GetAttribute("autoSize"), 0);
            if (xTextFrame.HasAttribute("orientation")) tf.Orientation = (Office.MsoTextOrientation)FileHelpers.ParseInt(xTextFrame.GetAttribute("orientation"), 1);
            if (xTextFrame.HasAttribute("verticalAnchor")) tf.VerticalAnchor = (Office.MsoVerticalAnchor)FileHelpers.ParseInt(xTextFrame.GetAttribute("verticalAnchor"), 1);
        }

        /// <summary>
        /// Multiplies every font size in the shapes (groups and tables included) by the factor.
        /// </summary>
        public static void ScaleFonts(ShapeRange shapes, float factor)
        {
            foreach (Shape shp in PowerPointHelpers.GetAllShapes(shapes))
            {
                try
                {
                    if (shp.HasTable == Office.MsoTriState.msoTrue)
                    {
                        Table tbl = shp.Table;
                        for (int r = 1; r <= tbl.Rows.Count; r++)
                        {
                            for (int c = 1; c <= tbl.Columns.Count; c++)
                            {
                                Cell cell = tbl.Cell(r, c);
                                Shape cellShape = cell.Shape;
                                ScaleFonts(cellShape, factor);
                                Marshal.ReleaseComObject(cellShape);
                                Marshal.ReleaseComObject(cell);
                            }
                        }
                        Marshal.ReleaseComObject(tbl);
                    }
                    else if (shp.Type != Office.MsoShapeType.msoGroup)
                    {
                        ScaleFonts(shp, factor);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(shp);
                }
            }
        }

        private static void ScaleFonts(Shape shp, float factor)
        {
            if (shp.HasTextFrame != Office.MsoTriState.msoTrue) return;
            TextFrame2 tf = shp.TextFrame2;
            if (tf.HasText == Office.MsoTriState.msoTrue)
            {
                Office.TextRange2 tr = tf.TextRange;
                Office.TextRange2 runs = tr.get_Runs(-1, -1);
                foreach (Office.TextRange2 run in runs)
                {
                    Office.Font2 font = run.Font;
                    font.Size = (float)Math.Round(font.Size * factor * 2, MidpointRounding.AwayFromZero) / 2;
                    Marshal.ReleaseComObject(font);
                    Marshal.ReleaseComObject(run);
                }
                Marshal.ReleaseComObject(runs);
                Marshal.ReleaseComObject(tr);
            }
            Marshal.ReleaseComObject(tf);
        }

        /// <summary>
        /// Copies the text formatting of each source shape to the target shape at the same place
        /// (groups and tables followed into their members), run by run: the target keeps its
        /// text, but takes font, colour and paragraph format of the characters at the same
        /// positions.
        /// </summary>
        public static void CopyPasteTextFormats(ShapeRange source, ShapeRange target)
        {
            if (source == null || target == null) return;
            for (int i = 1; i <= Math.Min(source.Count, target.Count); i++)
            {
                Shape src = source[i], dst = target[i];
                try
                {
                    CopyPasteTextFormats(src, dst);
                }
                finally
                {
                    Marshal.ReleaseComObject(dst);
                    Marshal.ReleaseComObject(src);
                }
            }
        }

        public static void CopyPasteTextFormats(Shape source, Shape target)
        {
            if (source.Type == Office.MsoShapeType.msoGroup && target.Type == Office.MsoShapeType.msoGroup)
            {
                List<Shape> srcItems = PowerPointHelpers.GetGroupItems(source), dstItems = PowerPointHelpers.GetGroupItems(target);
                for (int i = 0; i < Math.Min(srcItems.Count, dstItems.Count); i++) CopyPasteTextFormats(srcItems[i], dstItems[i]);
                srcItems.Concat(dstItems).ToList().ForEach(s => Marshal.ReleaseComObject(s));
                return;
            }

            if (source.HasTable == Office.MsoTriState.msoTrue && target.HasTable == Office.MsoTriState.msoTrue)
            {
                Table srcTable = source.Table, dstTable = target.Table;
                for (int r = 1; r <= Math.Min(srcTable.Rows.Count, dstTable.Rows.Count); r++)
                {
                    for (int c = 1; c <= Math.Min(srcTable.Columns.Count, dstTable.Columns.Count); c++)
                    {
                        Cell srcCell = srcTable.Cell(r, c), dstCell = dstTable.Cell(r, c);
                        Shape srcShape = srcCell.Shape, dstShape = dstCell.Shape;
                        CopyPasteTextFormats(srcShape, dstShape);
                        Marshal.ReleaseComObject(dstShape);
                        Marshal.ReleaseComObject(srcShape);
                        Marshal.ReleaseComObject(dstCell);
                        Marshal.ReleaseComObject(srcCell);
                    }
                }
                Marshal.ReleaseComObject(dstTable);
                Marshal.ReleaseComObject(srcTable);
                return;
            }

            if (source.HasTextFrame != Office.MsoTriState.msoTrue || target.HasTextFrame != Office.MsoTriState.msoTrue) return;

            TextFrame2 srcFrame = source.TextFrame2, dstFrame = target.TextFrame2;
            Office.TextRange2 srcText = srcFrame.TextRange, dstText = dstFrame.TextRange;
            try
            {
                int length = dstText.Length;
                Office.TextRange2 runs = srcText.get_Runs(-1, -1);
                foreach (Office.TextRange2 run in runs)
                {
                    int start = run.Start - srcText.Start + 1;
                    if (start <= length)
                    {
                        Office.TextRange2 chars = dstText.get_Characters(start, Math.Min(run.Length, length - start + 1));
                        CopyFont(run.Font, chars.Font);
                        Office.ParagraphFormat2 srcPf = run.ParagraphFormat, dstPf = chars.ParagraphFormat;
                        dstPf.Alignment = srcPf.Alignment;
                        dstPf.IndentLevel = srcPf.IndentLevel;
                        dstPf.LeftIndent = srcPf.LeftIndent;
                        dstPf.FirstLineIndent = srcPf.FirstLineIndent;
                        dstPf.SpaceBefore = srcPf.SpaceBefore;
                        dstPf.SpaceAfter = srcPf.SpaceAfter;
                        Marshal.ReleaseComObject(dstPf);
                        Marshal.ReleaseComObject(srcPf);
                        Marshal.ReleaseComObject(chars);
                    }
                    Marshal.ReleaseComObject(run);
                }
                Marshal.ReleaseComObject(runs);
            }
            finally
            {
                Marshal.ReleaseComObject(dstText);
                Marshal.ReleaseComObject(srcText);
                Marshal.ReleaseComObject(dstFrame);
                Marshal.ReleaseComObject(srcFrame);
            }
        }

        private static void CopyFont(Office.Font2 source, Office.Font2 target)
        {
            target.Name = source.Name;
            target.Size = source.Size;
            target.Bold = source.Bold;
            target.Italic = source.Italic;
            target.UnderlineStyle = source.UnderlineStyle;
            Office.FillFormat srcFill = source.Fill, dstFill = target.Fill;
            Office.ColorFormat srcColor = srcFill.ForeColor, dstColor = dstFill.ForeColor;
            CopyColor(srcColor, dstColor);
            Marshal.ReleaseComObject(dstFill);
            Marshal.ReleaseComObject(srcFill);
            Marshal.ReleaseComObject(target);
            Marshal.ReleaseComObject(source);
        }

        #endregion

        #region Text

        public static void FormatFont(Office.TextRange2 tr, XmlElement xFont)
        {
            if (tr == null || xFont == null) return;
            Office.Font2 font = tr.Font;
            FormatFont(font, xFont);
            Marshal.ReleaseComObject(font);
        }

        /// <summary>
        /// Font from its element; defaultColor stands in for a blank colour.
        /// </summary>
        public static void FormatFont(Office.Font2 font, XmlElement xFont, string defaultColor = null)
        {
            if (font == null || xFont == null) return;

            if (xFont.HasAttribute("name"))
            {
                string name = xFont.GetAttribute("name");
                if (font.Name != name) font.Name = name;
            }
            if (xFont.HasAttribute("size"))
            {
                float size = FileHelpers.ParseFloat(xFont.GetAttribute("size"), font.Size);
                if (size > 0 && font.Size != size) font.Size = size;
            }
            if (xFont.HasAttribute("bold")) font.Bold = TriState(xFont.GetAttribute("bold"));
            if (xFont.HasAttribute("italic")) font.Italic = TriState(xFont.GetAttribute("italic"));
            if (xFont.HasAttribute("allcaps")) font.Allcaps = TriState(xFont.GetAttribute("allcaps"));
            if (xFont.HasAttribute("underlineStyle"))
                font.UnderlineStyle = (Office.MsoTextUnderlineType)FileHelpers.ParseInt(xFont.GetAttribute("underlineStyle"), (int)Office.MsoTextUnderlineType.msoNoUnderline);
            if (xFont.HasAttribute("spacing")) font.Spacing = FileHelpers.ParseFloat(xFont.GetAttribute("spacing"), 0f);
            if (xFont.HasAttribute("kerning")) font.Kerning = FileHelpers.ParseFloat(xFont.GetAttribute("kerning"), 0f);

            string color = xFont.GetAttribute("color");
            if (Blank(color)) color = defaultColor;
            if (!Blank(color))
            {
                Office.FillFormat fill = font.Fill;
                Office.ColorFormat fore = fill.ForeColor;
                AssignColor(fore, color);
                Marshal.ReleaseComObject(fore);
                Marshal.ReleaseComObject(fill);
            }
        }

        private static Office.MsoTriState TriState(string value)
        {
            return FileHelpers.ParseBool(value) ? Office.MsoTriState.msoTrue : Office.MsoTriState.msoFalse;
        }

        /// <summary>
        /// Paragraph format from its element, indents and spacing in points; with a line rule
        /// (the default) spacing counts lines.
        /// </summary>
        public static void FormatParagraph(Office.ParagraphFormat2 pf, XmlElement xFormat)
        {
            if (pf == null || xFormat == null) return;

            if (xFormat.HasAttribute("alignment"))
                pf.Alignment = (Office.MsoParagraphAlignment)FileHelpers.ParseInt(xFormat.GetAttribute("alignment"), (int)Office.MsoParagraphAlignment.msoAlignLeft);
            if (xFormat.HasAttribute("leftIndent")) pf.LeftIndent = FileHelpers.ParseFloat(xFormat.GetAttribute("leftIndent"), 0f);
            if (xFormat.HasAttribute("firstLineIndent")) pf.FirstLineIndent = FileHelpers.ParseFloat(xFormat.GetAttribute("firstLineIndent"), 0f);
            if (xFormat.HasAttribute("rightIndent")) pf.RightIndent = FileHelpers.ParseFloat(xFormat.GetAttribute("rightIndent"), 0f);
            if (xFormat.HasAttribute("spaceBefore"))
            {
                pf.LineRuleBefore = TriState(Default(xFormat.GetAttribute("lineRuleBefore"), "1"));
                pf.SpaceBefore = FileHelpers.ParseFloat(xFormat.GetAttribute("spaceBefore"), 0f);
            }
            if (xFormat.HasAttribute("spaceWithin"))
            {
                pf.LineRuleWithin = TriState(Default(xFormat.GetAttribute("lineRuleWithin"), "1"));
                pf.SpaceWithin = FileHelpers.ParseFloat(xFormat.GetAttribute("spaceWithin"), 1f);
            }
            if (xFormat.HasAttribute("spaceAfter"))
            {
                pf.LineRuleAfter = TriState(Default(xFormat.GetAttribute("lineRuleAfter"), "1"));
                pf.SpaceAfter = FileHelpers.ParseFloat(xFormat.GetAttribute("spaceAfter"), 0f);
            }
        }

        private static string Default(string value, string defaultValue) => Blank(value) ? defaultValue : value;

        /// <summary>
        /// Formats every paragraph by its indent level from a levels (or bulletformat) element:
        /// its level[@index] children hold the bullet, numbering and text settings. Null does
        /// nothing.
        /// </summary>
        public static void FormatBullets(Office.TextRange2 tr, XmlElement xLevels)
        {
            if (tr == null || xLevels == null) return;

            float[] lefts = new float[9];
            Office.TextRange2 paragraphs = tr.get_Paragraphs(-1, -1);
            foreach (Office.TextRange2 paragraph in paragraphs)
            {
                Office.ParagraphFormat2 pf = paragraph.ParagraphFormat;
                Office.Font2 font = paragraph.Font;
                try
                {
                    FormatBullet(pf, xLevels, font.Size, ref lefts);
                }
                finally
                {
                    Marshal.ReleaseComObject(font);
                    Marshal.ReleaseComObject(pf);
                    Marshal.ReleaseComObject(paragraph);
                }
            }
            Marshal.ReleaseComObject(paragraphs);
        }

        /// <summary>
        /// Formats one paragraph from the level[@index] entry of its indent level: the bullet
        /// entry for bulleted, numbering for numbered and text for plain paragraphs. Indents are
        /// multiples of fontSize; a level's left indent counts from the one set for the nearest
        /// lower level, which lefts (one slot per level) carries from paragraph to paragraph.
        /// </summary>
        public static void FormatBullet(Office.ParagraphFormat2 pf, XmlElement xLevels, float fontSize, ref float[] lefts)
        {
            int level = Math.Max(1, Math.Min(9, pf.IndentLevel));
            Office.BulletFormat2 bullet = pf.Bullet;
            try
            {
                bool visible = bullet.Visible == Office.MsoTriState.msoTrue;
                string kind = !visible ? "text" : bullet.Type == Office.MsoBulletType.msoBulletNumbered ? "numbering" : "bullet";
                XmlElement x = xLevels.SelectSingleNode($"level[@index='{level}']/{kind}") as XmlElement;
                if (x == null) return;

                float reference = 0f;
                for (int j = level - 2; j >= 0; j--)
                {
                    if (lefts[j] > 0) { reference = lefts[j]; break; }
                }

                if (kind == "text")
                {
                    if (x.HasAttribute("leftIndent")) pf.LeftIndent = reference + ParseFloatForFontSize(x.GetAttribute("leftIndent"), fontSize, 0f) * fontSize;
                    if (x.HasAttribute("firstLineIndent")) pf.FirstLineIndent = -ParseFloatForFontSize(x.GetAttribute("firstLineIndent"), fontSize, 0f) * fontSize;
                }
                else
                {
                    if (x.HasAttribute("relativeSize")) bullet.RelativeSize = FileHelpers.ParseFloat(x.GetAttribute("relativeSize"), 1f);
                    if (x.HasAttribute("style") && kind == "numbering") bullet.Style = (Office.MsoNumberedBulletStyle)FileHelpers.ParseInt(x.GetAttribute("style"), 1);
                    if (x.HasAttribute("font") && !FileHelpers.ParseBool(x.GetAttribute("useTextFont"), false))
                    {
                        bullet.UseTextFont = Office.MsoTriState.msoFalse;
                        Office.Font2 bulletFont = bullet.Font;
                        bulletFont.Name = x.GetAttribute("font");
                        Marshal.ReleaseComObject(bulletFont);
                    }
                    else if (x.HasAttribute("useTextFont")) bullet.UseTextFont = Office.MsoTriState.msoTrue;
                    if (x.HasAttribute("character") && kind == "bullet") bullet.Character = FileHelpers.ParseInt(x.GetAttribute("character"), 8226);
                    if (FileHelpers.ParseBool(x.GetAttribute("useTextColor"), false)) bullet.UseTextColor = Office.MsoTriState.msoTrue;
                    else if (x.HasAttribute("color"))
                    {
                        bullet.UseTextColor = Office.MsoTriState.msoFalse;
                        Office.Font2 bulletFont = bullet.Font;
                        Office.FillFormat fill = bulletFont.Fill;
                        Office.ColorFormat fore = fill.ForeColor;
                        AssignColor(fore, x.GetAttribute("color"));
                        Marshal.ReleaseComObject(fore);
                        Marshal.ReleaseComObject(fill);
                        Marshal.ReleaseComObject(bulletFont);
                    }

                    if (x.HasAttribute("bulletIndent") || x.HasAttribute("firstLineIndent"))
                    {
                        float bulletIndent = ParseFloatForFontSize(x.GetAttribute("bulletIndent"), fontSize, 0f) * fontSize;
                        float firstLineIndent = ParseFloatForFontSize(x.GetAttribute("firstLineIndent"), fontSize, 1f) * fontSize;
                        pf.LeftIndent = reference + bulletIndent + firstLineIndent;
                        pf.FirstLineIndent = -firstLineIndent;
                    }
                }
                lefts[level - 1] = pf.LeftIndent;
            }
            finally
            {
                Marshal.ReleaseComObject(bullet);
            }
        }

        /// <summary>
        /// Formats each paragraph with the font, paragraph format and bullet of its level in
        /// xLevels (level[@index] with font, paragraphformat and bullet children); levels
        /// without their own take xFont, xFormat and xBullet.
        /// </summary>
        public static void FormatLevels(Office.TextRange2 tr, XmlElement xLevels, XmlElement xFont, XmlElement xFormat, XmlElement xBullet)
        {
            if (tr == null || xLevels == null) return;

            float[] lefts = new float[9];
            Office.TextRange2 paragraphs = tr.get_Paragraphs(-1, -1);
            foreach (Office.TextRange2 paragraph in paragraphs)
            {
                Office.ParagraphFormat2 pf = paragraph.ParagraphFormat;
                Office.Font2 font = paragraph.Font;
                try
                {
                    int level = Math.Max(1, Math.Min(9, pf.IndentLevel));
                    XmlElement xLevel = xLevels.SelectSingleNode($"level[@index='{level}']") as XmlElement;
                    FormatFont(font, xLevel?.SelectSingleNode("font") as XmlElement ?? xFont);
                    FormatParagraph(pf, xLevel?.SelectSingleNode("paragraphformat") as XmlElement ?? xFormat);

                    XmlElement levelBullet = xLevel?.SelectSingleNode("bullet") as XmlElement ?? xBullet;
                    if (levelBullet != null)
                    {
                        // The bullet settings are read as the bullet entry of this level.
                        XmlDocument doc = new XmlDocument();
                        XmlElement single = doc.CreateElement("levels");
                        XmlElement singleLevel = doc.CreateElement("level");
                        singleLevel.SetAttribute("index", level.ToString(CultureInfo.InvariantCulture));
                        singleLevel.AppendChild(doc.ImportNode(levelBullet, true));
                        single.AppendChild(singleLevel);
                        if (pf.Bullet.Visible == Office.MsoTriState.msoTrue) FormatBullet(pf, single, font.Size, ref lefts);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(font);
                    Marshal.ReleaseComObject(pf);
                    Marshal.ReleaseComObject(paragraph);
                }
            }
            Marshal.ReleaseComObject(paragraphs);
        }

        /// <summary>
        /// The left and first-line (hanging) indents of the nine levels in points, from the
        /// bullet entries of a levels element, each level counting from the widest lower one.
        /// </summary>
        public static void GetIndentsSimple(XmlElement xLevels, float fontSize, float[] leftIndents, float[] firstLineIndents)
        {
            for (int level = 1; level <= 9; level++)
            {
                float lower = level == 1 ? 0f : leftIndents.Take(level - 1).Max();
                XmlElement xBullet = xLevels.SelectSingleNode($"level[@index='{level}']/bullet") as XmlElement;
                if (xBullet == null)
                {
                    leftIndents[level - 1] = lower;
                    continue;
                }

                float bulletIndent = ParseFloatForFontSize(xBullet.GetAttribute("bulletIndent"), fontSize, 0f) * fontSize;
                float firstLineIndent = ParseFloatForFontSize(xBullet.GetAttribute("firstLineIndent"), fontSize, 1f) * fontSize;
                int bulletIndentRound = FileHelpers.ParseInt(xBullet.GetAttribute("bulletIndentRound"), -1);
                int firstLineIndentRound = FileHelpers.ParseInt(xBullet.GetAttribute("firstLineIndentRound"), -1);
                if (bulletIndentRound > 0) bulletIndent = PowerPointHelpers.PointsToFractionalCentimeters(bulletIndent, bulletIndentRound);
                if (firstLineIndentRound > 0) firstLineIndent = PowerPointHelpers.PointsToFractionalCentimeters(firstLineIndent, firstLineIndentRound);

                leftIndents[level - 1] = lower + bulletIndent + firstLineIndent;
                firstLineIndents[level - 1] = firstLineIndent;
            }
        }

        /// <summary>
        /// Reads a size given as a multiple of the font size ("0.5"), or in points ("12pt"),
        /// which is turned into a multiple of fontSize; defaultValue when blank or unreadable.
        /// </summary>
        public static float ParseFloatForFontSize(string value, float fontSize, float defaultValue)
        {
            if (Blank(value)) return defaultValue;
            value = value.Trim();
            if (value.EndsWith("pt", StringComparison.OrdinalIgnoreCase))
            {
                if (fontSize <= 0) return defaultValue;
                float points = FileHelpers.ParseFloat(value.Substring(0, value.Length - 2).Trim(), float.NaN);
                return float.IsNaN(points) ? defaultValue : points / fontSize;
            }
            return FileHelpers.ParseFloat(value, defaultValue);
        }

        /// <summary>
        /// Roman numerals (1 to 3999); other numbers as they are.
        /// </summary>
        public static string ToRoman(int number)
        {
            if (number < 1 || number > 3999) return number.ToString(CultureInfo.InvariantCulture);

            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                while (number >= values[i])
                {
                    sb.Append(numerals[i]);
                    number -= values[i];
                }
            }
            return sb.ToString();
        }

        #endregion

        #region Number formats

        private static readonly Regex Grouped = new Regex(@"^\d{1,3}([.,]\d{3})+$");

        /// <summary>
        /// How the numbers in the texts write their decimals. A text with both separators tells
        /// by the last one ("1,234.5" is a period); a single separator followed by other than
        /// three digits is the decimal one ("1,5" is a comma); a separator used twice groups
        /// thousands ("1.234.567" is a comma). "1,234" alone could be either. Texts without
        /// separators fit any. Blank texts are skipped. Texts that are not numbers make the
        /// result Invalid, unless ignoreInvalid. When nothing decides, the result follows the
        /// current culture if no text is ambiguous.
        /// </summary>
        public static CheckNumberFormatResult CheckNumberFormat(IEnumerable<string> texts, bool ignoreInvalid = false)
        {
            bool comma = false, period = false, ambiguous = false, anyNumber = false;
            foreach (string text in texts)
            {
                if (Blank(text)) continue;
                string s = Regex.Replace(text.Trim(), @"[\s\u00A0%€$£¥]", "");
                s = s.TrimStart('+', '-', '−', '(').TrimEnd(')');

                if (s.Length == 0 || !Regex.IsMatch(s, @"^\d[\d.,]*$") || s.EndsWith(".") || s.EndsWith(","))
                {
                    if (ignoreInvalid) continue;
                    return CheckNumberFormatResult.Invalid;
                }
                anyNumber = true;

                int lastComma = s.LastIndexOf(','), lastPeriod = s.LastIndexOf('.');
                if (lastComma >= 0 && lastPeriod >= 0)
                {
                    bool commaDecimal = lastComma > lastPeriod;
                    string integer = s.Substring(0, Math.Max(lastComma, lastPeriod));
                    char group = commaDecimal ? '.' : ',';
                    if (integer.IndexOf(commaDecimal ? ',' : '.') >= 0 || !Grouped.IsMatch(integer) && integer.IndexOf(group) >= 0)
                    {
                        if (ignoreInvalid) continue;
                        return CheckNumberFormatResult.Invalid;
                    }
                    if (commaDecimal) comma = true; else period = true;
                }
                else if (lastComma >= 0 || lastPeriod >= 0)
                {
                    char separator = lastComma >= 0 ? ',' : '.';
                    int count = s.Count(ch => ch == separator);
                    bool groupsOfThree = Grouped.IsMatch(s);
                    if (count > 1)
                    {
                        if (!groupsOfThree)
                        {
                            if (ignoreInvalid) continue;
                            return CheckNumberFormatResult.Invalid;
                        }
                        // used twice, so it groups thousands and the other one is the decimal separator
                        if (separator == ',') period = true; else comma = true;
                    }
                    else if (groupsOfThree)
                    {
                        ambiguous = true;
                    }
                    else if (separator == ',') comma = true;
                    else period = true;
                }
            }

            if (comma && period) return CheckNumberFormatResult.Mixed;
            if (comma) return CheckNumberFormatResult.DecimalSeparatorComma;
            if (period) return CheckNumberFormatResult.DecimalSeparatorPeriod;
            if (ambiguous) return CheckNumberFormatResult.Ambiguous;
            if (!anyNumber) return CheckNumberFormatResult.Invalid;
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? CheckNumberFormatResult.DecimalSeparatorComma : CheckNumberFormatResult.DecimalSeparatorPeriod;
        }

        /// <summary>
        /// Asks the user which decimal separator the numbers use; Ambiguous when cancelled.
        /// </summary>
        public static CheckNumberFormatResult GetNumberFormat()
        {
            using (NumberFormatForm form = new NumberFormatForm())
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
                return form.ShowDialog() == DialogResult.OK ? form.Result : CheckNumberFormatResult.Ambiguous;
            }
        }

        /// <summary>
        /// Fills the combo box with the two number formats and selects the one found (the
        /// current culture's when the result does not decide).
        /// </summary>
        public static void PopulateNumberFormat(ComboBoxEdit edit, CheckNumberFormatResult result)
        {
            edit.Properties.Items.Clear();
            edit.Properties.Items.Add(NumberFormatPeriod);
            edit.Properties.Items.Add(NumberFormatComma);

            bool comma = result == CheckNumberFormatResult.DecimalSeparatorComma ||
                         (result != CheckNumberFormatResult.DecimalSeparatorPeriod && CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",");
            edit.SelectedItem = comma ? NumberFormatComma : NumberFormatPeriod;
        }

        #endregion
    }
}
