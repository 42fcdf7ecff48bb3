/*
 * A bordered, button-like label that draws its own centred text. Its background shade comes from
 * two flags kept by the mouse handlers: whether a button is held, and whether the pointer is
 * inside the control. When neither flag is set, only the border and text are drawn.
 */
using DevExpress.XtraEditors;
using telteZo.Helpers;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Controls
{
    public class ColorPaletteNoColorButton : LabelControl
    {
        private bool isMouseWithinButton;
        private bool isMouseDown;

        public ColorPaletteNoColorButton()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            MouseEnter += ColorPaletteNoColorButton_MouseEnter;
            MouseLeave += ColorPaletteNoColorButton_MouseLeave;
            MouseMove += ColorPaletteNoColorButton_MouseMove;
            MouseDown += ColorPaletteNoColorButton_MouseDown;
            MouseUp += ColorPaletteNoColorButton_MouseUp;
        }

        private void ColorPaletteNoColorButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Each handler updates flags and invalidates, so the new state is painted at once.
            isMouseDown = false;
            Invalidate();
        }

        private void ColorPaletteNoColorButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Any mouse button sets the pressed flag, and the next MouseUp clears it wherever the
            // pointer is.
            isMouseDown = true;
            Invalidate();
        }

        private void ColorPaletteNoColorButton_MouseMove(object sender, MouseEventArgs e)
        {
            // While a button is held the control keeps the mouse capture, so MouseMove can report
            // points outside its bounds. These coordinate checks decide whether the pointer still
            // counts as inside.
            if (e.X < 0 || e.Y < 0 || 
                e.X >= this.Size.Width || e.Y >= this.Size.Height)
            {
                isMouseWithinButton = false;
            }
            else
            {
                isMouseWithinButton = true;
            }
            Invalidate();
        }

        private void ColorPaletteNoColorButton_MouseLeave(object sender, EventArgs e)
        {
            isMouseWithinButton = false;
            Invalidate();
        }

        private void ColorPaletteNoColorButton_MouseEnter(object sender, EventArgs e)
        {
            isMouseWithinButton = true;
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                using (Pen pen = new Pen(Color.DarkGray))
                {
                    // A default Color is empty, which here means no fill; it stays empty when
                    // neither a press nor a hover is active.
                    Color backColor = new Color();

                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;

                    // One pixel smaller than the control, so DrawRectangle's right and bottom
                    // edges stay visible.
                    Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);

                    // Both flags true gives the dark pressed look. Exactly one true, meaning a
                    // hover without a press or a press dragged outside, gives the lighter look.
                    if (isMouseDown && isMouseWithinButton)
                        backColor = Color.DarkGray;
                    else if ((!isMouseDown && isMouseWithinButton) || (isMouseDown && !isMouseWithinButton))
                        backColor = Color.LightGray;

                    if (!backColor.IsEmpty)
                    {
                        using (SolidBrush backColorBrush = new SolidBrush(backColor))
                        {
                            e.Graphics.FillRectangle(backColorBrush, rect);//Set the background color
                        }
                    }


                    e.Graphics.DrawRectangle(pen, rect);//Draw a border for control

                    using (SolidBrush brush = new SolidBrush(this.ForeColor))
                    {
                        // Text is centered within the control.
                        e.Graphics.DrawString
                       (
                           this.Text, this.Font, 
                           brush, 
                           this.ClientRectangle, format
                       );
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
