/*
 * A DevExpress combo box that lists SmartElementsColor items with a color swatch beside each name.
 * The constructor makes it pick-only and hooks three events. DrawItem paints each dropdown row as
 * a bordered swatch plus the name, Paint overlays the edit area with a swatch of the selected
 * color, and QueryPopUp widens the popup to fit the longest item text. Swatch size and spacing are
 * base pixel values scaled through UiHelpers.Zoom against the control's window handle.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using telteZo.Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Controls
{
    public class SmartElementsColorComboBoxEdit : ComboBoxEdit
    {
        /// <summary>
        /// Base values in pixels before zoom: the swatch side, the text offset past the swatch, and
        /// the gap at the row's left edge.
        /// </summary>
        const int SIZE = 12;
        const int INDENT = 16;
        const int PADDING = 3;

        /// <summary>
        /// Each read passes Handle, and reading Handle on a WinForms control creates the window
        /// handle if it does not exist yet.
        /// </summary>
        private int ZoomedSize => UiHelpers.Zoom(SIZE, Handle);
        private int ZoomedIndent => UiHelpers.Zoom(INDENT, Handle);
        private int ZoomedPadding => UiHelpers.Zoom(PADDING, Handle);

        public SmartElementsColorComboBoxEdit()
        {
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            Properties.AllowFocused = false;
            Properties.DropDownRows = 15;
            DrawItem += SmartElementsColorComboBoxEdit_DrawItem;
            Paint += SmartElementsColorComboBoxEdit_Paint;
            QueryPopUp += SmartElementsColorComboBoxEdit_QueryPopUp;
        }

        private void SmartElementsColorComboBoxEdit_QueryPopUp(object sender, CancelEventArgs e)
        {
            var cmbx = sender as SmartElementsColorComboBoxEdit;
            var width = cmbx.Width;
            using (var g = cmbx.CreateGraphics())
            {
                foreach (var item in cmbx.Properties.Items)
                {
                    var str = item.ToString();
                    var textSize = g.MeasureString(str, cmbx.Font);
                    var strWidth = (int)textSize.Width;
                    if (strWidth > width) width = strWidth;
                }
                // Scales by DPI relative to 96. At 144 DPI the scale is 1.5, so the 33 extra
                // pixels become 49 after truncation, or 50 become 75 when there are more items
                // than DropDownRows.
                var scale = g.DpiX / 96;
                var extra = (int)((cmbx.Properties.Items.Count > cmbx.Properties.DropDownRows ? 50 : 33) * scale);
                // Only the minimum width changes; the height keeps the current popup height.
                cmbx.Properties.PopupFormMinSize = new Size(width + extra, cmbx.Properties.PopupFormSize.Height);
            }
        }

        private void SmartElementsColorComboBoxEdit_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                var item = SelectedItem as SmartElementsColor;
                if (item == null) return;

                // Runs after the control has drawn itself. The text area is blanked white and only
                // the swatch is drawn, so the selected item's name does not appear in the edit
                // box.
                var textBounds = ViewInfo.GetTextBounds();
                e.Graphics.FillRectangle(Brushes.White, textBounds);

                // The swatch is centered vertically in the text bounds and raised by 1 pixel. For
                // example, a height of 20 with a size of 12 puts its top at Y + 3.
                var colorBoundsAll = new Rectangle(textBounds.X + 1, textBounds.Y + (textBounds.Height - ZoomedSize) / 2 - 1, ZoomedSize, ZoomedSize);

                using (var brush = new SolidBrush(item.Color))
                    e.Graphics.FillRectangle(brush, colorBoundsAll);
                using (var pen = new Pen(System.Drawing.Color.FromArgb(161, 161, 161)))
                    e.Graphics.DrawRectangle(pen, colorBoundsAll);
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        private void SmartElementsColorComboBoxEdit_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            try
            {
                var item = e.Item as SmartElementsColor;
                if (item == null) return;

                var color = item.Color;

                // Paints the row background with the row appearance first. Setting Handled below
                // suppresses the default item drawing, so this handler draws the whole row.
                e.Appearance.FillRectangle(e.Cache, e.Bounds);

                var colorBounds = new Rectangle(e.Bounds.X + ZoomedPadding, e.Bounds.Y + (e.Bounds.Height - ZoomedSize) / 2, ZoomedSize, ZoomedSize);

                using (var brush = new SolidBrush(color))
                    e.Graphics.FillRectangle(brush, colorBounds);
                using (var pen = new Pen(System.Drawing.Color.FromArgb(161, 161, 161)))
                    e.Graphics.DrawRectangle(pen, colorBounds);

                // The text starts after the indent plus the padding, e.g. 16 + 3 = 19 pixels from
                // the row's left edge with unscaled values.
                var textBounds = new Rectangle(e.Bounds.X + ZoomedIndent + ZoomedPadding, e.Bounds.Y, e.Bounds.Width - ZoomedIndent - ZoomedPadding, e.Bounds.Height);
                e.Appearance.DrawString(e.Cache, item.Name, textBounds);

                e.Handled = true;
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }
    }
}
