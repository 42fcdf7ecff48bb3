/*
 * Applies formatting described in XML elements to PowerPoint shapes through COM interop, and can
 * turn such formatting into the defaults for new shapes. FormatElement reads the child nodes fill,
 * line, reflection, shadow, textframe, font, bulletformat and paragraphformat and hands each one
 * to its own Format method. Many lengths in the XML are stored relative to a font size and are
 * multiplied by the fontSize argument when applied. Most properties are read and compared before
 * being written, so values that already match are not set again. Every COM object taken from a
 * shape is released with Marshal.ReleaseComObject once it has been used.
 */
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using ShadowFormat = Microsoft.Office.Interop.PowerPoint.ShadowFormat;
using System;
using System.Runtime.InteropServices;
using System.Xml;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineFormatHelpers
    {
        /// <summary>
        /// Makes xElement's formatting the default for new autoshapes. A fontSize of 0 makes
        /// FormatElement skip all text formatting.
        /// </summary>
        public static void FormatDefaultShape(XmlElement xElement, float fontSize = 0f, float maxFontSize = 0f)
        {
            FormatDefault(MsoShapeType.msoAutoShape, xElement, fontSize, maxFontSize);
        }

        /// <summary>
        /// Makes xElement's formatting the default for new lines, using the same temporary-shape
        /// steps as the autoshape variant.
        /// </summary>
        public static void FormatDefaultLine(XmlElement xElement, float fontSize = 0f, float maxFontSize = 0f)
        {
            FormatDefault(MsoShapeType.msoLine, xElement, fontSize, maxFontSize);
        }

        /// <summary>
        /// Builds a hidden temporary shape on the first slide of the active window's selection,
        /// formats it from xElement, copies its formatting into PowerPoint's shape defaults, then
        /// deletes it. Every COM reference is held in a local so the finally block can release
        /// whatever was obtained before an exception.
        /// </summary>
        private static void FormatDefault(
            MsoShapeType shapeType,
            XmlElement xElement,
            float fontSize = 0f,
            float maxFontSize = 0f)
        {
            // A null element returns before any COM object is touched, so nothing needs releasing.
            if (xElement == null) return;

            DocumentWindow docWindow = null;
            Selection selection = null;
            SlideRange slideRange = null;
            Slide slide = null;
            Shapes shapes = null;
            Shape shp = null;
            TextFrame2 tf = null;
            TextRange2 tr = null;

            try
            {
                docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                selection = docWindow.Selection;
                slideRange = selection.SlideRange;
                // SlideRange indexing is 1-based. If the selection holds no slide, this or the
                // previous access throws, and the catch below logs the error instead of passing it
                // on.
                slide = slideRange[1];
                shapes = slide.Shapes;

                if (shapeType == MsoShapeType.msoLine)
                {
                    // The line lies off the slide, from (-30,-30) to (-20,-20), and is hidden at
                    // once, so it is never seen during its short life. FormatElement is called
                    // without sizes here, so it uses fontSize 0: text steps are skipped and
                    // font-scaled shadow and reflection lengths are multiplied by 0.
                    shp = shapes.AddLine(-30f, -30f, -20f, -20f);
                    shp.Visible = MsoTriState.msoFalse;
                    FormatElement(shp, xElement);
                }
                else
                {
                    // A 10 by 10 rectangle is placed off the slide and hidden for the same reason
                    // as the line above.
                    shp = shapes.AddShape(
                        MsoAutoShapeType.msoShapeRectangle, -30f, -30f, 10f, 10f);
                    shp.Visible = MsoTriState.msoFalse;
                    tf = shp.TextFrame2;
                    tr = tf.TextRange;
                    // Existing text is cleared and replaced with a single character. FormatElement
                    // only formats the font and paragraphs when the frame has text, so without
                    // this character those settings would never reach the defaults.
                    tr.Delete();
                    tr.Text = "e";
                    FormatElement(shp, xElement, fontSize, maxFontSize);
                }

                // Must run before the shape is deleted, because the defaults are copied from this
                // shape's current formatting.
                shp.SetShapesDefaultProperties();
                // The temporary shape is not released in the finally block, so this call is
                // responsible for both removing it and releasing it.
                TimelineWizard.DeleteAndReleaseShape(shp);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the caller gets no signal that the defaults
                // were not changed.
                UiHelpers.LogError(ex);
            }
            finally
            {
                // References are released in the reverse order they were acquired. The null checks
                // cover an exception that stopped acquisition partway.
                if (tr != null) Marshal.ReleaseComObject(tr);
                if (tf != null) Marshal.ReleaseComObject(tf);
                if (shapes != null) Marshal.ReleaseComObject(shapes);
                if (slide != null) Marshal.ReleaseComObject(slide);
                if (slideRange != null) Marshal.ReleaseComObject(slideRange);
                if (selection != null) Marshal.ReleaseComObject(selection);
                if (docWindow != null) Marshal.ReleaseComObject(docWindow);
            }
        }

        /// <summary>
        /// Lines are skipped because they carry no fill. A missing or false visible attribute hides
        /// the fill and ignores every other attribute.
        /// </summary>
        public static void FormatFill(Shape shp, XmlElement xFill)
        {
            if (shp == null ||
                xFill == null ||
                shp.Type == MsoShapeType.msoLine) return;

            FillFormat fillFormat = shp.Fill;
            if (FileHelpers.ParseBool(xFill.GetAttribute("visible")))
            {
                if (xFill.HasAttribute("foreColor"))
                {
                    // When the fill is not yet solid it is switched to solid before the colour is
                    // set. Whether it had to be switched is passed to AssignColor as its last
                    // argument.
                    bool wasNotVisible = fillFormat.Type != MsoFillType.msoFillSolid;
                    if (wasNotVisible) fillFormat.Solid();
                    string foreColor = xFill.GetAttribute("foreColor");
                    ColorFormat clr = fillFormat.ForeColor;
                    FormatHelpers.AssignColor(clr, foreColor, null, wasNotVisible);
                    Marshal.ReleaseComObject(clr);
                }
                // Unlike line and shadow, a missing transparency attribute is not left alone; it
                // resets any existing transparency to 0.
                if (xFill.HasAttribute("transparency"))
                {
                    float tVal = FileHelpers.ParseFloat(xFill.GetAttribute("transparency"));
                    if (fillFormat.Transparency != tVal) fillFormat.Transparency = tVal;
                }
                else if (fillFormat.Transparency != 0f) fillFormat.Transparency = 0f;

                // The fill is made visible only after its colour and transparency are in place.
                if (fillFormat.Visible != MsoTriState.msoTrue) fillFormat.Visible = MsoTriState.msoTrue;
            }
            else
            {
                if (fillFormat.Visible != MsoTriState.msoFalse) fillFormat.Visible = MsoTriState.msoFalse;
            }
            Marshal.ReleaseComObject(fillFormat);
        }

        /// <summary>
        /// A null xLine does not return early. It falls into the else branch and hides the line, as
        /// does a visible attribute that is missing or false.
        /// </summary>
        public static void FormatLine(Shape shp, XmlElement xLine)
        {
            if (shp == null) return;

            LineFormat lineFormat = shp.Line;
            if (xLine != null && FileHelpers.ParseBool(xLine.GetAttribute("visible"),
                defaultValue: false))
            {
                // Each attribute is applied only when present; absent ones keep the line's current
                // value.
                if (xLine.HasAttribute("weight"))
                {
                    float weight = FileHelpers.ParseFloat(xLine.GetAttribute("weight"),
                        defaultValue: 0.75f);
                    if (lineFormat.Weight != weight) lineFormat.Weight = weight;
                }
                if (xLine.HasAttribute("style"))
                {
                    // The style is stored as the integer value of the enum and cast directly, so
                    // an integer that is not a defined member reaches PowerPoint unchanged. The
                    // same holds for dashStyle below.
                    MsoLineStyle style = (MsoLineStyle)FileHelpers.ParseInt(
                        xLine.GetAttribute("style"), defaultValue: 1);
                    if (lineFormat.Style != style) lineFormat.Style = style;
                }
                if (xLine.HasAttribute("dashStyle"))
                {
                    MsoLineDashStyle dashStyle = (MsoLineDashStyle)FileHelpers.ParseInt(
                        xLine.GetAttribute("dashStyle"), defaultValue: 1);
                    if (lineFormat.DashStyle != dashStyle) lineFormat.DashStyle = dashStyle;
                }
                if (xLine.HasAttribute("foreColor"))
                {
                    string foreColor = xLine.GetAttribute("foreColor");
                    ColorFormat clr = lineFormat.ForeColor;
                    // Unlike the fill, no solid-switch flag is passed here; AssignColor gets only
                    // the colour object and the string.
                    FormatHelpers.AssignColor(clr, foreColor);
                    Marshal.ReleaseComObject(clr);
                }
                if (xLine.HasAttribute("transparency"))
                {
                    float tVal = FileHelpers.ParseFloat(xLine.GetAttribute("transparency"));
                    if (lineFormat.Transparency != tVal) lineFormat.Transparency = tVal;
                }

                if (lineFormat.Visible != MsoTriState.msoTrue) lineFormat.Visible = MsoTriState.msoTrue;
            }
            else
            {
                if (lineFormat.Visible != MsoTriState.msoFalse) lineFormat.Visible = MsoTriState.msoFalse;
            }
            Marshal.ReleaseComObject(lineFormat);
        }

        /// <summary>
        /// Applies shadow attributes only when visible is true; otherwise it just hides the shadow.
        /// Blur and both offsets are stored relative to the font size, while size, style,
        /// transparency and type are used as given.
        /// </summary>
        public static void FormatShadow(Shape shp, XmlElement xShadow, float fontSize)
        {
            if (shp == null || xShadow == null) return;

            ShadowFormat shadow = shp.Shadow;
            if (FileHelpers.ParseBool(xShadow.GetAttribute("visible")))
            {
                if (xShadow.HasAttribute("foreColor"))
                {
                    string foreColor = xShadow.GetAttribute("foreColor");
                    ColorFormat clr = shadow.ForeColor;
                    FormatHelpers.AssignColor(clr, foreColor);
                    Marshal.ReleaseComObject(clr);
                }
                if (xShadow.HasAttribute("blur"))
                {
                    // For example, a blur of 0.2 with fontSize 15 gives a blur of 3. With fontSize
                    // 0 it gives 0.
                    float blur = FileHelpers.ParseFloat(xShadow.GetAttribute("blur")) * fontSize;
                    if (shadow.Blur != blur) shadow.Blur = blur;
                }
                if (xShadow.HasAttribute("obscured"))
                {
                    // The boolean attribute is mapped onto the Office tri-state, so only msoTrue
                    // or msoFalse can be written. rotateWithShape is handled the same way below.
                    MsoTriState obscured = FileHelpers.ParseBool(
                        xShadow.GetAttribute("obscured")) ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    if (shadow.Obscured != obscured) shadow.Obscured = obscured;
                }
                if (xShadow.HasAttribute("offsetX"))
                {
                    // For example, an offsetX of 0.1 with fontSize 20 moves the shadow 2 points to
                    // the right.
                    float offsetX = FileHelpers.ParseFloat(xShadow.GetAttribute("offsetX")) * fontSize;
                    if (shadow.OffsetX != offsetX) shadow.OffsetX = offsetX;
                }
                if (xShadow.HasAttribute("offsetY"))
                {
                    float offsetY = FileHelpers.ParseFloat(xShadow.GetAttribute("offsetY")) * fontSize;
                    if (shadow.OffsetY != offsetY) shadow.OffsetY = offsetY;
                }
                if (xShadow.HasAttribute("rotateWithShape"))
                {
                    MsoTriState rotateWithShape = FileHelpers.ParseBool(
                        xShadow.GetAttribute("rotateWithShape")) ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    if (shadow.RotateWithShape != rotateWithShape) shadow.RotateWithShape = rotateWithShape;
                }
                if (xShadow.HasAttribute("size"))
                {
                    float size = FileHelpers.ParseFloat(xShadow.GetAttribute("size"),
                        defaultValue: 100f);
                    if (shadow.Size != size) shadow.Size = size;
                }
                if (xShadow.HasAttribute("style"))
                {
                    MsoShadowStyle style = (MsoShadowStyle)FileHelpers.ParseInt(
                        xShadow.GetAttribute("style"), defaultValue: 2);
                    if (shadow.Style != style) shadow.Style = style;
                }
                if (xShadow.HasAttribute("transparency"))
                {
                    float transparency = FileHelpers.ParseFloat(xShadow.GetAttribute("transparency"));
                    if (shadow.Transparency != transparency) shadow.Transparency = transparency;
                }
                // Type is written after the other shadow values, in contrast to the reflection
                // method, which writes its type first.
                if (xShadow.HasAttribute("type"))
                {
                    MsoShadowType type = (MsoShadowType)FileHelpers.ParseInt(
                        xShadow.GetAttribute("type"), defaultValue: 21);
                    if (shadow.Type != type) shadow.Type = type;
                }

                // Visibility is switched on last, after every requested property is in place.
                if (shadow.Visible != MsoTriState.msoTrue) shadow.Visible = MsoTriState.msoTrue;
            }
            else
            {
                if (shadow.Visible != MsoTriState.msoFalse) shadow.Visible = MsoTriState.msoFalse;
            }
            Marshal.ReleaseComObject(shadow);
        }

        /// <summary>
        /// A type attribute of 0 removes the reflection. Any other type, or no type at all, leads
        /// to the individual reflection values being written. Blur and offset are scaled by
        /// fontSize, while size and transparency are not.
        /// </summary>
        public static void FormatReflection(Shape shp, XmlElement xReflection, float fontSize)
        {
            if (shp == null || xReflection == null) return;

            ReflectionFormat reflection = shp.Reflection;
            if (xReflection.HasAttribute("type") &&
                FileHelpers.ParseInt(xReflection.GetAttribute("type")) == 0)
            {
                if (reflection.Type != MsoReflectionType.msoReflectionTypeNone)
                    reflection.Type = MsoReflectionType.msoReflectionTypeNone;
            }
            else
            {
                // Type is applied before blur, offset, size and transparency, so its preset does
                // not overwrite them; if no type attribute is present, those values are written
                // onto whatever reflection type the shape already has.
                if (xReflection.HasAttribute("type"))
                {
                    MsoReflectionType type = (MsoReflectionType)FileHelpers.ParseInt(
                        xReflection.GetAttribute("type"), defaultValue: 0);
                    if (reflection.Type != type) reflection.Type = type;
                }
                if (xReflection.HasAttribute("blur"))
                {
                    // For example, a blur of 0.1 with fontSize 30 gives 3. An offset of 0.05 with
                    // fontSize 24 gives 1.2.
                    float blur = FileHelpers.ParseFloat(xReflection.GetAttribute("blur")) * fontSize;
                    if (reflection.Blur != blur) reflection.Blur = blur;
                }
                if (xReflection.HasAttribute("offset"))
                {
                    float offset = FileHelpers.ParseFloat(xReflection.GetAttribute("offset")) * fontSize;
                    if (reflection.Offset != offset) reflection.Offset = offset;
                }
                if (xReflection.HasAttribute("size"))
                {
                    float size = FileHelpers.ParseFloat(xReflection.GetAttribute("size"),
                        defaultValue: 100f);
                    if (reflection.Size != size) reflection.Size = size;
                }
                if (xReflection.HasAttribute("transparency"))
                {
                    float transparency = FileHelpers.ParseFloat(xReflection.GetAttribute("transparency"));
                    if (reflection.Transparency != transparency) reflection.Transparency = transparency;
                }
            }
            // Released on both branches, because the reflection object is taken before the type
            // test.
            Marshal.ReleaseComObject(reflection);
        }

        /// <summary>
        /// The autoSize argument, by default none, and word wrap off are applied on every call,
        /// whatever the XML holds. Anchors and orientation are stored as integer enum values. The
        /// four margins are stored relative to the fontSize argument; FormatElement passes its
        /// maxFontSize here.
        /// </summary>
        public static void FormatTextFrame(
            TextFrame2 tf, XmlElement xTextFrame, float fontSize,
            MsoAutoSize autoSize = MsoAutoSize.msoAutoSizeNone)
        {
            if (tf == null || xTextFrame == null) return;

            if (tf.AutoSize != autoSize) tf.AutoSize = autoSize;
            if (tf.WordWrap != MsoTriState.msoFalse) tf.WordWrap = MsoTriState.msoFalse;
            // Anchors and orientation are written only when their attribute is present; otherwise
            // the frame keeps its current setting.
            if (xTextFrame.HasAttribute("horizontalAnchor"))
            {
                MsoHorizontalAnchor hAnchor = (MsoHorizontalAnchor)FileHelpers.ParseInt(
                    xTextFrame.GetAttribute("horizontalAnchor"), defaultValue: (int)MsoHorizontalAnchor.msoAnchorNone);
                if (tf.HorizontalAnchor != hAnchor) tf.HorizontalAnchor = hAnchor;
            }
            if (xTextFrame.HasAttribute("verticalAnchor"))
            {
                MsoVerticalAnchor vAnchor = (MsoVerticalAnchor)FileHelpers.ParseInt(
                    xTextFrame.GetAttribute("verticalAnchor"), defaultValue: (int)MsoVerticalAnchor.msoAnchorMiddle);
                if (tf.VerticalAnchor != vAnchor) tf.VerticalAnchor = vAnchor;
            }
            if (xTextFrame.HasAttribute("orientation"))
            {
                MsoTextOrientation orientation = (MsoTextOrientation)FileHelpers.ParseInt(
                    xTextFrame.GetAttribute("orientation"), defaultValue: (int)MsoTextOrientation.msoTextOrientationHorizontal);
                if (tf.Orientation != orientation) tf.Orientation = orientation;
            }
            if (xTextFrame.HasAttribute("marginBottom"))
            {
                float marginBottom = FileHelpers.ParseFloat(xTextFrame.GetAttribute("marginBottom")) * fontSize;
                // A difference of at most 0.1 point counts as equal and is not written. For
                // example, marginBottom 0.5 with fontSize 18 gives 9, and a current value of 9.05
                // is left as it is.
                if (Math.Abs(tf.MarginBottom - marginBottom) > 0.1) tf.MarginBottom = marginBottom;
            }
            if (xTextFrame.HasAttribute("marginLeft"))
            {
                float marginLeft = FileHelpers.ParseFloat(xTextFrame.GetAttribute("marginLeft")) * fontSize;
                // The same 0.1 point tolerance and font-size scaling apply to the left, right and
                // top margins.
                if (Math.Abs(tf.MarginLeft - marginLeft) > 0.1) tf.MarginLeft = marginLeft;
            }
            if (xTextFrame.HasAttribute("marginRight"))
            {
                float marginRight = FileHelpers.ParseFloat(xTextFrame.GetAttribute("marginRight")) * fontSize;
                if (Math.Abs(tf.MarginRight - marginRight) > 0.1) tf.MarginRight = marginRight;
            }
            if (xTextFrame.HasAttribute("marginTop"))
            {
                float marginTop = FileHelpers.ParseFloat(xTextFrame.GetAttribute("marginTop")) * fontSize;
                if (Math.Abs(tf.MarginTop - marginTop) > 0.1) tf.MarginTop = marginTop;
            }
        }

        /// <summary>
        /// The size is always set from fontSize, even when xFont is null. In that case the size is
        /// the only change made.
        /// </summary>
        public static void FormatFont(TextRange2 tr, XmlElement xFont, float fontSize)
        {
            if (tr == null) return;

            Microsoft.Office.Core.Font2 f = tr.Font;
            if (f.Size != fontSize) f.Size = fontSize;
            if (xFont != null)
            {
                if (xFont.HasAttribute("name"))
                {
                    string name = xFont.GetAttribute("name");
                    if (f.Name != name) f.Name = name;
                }
                if (xFont.HasAttribute("color"))
                {
                    string color = xFont.GetAttribute("color");
                    // The colour is set through the font's fill. Both the fill and its colour
                    // object are released right after use.
                    Microsoft.Office.Core.FillFormat fill = f.Fill;
                    Microsoft.Office.Core.ColorFormat clr = fill.ForeColor;
                    FormatHelpers.AssignColor(clr, color);
                    Marshal.ReleaseComObject(clr);
                    Marshal.ReleaseComObject(fill);
                }
                if (xFont.HasAttribute("bold"))
                {
                    // Bold, italic and allcaps are each turned from a boolean attribute into
                    // msoTrue or msoFalse.
                    MsoTriState bold = FileHelpers.ParseBool(xFont.GetAttribute("bold")) ?
                        MsoTriState.msoTrue : MsoTriState.msoFalse;
                    if (f.Bold != bold) f.Bold = bold;
                }
                if (xFont.HasAttribute("italic"))
                {
                    MsoTriState italic = FileHelpers.ParseBool(xFont.GetAttribute("italic")) ?
                        MsoTriState.msoTrue : MsoTriState.msoFalse;
                    if (f.Italic != italic) f.Italic = italic;
                }
                if (xFont.HasAttribute("underlineStyle"))
                {
                    // The underline style is stored as its integer enum value and cast directly.
                    MsoTextUnderlineType underlineStyle = (MsoTextUnderlineType)FileHelpers.ParseInt(
                        xFont.GetAttribute("underlineStyle"), defaultValue: (int)MsoTextUnderlineType.msoNoUnderline);
                    if (f.UnderlineStyle != underlineStyle) f.UnderlineStyle = underlineStyle;
                }
                if (xFont.HasAttribute("spacing"))
                {
                    float spacing = FileHelpers.ParseFloat(xFont.GetAttribute("spacing"));
                    if (f.Spacing != spacing) f.Spacing = spacing;
                }
                if (xFont.HasAttribute("allcaps"))
                {
                    MsoTriState allcaps = FileHelpers.ParseBool(xFont.GetAttribute("allcaps")) ?
                        MsoTriState.msoTrue : MsoTriState.msoFalse;
                    if (f.Allcaps != allcaps) f.Allcaps = allcaps;
                }
            }
            Marshal.ReleaseComObject(f);
        }

        /// <summary>
        /// Alignment is an integer enum value. Indents are stored relative to fontSize. Each of the
        /// three spacing values is paired with a lineRule flag that picks its unit.
        /// </summary>
        public static void FormatParagraphFormat(TextRange2 tr, XmlElement xParagraphFormat, float fontSize)
        {
            if (tr == null || xParagraphFormat == null) return;

            ParagraphFormat2 pf = tr.ParagraphFormat;
            if (xParagraphFormat.HasAttribute("alignment"))
            {
                MsoParagraphAlignment alignment = (MsoParagraphAlignment)FileHelpers.ParseInt(
                    xParagraphFormat.GetAttribute("alignment"),
                    defaultValue: (int)MsoParagraphAlignment.msoAlignLeft);
                if (pf.Alignment != alignment) pf.Alignment = alignment;
            }
            if (xParagraphFormat.HasAttribute("firstLineIndent"))
            {
                // For example, a firstLineIndent of -0.5 with fontSize 20 gives -10.
                float firstLineIndent = FileHelpers.ParseFloat(
                    xParagraphFormat.GetAttribute("firstLineIndent"),
                    defaultValue: 1f) * fontSize;
                if (pf.FirstLineIndent != firstLineIndent) pf.FirstLineIndent = firstLineIndent;
            }
            if (xParagraphFormat.HasAttribute("leftIndent"))
            {
                float leftIndent = FileHelpers.ParseFloat(
                    xParagraphFormat.GetAttribute("leftIndent")) * fontSize;
                if (pf.LeftIndent != leftIndent) pf.LeftIndent = leftIndent;
            }
            if (xParagraphFormat.HasAttribute("rightIndent"))
            {
                float rightIndent = FileHelpers.ParseFloat(
                    xParagraphFormat.GetAttribute("rightIndent")) * fontSize;
                if (pf.RightIndent != rightIndent) pf.RightIndent = rightIndent;
            }
            if (xParagraphFormat.HasAttribute("spaceBefore"))
            {
                // When lineRuleBefore is true or missing, spaceBefore is used as is, as a number
                // of lines. When it is false, spaceBefore is multiplied by fontSize to give
                // points. For example, 0.5 with fontSize 20 gives 10.
                bool lineRuleBefore = FileHelpers.ParseBool(xParagraphFormat.GetAttribute("lineRuleBefore"),
                    defaultValue: true);
                float spaceBefore = FileHelpers.ParseFloat(xParagraphFormat.GetAttribute("spaceBefore"));
                MsoTriState _lineRuleBefore = lineRuleBefore ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                float _spaceBefore = lineRuleBefore ? spaceBefore : spaceBefore * fontSize;
                // The unit flag is written before the amount, so the amount is set under the unit
                // chosen.
                if (pf.LineRuleBefore != _lineRuleBefore) pf.LineRuleBefore = _lineRuleBefore;
                if (pf.SpaceBefore != _spaceBefore) pf.SpaceBefore = _spaceBefore;
            }
            if (xParagraphFormat.HasAttribute("spaceWithin"))
            {
                bool lineRuleWithin = FileHelpers.ParseBool(xParagraphFormat.GetAttribute("lineRuleWithin"),
                    defaultValue: true);
                // spaceWithin follows the same rule. For example, 1.2 with lineRuleWithin true
                // gives 1.2 lines, and with false and fontSize 10 it gives 12 points.
                float spaceWithin = FileHelpers.ParseFloat(xParagraphFormat.GetAttribute("spaceWithin"),
                    defaultValue: 1f);
                MsoTriState _lineRuleWithin = lineRuleWithin ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                float _spaceWithin = lineRuleWithin ? spaceWithin : spaceWithin * fontSize;
                if (pf.LineRuleWithin != _lineRuleWithin) pf.LineRuleWithin = _lineRuleWithin;
                if (pf.SpaceWithin != _spaceWithin) pf.SpaceWithin = _spaceWithin;
            }
            if (xParagraphFormat.HasAttribute("spaceAfter"))
            {
                bool lineRuleAfter = FileHelpers.ParseBool(xParagraphFormat.GetAttribute("lineRuleAfter"),
                    defaultValue: true);
                // spaceAfter follows the same flag-then-amount rule as the two spacings above.
                float spaceAfter = FileHelpers.ParseFloat(xParagraphFormat.GetAttribute("spaceAfter"));
                MsoTriState _lineRuleAfter = lineRuleAfter ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                float _spaceAfter = lineRuleAfter ? spaceAfter : spaceAfter * fontSize;
                if (pf.LineRuleAfter != _lineRuleAfter) pf.LineRuleAfter = _lineRuleAfter;
                if (pf.SpaceAfter != _spaceAfter) pf.SpaceAfter = _spaceAfter;
            }
            Marshal.ReleaseComObject(pf);
        }

        /// <summary>
        /// Works on the whole text of the shape, paragraph by paragraph. It changes only paragraphs
        /// whose bullet is already visible, and scales each one by that paragraph's own font size.
        /// </summary>
        public static void FormatBulletFormat(Shape shp, XmlElement xBulletFormat)
        {
            if (shp == null || xBulletFormat == null) return;

            TextFrame2 tf = null;
            TextRange2 tr = null;
            TextRange2 paras = null;
            try
            {
                tf = shp.TextFrame2;
                tr = tf.TextRange;
                // The paragraphs accessor with -1, -1 yields the text's paragraphs, so each paragraph is
                // visited one at a time and its own font size scales the bullet.
                paras = tr.get_Paragraphs(-1, -1);
                // Every paragraph object is released in its own finally, so a failure on one
                // paragraph does not stop the loop or leave its COM objects unreleased.
                foreach (TextRange2 para in paras)
                {
                    ParagraphFormat2 pf = null;
                    BulletFormat2 bullet = null;
                    Microsoft.Office.Core.Font2 ft = null;
                    try
                    {
                        pf = para.ParagraphFormat;
                        bullet = pf.Bullet;
                        if (bullet.Visible == MsoTriState.msoTrue)
                        {
                            ft = para.Font;
                            // A new nine-slot array is created for each paragraph and passed by
                            // reference to FormatBullet.
                            float[] indFactors = new float[9];
                            FormatHelpers.FormatBullet(pf, xBulletFormat, ft.Size, ref indFactors);
                        }
                    }
                    catch { }
                    finally
                    {
                        if (ft != null) Marshal.ReleaseComObject(ft);
                        if (bullet != null) Marshal.ReleaseComObject(bullet);
                        if (pf != null) Marshal.ReleaseComObject(pf);
                        Marshal.ReleaseComObject(para);
                    }
                }
            }
            catch { }
            finally
            {
                if (paras != null) Marshal.ReleaseComObject(paras);
                if (tr != null) Marshal.ReleaseComObject(tr);
                if (tf != null) Marshal.ReleaseComObject(tf);
            }
        }

        /// <summary>
        /// Dispatches one XML element to the format methods in a fixed order: shape style,
        /// autoshape type, fill, line, reflection, shadow, then the text frame and its text.
        /// Neither shp nor xElement is checked for null before use.
        /// </summary>
        public static void FormatElement(
            Shape shp,
            XmlElement xElement,
            float fontSize = 0f,
            float maxFontSize = 0f)
        {
            MsoShapeStyleIndex shapeStyle = MsoShapeStyleIndex.msoShapeStyleMixed;
            // Enum.TryParse accepts a member name or a numeric string. On failure it sets the out
            // value to 0, so the initial value never survives. The > 0 test then skips both a
            // failed parse and negative values.
            Enum.TryParse(xElement.GetAttribute("shapeStyle"), out shapeStyle);
            if (shapeStyle > 0 && shp.ShapeStyle != shapeStyle) shp.ShapeStyle = shapeStyle;

            MsoAutoShapeType autoShapeType = MsoAutoShapeType.msoShapeMixed;
            Enum.TryParse(xElement.GetAttribute("autoShapeType"), out autoShapeType);
            // The autoshape type is changed only on autoshapes, because other shape types have no
            // autoshape type to change.
            if (shp.Type == MsoShapeType.msoAutoShape && autoShapeType > 0 &&
                shp.AutoShapeType != autoShapeType) shp.AutoShapeType = autoShapeType;

            XmlElement xFill = xElement.SelectSingleNode("fill") as XmlElement;
            if (xFill != null) FormatFill(shp, xFill);

            XmlElement xLine = xElement.SelectSingleNode("line") as XmlElement;
            if (xLine != null) FormatLine(shp, xLine);

            XmlElement xReflection = xElement.SelectSingleNode("reflection") as XmlElement;
            if (xReflection != null) FormatReflection(shp, xReflection, fontSize);

            XmlElement xShadow = xElement.SelectSingleNode("shadow") as XmlElement;
            if (xShadow != null) FormatShadow(shp, xShadow, fontSize);

            // All text formatting needs a positive fontSize and a text frame. Formatting the
            // default line passes 0 and so skips this block.
            if (fontSize > 0f && shp.HasTextFrame == MsoTriState.msoTrue)
            {
                TextFrame2 tf = shp.TextFrame2;
                XmlElement xTextFrame = xElement.SelectSingleNode("textframe") as XmlElement;
                // The text frame margins are scaled by maxFontSize, while font, bullets and
                // paragraphs below use fontSize.
                if (xTextFrame != null) FormatTextFrame(tf, xTextFrame, maxFontSize);
                if (tf.HasText == MsoTriState.msoTrue)
                {
                    TextRange2 tr = tf.TextRange;
                    XmlElement xFont = xElement.SelectSingleNode("font") as XmlElement;
                    // FormatFont sets the size even when no font node exists, so every formatted
                    // text gets fontSize.
                    if (fontSize > 0f) FormatFont(tr, xFont, fontSize);
                    XmlElement xBulletFormat = xElement.SelectSingleNode("bulletformat") as XmlElement;
                    // Bullets are formatted from the shape itself rather than from tr. This runs
                    // before paragraph formatting, so paragraph attributes are applied last.
                    if (xBulletFormat != null) FormatBulletFormat(shp, xBulletFormat);
                    XmlElement xParagraphFormat = xElement.SelectSingleNode("paragraphformat") as XmlElement;
                    if (xParagraphFormat != null) FormatParagraphFormat(tr, xParagraphFormat, fontSize);
                    Marshal.ReleaseComObject(tr);
                }
                Marshal.ReleaseComObject(tf);
            }
        }
    }
}
