/*
 * Draws a horizontal progress bar as a PowerPoint group of three stacked rectangles named
 * background, bar and foreground, and keeps a percentage label in step with it. The percentage is
 * held in the shapes themselves, as the bar's width as a share of the foreground's width. Percent
 * reads it back, and its setter or UpdateDirection writes it. After a geometry change, SetPercent
 * decides whether the label fits inside the bar, in the empty part of the background past the bar,
 * or nowhere, and then reapplies the group's rotation from Vertical. The label and orientation
 * flags are stored as attributes on the element's XML, which is saved through SaveXml.
 */
using System;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;
using Math = System.Math;

namespace telteZo.Modules.SmartElements.Elements
{
    public class PercentBarSmartElement : SmartElement
    {
        /// <summary>
        /// References to the three named group members. They stay null when the element wraps a
        /// shape that is not a group, and Dispose releases and clears them.
        /// </summary>
        private PowerPoint.Shape _background;
        private PowerPoint.Shape _bar;
        private PowerPoint.Shape _foreground;

        /// <summary>
        /// Stored as the "label" attribute ("1" or "0") and read as false when the attribute is
        /// absent. The setter rerenders the label at once. If that throws, it returns before
        /// SaveXml, so the attribute is changed in memory but not saved.
        /// </summary>
        public bool LabelVisible
        {
            get
            {
                return FileHelpers.ParseBool(Xml.GetAttribute("label"), false);
            }
            set
            {
                Xml.SetAttribute("label", value ? "1" : "0");
                try
                {
                    SetPercent(Percent, Size);
                }
                catch
                {
                    return;
                }
                SaveXml();
            }
        }

        /// <summary>
        /// Derived from the shapes rather than stored: bar width divided by foreground width, times
        /// 100, then rounded. A hidden bar reads as 0 and a missing part as -1; for example, a
        /// 60-wide bar in a 200-wide foreground gives 30.
        /// </summary>
        public int Percent
        {
            get
            {
                if (_bar != null && _foreground != null)
                {
                    if (_bar.Visible == MsoTriState.msoTrue)
                    {
                        return (int) Math.Round(_bar.Width/_foreground.Width*100);
                    }

                    return 0;
                }

                return -1;
            }
            set
            {
                // Rotation is reset to 0 so that width and left are set on the unrotated group;
                // SetPercent at the end turns it back to vertical when needed. A value of 0 hides
                // the bar instead of giving it zero width, which is why the getter maps a hidden
                // bar to 0.
                try
                {
                    if (_bar != null && _foreground != null)
                    {
                        Shape.Rotation = 0;
                        _bar.Visible = value == 0 ? MsoTriState.msoFalse : MsoTriState.msoTrue;
                        if (RightToLeft)
                        {
                            // Right-to-left anchors the bar's right edge to the foreground's right
                            // edge. With foreground left 10, width 200 and value 30, the bar is 60
                            // wide at left 150.
                            _bar.Width = _foreground.Width*value/100;
                            _bar.Left = _foreground.Left + _foreground.Width - _bar.Width;
                        }
                        else
                        {
                            // Left-to-right keeps the bar flush with the foreground's left edge.
                            _bar.Width = _foreground.Width*value/100;
                            _bar.Left = _foreground.Left;
                        }
                        // The label text is first written into both bar and background, and
                        // SetPercent then measures it and clears whichever shape should not show
                        // it. Errors are logged rather than thrown, so a failure partway leaves
                        // the shapes partly updated.
                        SetPercentText(value);
                        Format();
                        SetPercent(value, Size);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Only stores the flag in the XML. The rotation itself is applied by the next SetPercent
        /// call, which turns the group to 270 degrees when the flag is set. Unlike LabelVisible,
        /// the setter neither rerenders nor saves.
        /// </summary>
        public bool Vertical
        {
            get { return FileHelpers.ParseBool(Xml.GetAttribute("vertical"), false); }
            set { Xml.SetAttribute("vertical", value ? "1" : "0"); }
        }

        /// <summary>
        /// Lays the bar out again for the current RightToLeft setting while keeping the same
        /// percentage, then refreshes the label and rotation. Unlike the Percent setter it has no
        /// null checks or error handling, so the bar and foreground parts must exist.
        /// </summary>
        public void UpdateDirection()
        {
            Shape.Rotation = 0;
            // Percent is read from the current bar width before that width is changed, so the same
            // percentage carries over to the new side.
            _bar.Visible = Percent == 0 ? MsoTriState.msoFalse : MsoTriState.msoTrue;
            if (RightToLeft)
            {
                _bar.Width = _foreground.Width*Percent/100;
                _bar.Left = _foreground.Left + _foreground.Width - _bar.Width;
            }
            else
            {
                _bar.Width = _foreground.Width*Percent/100;
                _bar.Left = _foreground.Left;
            }
            SetPercent(Percent, Size);
        }

        /// <summary>
        /// Size is the group's height. The setter changes it around the vertical centre and
        /// rerenders the label at the new size.
        /// </summary>
        public float Size
        {
            get { return Shape.Height; }
            set
            {
                if (Shape != null)
                {
                    try
                    {
                        // Half the height change is added to Top so the centre stays in place.
                        // Going from 20 to 10 gives d = 5, which moves the top down by 5.
                        float d = (Shape.Height - value)/2;
                        Shape.Top += d;
                        Shape.Height = value;
                        SetPercent(Percent, value);
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps an existing shape by matching group members by name. If the shape is not a group
        /// nothing is matched, so Percent returns -1 and SetPercent is not called.
        /// </summary>
        public PercentBarSmartElement(PowerPoint.Shape shp) : base(shp, false)
        {
            FormType = typeof(PercentBarSmartElementsBar);

            if (shp.Type == MsoShapeType.msoGroup)
            {
                foreach (PowerPoint.Shape shape in PowerPointHelpers.GetGroupItems(shp))
                {
                    // Reading a member's name can fail. Such a member keeps a null name and is
                    // released like any unmatched member.
                    string name = null;
                    try
                    {
                        name = shape.Name;
                    }
                    catch
                    {
                        // ignored
                    }

                    // Members other than the three named parts are released at once because they
                    // are not kept.
                    if (name == "background")
                        _background = shape;
                    else if (name == "bar")
                        _bar = shape;
                    else if (name == "foreground")
                        _foreground = shape;
                    else
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }

                // Brings the label and rotation into line with the shapes as found, using their
                // current percentage and height.
                SetPercent(Percent, Size);
            }
        }

        /// <summary>
        /// Creates a new bar on the slide at the base class's x, y, w and h, starting at 50
        /// percent, then formats and saves it.
        /// </summary>
        public PercentBarSmartElement()
        {
            // Runs first, so the font entries in the XML are complete before the shapes are
            // created and formatted.
            SetFont();

            _background = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, w, h);
            _background.Name = "background";
            DisableAutoSize(_background);

            // The shapes are added in background, bar, foreground order, so the foreground lies on
            // top. The bar starts at half the width; for right-to-left it starts at the midpoint,
            // so its right edge meets the background's right edge.
            if (RightToLeft)
            {
                _bar = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x + w/2, y, w/2, h);
            }
            else
            {
                _bar = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, w/2, h);
            }
            _bar.Name = "bar";
            DisableAutoSize(_bar);

            _foreground = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, w, h);
            _foreground.Name = "foreground";
            DisableAutoSize(_foreground);

            CreateGroup(false, _background, _bar, _foreground);

            // Same sequence as the Percent setter, with 50 matching the half-width bar and h as
            // the label size.
            SetPercentText(50);
            Format();
            SetPercent(50, h);
            SaveXml();
        }

        /// <summary>
        /// Places the percentage label and then applies rotation. With size 20 the font is 15
        /// points (0.75 of the size, at least 1). The label goes inside the bar when its measured
        /// width plus half the font size fits, and its height fits too. Otherwise it goes into the
        /// background past the bar's end, and if it fits in neither place both texts are cleared.
        /// </summary>
        private void SetPercent(int percent, float size)
        {
            if (LabelVisible)
            {
                // Text bounds and margins are measured on the unrotated group; the rotation is set
                // again at the end.
                if (Shape.Rotation != 0)
                {
                    Shape.Rotation = 0;
                }

                string text = percent + "%";
                float textSize = size*0.75f;

                PowerPoint.TextFrame2 textFrame = null;
                TextRange2 textRange = null;
                Font2 f = null;
                ParagraphFormat2 pf = null;
                BulletFormat2 bf = null;

                PowerPoint.TextFrame2 textFrame2 = null;
                TextRange2 textRange2 = null;
                Font2 f2 = null;
                ParagraphFormat2 pf2 = null;
                BulletFormat2 bf2 = null;
                
                try
                {
                    textFrame = _bar.TextFrame2;
                    textRange = textFrame.TextRange;

                    // Each property is written only when it differs from the wanted value, so
                    // repeated calls on an unchanged element write nothing.
                    if (textFrame.WordWrap != MsoTriState.msoFalse)
                    {
                        textFrame.WordWrap = MsoTriState.msoFalse;
                    }

                    if (textFrame.VerticalAnchor != MsoVerticalAnchor.msoAnchorMiddle)
                    {
                        textFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                    }

                    // The text is replaced only when it differs, and the existing text is deleted
                    // before the new text is set.
                    if (textRange.Text != text)
                    {
                        textRange.Delete();
                        textRange.Text = text;
                    }

                    f = textRange.Font;
                    if (f.Size != textSize)
                    {
                        f.Size = Math.Max(textSize, 1);
                    }

                    // Fit test inside the bar. With bar width 60, text width 30 and font size 15,
                    // 30 + 7.5 = 37.5 ≤ 60, so the label goes in the bar and the background text
                    // is cleared.
                    if (textRange.BoundWidth + (textSize/2) <= _bar.Width && textRange.BoundHeight <= _bar.Height)
                    {
                        HideLabel(_background);

                        pf = textRange.ParagraphFormat;
                        // Inside the bar the label sits at the bar's leading end. For
                        // left-to-right it is right-aligned with a right margin of half the font
                        // size; right-to-left is the mirror image.
                        if (RightToLeft)
                        {
                            if (pf.Alignment != MsoParagraphAlignment.msoAlignLeft)
                            {
                                pf.Alignment = MsoParagraphAlignment.msoAlignLeft;
                            }

                            if (textFrame.MarginLeft != textSize/2)
                            {
                                textFrame.MarginLeft = textSize/2;
                            }

                            if (textFrame.MarginRight != 0)
                            {
                                textFrame.MarginRight = 0;
                            }
                        }
                        else
                        {
                            if (pf.Alignment != MsoParagraphAlignment.msoAlignRight)
                            {
                                pf.Alignment = MsoParagraphAlignment.msoAlignRight;
                            }

                            if (textFrame.MarginRight != textSize/2)
                            {
                                textFrame.MarginRight = textSize/2;
                            }

                            if (textFrame.MarginLeft != 0)
                            {
                                textFrame.MarginLeft = 0;
                            }
                        }


                        // Bullets are turned off so only the percentage shows.
                        bf = pf.Bullet;
                        if (bf.Visible != MsoTriState.msoFalse)
                        {
                            bf.Visible = MsoTriState.msoFalse;
                        }
                    }
                    else
                    {
                        // Fallback: the label is placed in the background shape, which spans the
                        // whole bar area, just past the end of the bar.
                        textFrame2 = _background.TextFrame2;
                        textRange2 = textFrame2.TextRange;

                        if (textFrame2.WordWrap != MsoTriState.msoFalse)
                        {
                            textFrame2.WordWrap = MsoTriState.msoFalse;
                        }

                        if (textFrame2.VerticalAnchor != MsoVerticalAnchor.msoAnchorMiddle)
                        {
                            textFrame2.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                        }

                        if (textRange2.Text != text)
                        {
                            textRange2.Delete();
                            textRange2.Text = text;
                        }

                        f2 = textRange2.Font;
                        if (f2.Size != textSize)
                        {
                            f2.Size = Math.Max(textSize, 1);
                        }

                        // The room past the bar is the background width minus the bar width, and
                        // the height is checked against the bar's height. With background 200, bar
                        // 20, text 30 and font 15, 37.5 ≤ 180, so the check passes.
                        if (textRange2.BoundWidth + (textSize/2) <= _background.Width - _bar.Width
                            && textRange2.BoundHeight <= _bar.Height)
                        {
                            HideLabel(_bar);

                            pf2 = textRange2.ParagraphFormat;

                            if (RightToLeft)
                            {
                                if (pf2.Alignment != MsoParagraphAlignment.msoAlignRight)
                                {
                                    pf2.Alignment = MsoParagraphAlignment.msoAlignRight;
                                }

                                // The margin on the bar's side is the bar width plus half the font
                                // size, so the label starts just beyond the bar. With bar 20 and
                                // font 15 that margin is 27.5.
                                if (textFrame2.MarginRight != _bar.Width + textSize/2)
                                {
                                    textFrame2.MarginRight = _bar.Width + textSize/2;
                                }

                                if (textFrame2.MarginLeft != 0)
                                {
                                    textFrame2.MarginLeft = 0;
                                }
                            }
                            else
                            {
                                if (pf2.Alignment != MsoParagraphAlignment.msoAlignLeft)
                                {
                                    pf2.Alignment = MsoParagraphAlignment.msoAlignLeft;
                                }

                                if (textFrame2.MarginLeft != _bar.Width + textSize/2)
                                {
                                    textFrame2.MarginLeft = _bar.Width + textSize/2;
                                }

                                if (textFrame2.MarginRight != 0)
                                {
                                    textFrame2.MarginRight = 0;
                                }
                            }

                            bf2 = pf2.Bullet;
                            if (bf2.Visible != MsoTriState.msoFalse)
                            {
                                bf2.Visible = MsoTriState.msoFalse;
                            }
                        }
                        else
                        {
                            // There is too little room on either side, so no label is shown.
                            HideLabel(_bar);
                            HideLabel(_background);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Any failure while placing the label is swallowed. Each COM wrapper obtained
                    // above is released if it was reached; unreached ones are still null and are
                    // skipped.
                    if (bf != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(bf);
                    if (pf != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pf);
                    if (f != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(f);
                    if (textRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
                    if (textFrame != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);

                    if (bf2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(bf2);
                    if (pf2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pf2);
                    if (f2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(f2);
                    if (textRange2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange2);
                    if (textFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame2);
                }
            }
            else
            {
                // With the label off both texts are cleared, and the rotation step below still
                // runs.
                HideLabel(_bar);
                HideLabel(_background);
            }

            // When Vertical is set the whole group is turned to 270 degrees; otherwise it is
            // returned to 0.
            if (Vertical && Shape.Rotation != 270)
            {
                Shape.Rotation = 270;
            }
            else if (!Vertical && Shape.Rotation != 0)
            {
                Shape.Rotation = 0;
            }
        }

        /// <summary>
        /// Writes the same label text into both bar and background, and SetPercent later clears the
        /// one that should not show it. Failures are ignored and the COM wrappers are released.
        /// </summary>
        private void SetPercentText(int percent)
        {
            string text = percent + "%";

            PowerPoint.TextFrame2 textFrame = null;
            TextRange2 textRange = null;

            PowerPoint.TextFrame2 textFrame2 = null;
            TextRange2 textRange2 = null;

            try
            {
                textFrame = _bar.TextFrame2;
                textRange = textFrame.TextRange;

                if (textRange.Text != text)
                {
                    textRange.Delete();
                    textRange.Text = text;
                }

                textFrame2 = _background.TextFrame2;
                textRange2 = textFrame2.TextRange;

                if (textRange2.Text != text)
                {
                    textRange2.Delete();
                    textRange2.Text = text;
                }
            }
            catch
            {
            }
            finally
            {
                if (textRange2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange2);
                if (textFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame2);
                if (textRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
                if (textFrame != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
            }
        }

        /// <summary>
        /// Makes sure the XML for the background and bar elements each has a font entry. It needs
        /// elements named background and bar under elements, plus a fill entry on background
        /// whenever the bar's font colour has to be filled in. A missing node raises a null
        /// reference.
        /// </summary>
        private void SetFont()
        {
            System.Xml.XmlElement background = Xml.SelectSingleNode("elements/element[@name='background']") as System.Xml.XmlElement;
            System.Xml.XmlElement bgFont = background.SelectSingleNode("font") as System.Xml.XmlElement;
            if (bgFont == null)
            {
                bgFont = background.OwnerDocument.CreateElement("font");
                // A newly created background font entry gets the colour "!".
                bgFont.SetAttribute("color", "!");
                background.AppendChild(bgFont);
            }

            System.Xml.XmlElement bar = Xml.SelectSingleNode("elements/element[@name='bar']") as System.Xml.XmlElement;
            System.Xml.XmlElement barFont = bar.SelectSingleNode("font") as System.Xml.XmlElement;
            if (barFont == null)
            {
                barFont = bar.OwnerDocument.CreateElement("font");
                bar.AppendChild(barFont);
            }

            string barColor = barFont.GetAttribute("color");
            // An empty or "!" bar font colour is replaced with the background fill's foreColor
            // attribute.
            if (String.IsNullOrEmpty(barColor) || barColor == "!")
            {
                System.Xml.XmlElement bgFill = background.SelectSingleNode("fill") as System.Xml.XmlElement;
                barFont.SetAttribute("color", bgFill.GetAttribute("foreColor"));
            }
        }

        /// <summary>
        /// Clears a shape's text, ignoring errors, and releases the COM wrappers it obtained.
        /// </summary>
        private void HideLabel(PowerPoint.Shape shp)
        {
            PowerPoint.TextFrame2 textFrame2 = null;
            TextRange2 textRange2 = null;
            try
            {
                textFrame2 = shp.TextFrame2;
                textRange2 = textFrame2.TextRange;
                textRange2.Delete();
            }
            catch
            {
            }
            finally
            {
                if (textRange2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange2);
                if (textFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame2);
            }
        }

        /// <summary>
        /// Rerenders the label for the shapes' current percentage and height, so it can be called
        /// after the group has been resized.
        /// </summary>
        public void ShapeSizeChanged()
        {
            SetPercent(Percent, Size);
        }

        /// <summary>
        /// Each part is released in its own try block, so a failure on one does not stop the others
        /// from being released and cleared. The base class is disposed last.
        /// </summary>
        public override void Dispose()
        {
            if (_background != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal
                        .ReleaseComObject(_background);
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    _background = null;
                }
            }

            if (_bar != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal
                        .ReleaseComObject(_bar);
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    _bar = null;
                }
            }

            if (_foreground != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal
                        .ReleaseComObject(_foreground);
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    _foreground = null;
                }
            }

            base.Dispose();
        }
    }
}
