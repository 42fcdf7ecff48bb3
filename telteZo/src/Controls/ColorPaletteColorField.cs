/*
 * A square label that paints one palette colour, shows a tooltip describing it, and highlights
 * itself when it matches a PowerPoint colour. The constructor fixes the size and builds the
 * tooltip once. CheckSelected compares a PowerPoint ColorFormat with PaletteColor and sets
 * Selected, whose setter repaints at once. The mouse handlers toggle mouseOver, and OnPaint uses
 * it with Selected to choose an inset or full-size swatch and a grey or two-tone border.
 */
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Modules.ColorTools;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Controls
{
    public class ColorPaletteColorField : LabelControl
    {
        private bool mouseOver = false;
        public bool Selected
        {
            get { return selected; }
            // Refresh repaints synchronously, so each assignment redraws the swatch, including the
            // reset at the start of CheckSelected.
            set { selected = value; Refresh(); }
        }
        private bool selected = false;
        public PaletteColor PaletteColor { get; private set; }

        /// <summary>
        /// Inset in pixels on each side while the pointer is not over the field; hovering grows the
        /// swatch by this amount.
        /// </summary>
        private const int offset = 2;

        public ColorPaletteColorField(PaletteColor color, int gridSize, ColorHelpers.ColorFormatType type)
        {
            // User painting with double buffering lets OnPaint draw the whole swatch itself,
            // without the label's own rendering.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            PaletteColor = color;
            AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            Size = new Size(gridSize, gridSize);
            Margin = new Padding(0);
            MouseEnter += ColorPaletteColorField_MouseEnter;
            MouseLeave += ColorPaletteColorField_MouseLeave;

            string generalDescription = color.ToString();
            string descriptionForCurrentType = "";
            switch (type)
            {
                case ColorHelpers.ColorFormatType.Fill:
                    descriptionForCurrentType = color.DescriptionFill;
                    break;
                case ColorHelpers.ColorFormatType.Line:
                    descriptionForCurrentType = color.DescriptionLine;
                    break;
                case ColorHelpers.ColorFormatType.Font:
                    descriptionForCurrentType = color.DescriptionFont;
                    break;
            }
            // Only an empty string triggers this fallback, and a type outside the three cases also
            // reaches it. A null type-specific description is kept and is then dropped by the
            // whitespace check below.
            if (descriptionForCurrentType == "")
            {
                descriptionForCurrentType = color.Description;
            }
            // The tooltip puts color.ToString() on the first line and the chosen description on a
            // second line, but only when that description has visible text.
            ToolTip = generalDescription;
            if (!String.IsNullOrWhiteSpace(descriptionForCurrentType))
            {
                ToolTip += Environment.NewLine + descriptionForCurrentType;
            }
        }

        public void CheckSelected(Microsoft.Office.Interop.PowerPoint.ColorFormat selectedColor)
        {
            // Cleared first, so a null colour, a type mismatch or a thrown exception all leave the
            // field unselected.
            this.Selected = false;

            if (selectedColor != null)
            {
                // Reading the COM ColorFormat properties can throw; any exception is swallowed and
                // Selected stays false.
                try
                {
                    // Theme colours match only theme palette entries and RGB colours match only
                    // RGB entries; a theme match also needs equal Brightness.
                    if (selectedColor.Type == MsoColorType.msoColorTypeScheme && PaletteColor.Type == PaletteColorType.ThemeColor)
                    {
                        if (selectedColor.Brightness == PaletteColor.Brightness)
                        {
                            if (selectedColor.ObjectThemeColor == PaletteColor.ThemeColorIndex)
                            {
                                Selected = true;
                            }
                            else
                            {
                                // For object theme colours 1 to 4, a palette index exactly 12
                                // higher also counts as a match; for example, 2 matches a palette
                                // entry with index 14.
                                int objectThemeColor = (int)selectedColor.ObjectThemeColor;
                                if (objectThemeColor > 0 && objectThemeColor <= 4)
                                {
                                    if ((int)PaletteColor.ThemeColorIndex == objectThemeColor + 12)
                                    {
                                        Selected = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (selectedColor.Type == MsoColorType.msoColorTypeRGB && PaletteColor.Type == PaletteColorType.RGB)
                    {
                        this.Selected = selectedColor.RGB == PaletteColor.RGB;
                    }
                }
                catch { }
            }
        }

        private void ColorPaletteColorField_MouseLeave(object sender, EventArgs e)
        {
            mouseOver = false;
            Invalidate();
        }

        private void ColorPaletteColorField_MouseEnter(object sender, EventArgs e)
        {
            mouseOver = true;
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Clearing to the parent's back colour makes the inset margin around the swatch blend
            // with the container.
            e.Graphics.Clear(this.Parent.BackColor);

            if (PaletteColor.Type == PaletteColorType.None)
                return;
            try
            {
                using (Pen pen = new Pen(Color.DarkGray))
                using (Pen selectionPen = new Pen(Color.FromArgb(239, 72, 16)))
                using (Pen selectionPen2 = new Pen(Color.FromArgb(255, 226, 148)))
                {
                    Rectangle borderRectange;
                    // Subtracting 1 keeps the right and bottom border inside the control, since
                    // DrawRectangle covers one pixel more than its size. At gridSize 16, hovering
                    // gives (0,0,15,15) and otherwise (2,2,11,11).
                    if (mouseOver)
                        borderRectange = new Rectangle(0, 0, Width - 1, Height - 1);
                    else
                        borderRectange = new Rectangle(offset, offset, Width - 1 - offset * 2, Height - 1 - offset * 2);

                    using (SolidBrush colorBrush = new SolidBrush(PaletteColor.Color))
                    {
                        e.Graphics.FillRectangle(colorBrush, borderRectange);
                    }

                    // A selected field gets two nested outlines: the first pen on the swatch edge
                    // and the second pen one pixel inside it.
                    if (Selected)
                    {
                        e.Graphics.DrawRectangle(selectionPen, borderRectange);
                        e.Graphics.DrawRectangle(selectionPen2, new Rectangle(borderRectange.X + 1, borderRectange.Y + 1, borderRectange.Width - 2, borderRectange.Height - 2));
                    }
                    else
                    {
                        e.Graphics.DrawRectangle(pen, borderRectange);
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
