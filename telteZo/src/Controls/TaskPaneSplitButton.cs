/*
 * Implements a button split into a main area and a right-hand strip that opens a drop-down menu.
 * OnMouseMove tracks which part is under the cursor, and OnMouseDown records which part was
 * pressed. OnClick either raises the base click or shows DropMenu below the control. OnPaint draws
 * borders, hover and press fills for each part, the image, the label and a small arrow in the
 * strip. The menu's Opened and Closed events maintain isMenuOpen, which OnMouseLeave uses to keep
 * the strip highlighted while the menu is showing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using telteZo.Helpers;
using telteZo.Modules;

namespace telteZo.Controls
{
    public class TaskPaneSplitButton : TaskPaneButton
    {
        /// <summary>
        /// Width of the menu strip, set to 13 scaled by Zoom. Hit-testing and painting both use it,
        /// so the main area covers x from 0 to Width - splitWidth - 1.
        /// </summary>
        private int splitWidth;

        /// <summary>
        /// Set by OnMouseMove and read by OnClick and OnPaint; the two flags are never both true
        /// from a single mouse move.
        /// </summary>
        private bool isMouseOverButton;
        private bool isMouseOverMenu;

        /// <summary>
        /// Captured at mouse down so OnPaint can keep the pressed part shaded after the cursor
        /// drags off it.
        /// </summary>
        private bool isButtonClicked;
        private bool isMenuClicked;
        private bool isMenuOpen;

        #region ***parameters***
        public TaskPaneContextMenuStrip DropMenu { get; private set; }
        #endregion

        #region ***constructors***
        public TaskPaneSplitButton(Module module, string id, bool showLabel, bool showImage, string tag) : base(module, id, showLabel, showImage, tag) 
        {
            DropMenu = new TaskPaneContextMenuStrip();
            DropMenu.Renderer = new TaskPaneToolStripRenderer();
            DropMenu.Closed += DropMenu_Closed;
            DropMenu.Opened += DropMenu_Opened;

            // Reading Handle makes WinForms create the window handle if it does not exist yet.
            splitWidth = UiHelpers.Zoom(13, Handle);
        }
        #endregion

        #region ***event handling***
        private void DropMenu_Opened(object sender, EventArgs e)
        {
            isMenuOpen = true;
            // Any extended tool tip is disposed when the menu opens.
            if (ExtendedToolTip != null && !ExtendedToolTip.IsDisposed) ExtendedToolTip.Dispose();
        }
        private void DropMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Clearing the strip hover that OnMouseLeave kept while the menu was open, then
            // repainting, removes the leftover highlight.
            isMenuOpen = false;
            isMouseOverMenu = false;
            Invalidate();
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // With Width 100 and splitWidth 13, x from 0 to 86 is the main area and x from 87 to
            // 99 is the strip; each flag repaints only when it changes.
            if (e.X >= 0 && e.X < Size.Width - splitWidth && e.Y >= 0 && e.Y < Size.Height)
            {
                if (!isMouseOverButton)
                {
                    isMouseOverButton = true;
                    Invalidate();
                }
            }
            else
            {
                if (isMouseOverButton)
                {
                    isMouseOverButton = false;
                    Invalidate();
                }
            }

            if (e.X >= Size.Width - splitWidth && e.X < Size.Width && e.Y >= 0 && e.Y < Size.Height)
            {
                if (!isMouseOverMenu)
                {
                    isMouseOverMenu = true;
                    Invalidate();
                }
            }
            else
            {
                if (isMouseOverMenu)
                {
                    isMouseOverMenu = false;
                    Invalidate();
                }
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Records which part the press started on, for the drag-off shading in OnPaint.
            isButtonClicked = isMouseOverButton;
            isMenuClicked = isMouseOverMenu;
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // While the menu is open, leaving the control keeps the strip marked as hovered.
            isMouseOverMenu = isMenuOpen;
            isMouseOverButton = false;
        }
        protected override void OnClick(EventArgs e)
        {
            // Only a click on the main area raises the base click; every other case opens the
            // menu.
            if (isMouseOverButton)
            {
                base.OnClick(e);
            }
            else
            {
                int dropDownWidth = 0;

                // Layout runs first so the item widths are current before the widest one is
                // measured.
                DropMenu.PerformLayout();
                foreach (ToolStripItem item in DropMenu.Items)
                {
                    if (item.Width > dropDownWidth) dropDownWidth = item.Width;
                }

                // The widest item width stands in for the menu width. With the control at screen x
                // 1800, a widest item of 200 and a screen right edge of 1920, overflow is 2000 -
                // 1920 = 80, so the menu is shown 80 pixels to the left.
                int overflow = PointToScreen(new Point(dropDownWidth, 0)).X - Screen.FromControl(this).Bounds.Right;

                if (overflow > 0)
                {
                    // Height + 1 places the menu one pixel below the control's bottom edge.
                    DropMenu.Show(this, 0 - overflow, Height + 1);
                }
                else
                {
                    DropMenu.Show(this, 0, Height + 1);
                }
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Color foreColor;
                int space = UiHelpers.Zoom(3, Handle);
                int imageSize = UiHelpers.Zoom(16, Handle);
                if (Enabled)
                {
                    foreColor = ForeColor;
                }
                else
                {
                    foreColor = Color.DarkGray;
                }
                // DrawRectangle covers width + 1 pixels, hence the - 1 sizes. The content
                // rectangles sit one pixel inside each outline.
                Rectangle outlineRectangle = new Rectangle(0, 0, Width - splitWidth, Height - 1);
                Rectangle drawOutlineRectangle = new Rectangle(Width - splitWidth, 0, splitWidth - 1, Height - 1);
                Rectangle contentRectangle = new Rectangle(1, 1, Width - splitWidth - 1, Height - 2);
                Rectangle drawContentRectangle = new Rectangle(Width - splitWidth + 1, 1, splitWidth - 2, Height - 2);

                // A transparent BackColor skips the clear, so whatever is behind the control shows
                // through.
                if (!BackColor.Equals(Color.Transparent))
                {
                    e.Graphics.Clear(BackColor);
                }

                // Both outlines are drawn when either part is hovered, or when the mouse is down
                // while over neither part, for example after dragging off.
                if ((isMouseOverButton || isMouseOverMenu || (!isMouseOverButton && !isMouseOverMenu && IsMouseDown)) && !BorderColorHover.Equals(Color.Transparent))
                {
                    using (Pen borderPen = new Pen(BorderColorHover))
                    {
                        e.Graphics.DrawRectangle(borderPen, outlineRectangle);
                        e.Graphics.DrawRectangle(borderPen, drawOutlineRectangle);
                    }
                }

                if (isMouseOverButton)
                {
                    if (IsMouseDown)
                    {
                        if (!BackColorClick.Equals(Color.Transparent))
                        {
                            using (SolidBrush backColorBrush = new SolidBrush(BackColorClick))
                            {
                                e.Graphics.FillRectangle(backColorBrush, contentRectangle);
                            }
                        }
                    }
                    else
                    {
                        if (!BackColorHover.Equals(Color.Transparent))
                        {
                            using (SolidBrush backColorBrush = new SolidBrush(BackColorHover))
                            {
                                e.Graphics.FillRectangle(backColorBrush, contentRectangle);
                            }
                        }
                    }
                }
                else
                {
                    // After pressing the main area and dragging out of the control, the area gets
                    // the hover colour rather than the click colour.
                    if (!IsMouseWithinButton && IsMouseDown && isButtonClicked)
                    {
                        if (!BackColorHover.Equals(Color.Transparent))
                        {
                            using (SolidBrush backColorBrush = new SolidBrush(BackColorHover))
                            {
                                e.Graphics.FillRectangle(backColorBrush, contentRectangle);
                            }
                        }
                    }
                }

                if (isMouseOverMenu)
                {
                    if (IsMouseDown)
                    {
                        if (!BackColorClick.Equals(Color.Transparent))
                        {
                            using (SolidBrush backColorBrush = new SolidBrush(BackColorClick))
                            {
                                e.Graphics.FillRectangle(backColorBrush, drawContentRectangle);
                            }
                        }
                    }
                    else
                    {
                        if (!BackColorHover.Equals(Color.Transparent))
                        {
                            using (SolidBrush backColorBrush = new SolidBrush(BackColorHover))
                            {
                                e.Graphics.FillRectangle(backColorBrush, drawContentRectangle);
                            }
                        }
                    }
                }
                else
                {
                    // Same drag-off rule as for the main area, applied to the strip.
                    if (!IsMouseWithinButton && IsMouseDown && isMenuClicked)
                    {
                        if (!BackColorHover.Equals(Color.Transparent))
                        {
                            using (SolidBrush backColorBrush = new SolidBrush(BackColorHover))
                            {
                                e.Graphics.FillRectangle(backColorBrush, drawContentRectangle);
                            }
                        }
                    }
                }

                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;

                RectangleF textRectangle;
                if (Image != null)
                {
                    // The text starts after the image plus two gaps. If Zoom returned 3 and 16
                    // unchanged, the text would start at x 21 and be Width - 24 wide.
                    textRectangle = new RectangleF(imageSize + 2 * space - 1, space, Width - (imageSize + 3 * space - 1), imageSize);

                    //draw image
                    if (Enabled)
                    {
                        e.Graphics.DrawImage(Image, new Rectangle(space, space, imageSize, imageSize));
                    }
                    else
                    {
                        ControlPaint.DrawImageDisabled(e.Graphics, Image, space, space, BackColor);
                    }
                }
                else
                {
                    textRectangle = new RectangleF(space, space, Width - (2 * space), imageSize);
                }

                //draw text
                using (SolidBrush brush = new SolidBrush(foreColor))
                {
                    e.Graphics.DrawString(Text, Font, brush, textRectangle, stringFormat);
                }

                // xRef is the strip's horizontal centre; with Width 100 and splitWidth 13 it is
                // 100 - 6 - 1 = 93. yRef is the vertical middle.
                int xRef = Width - splitWidth / 2 - 1;
                int yRef = Height / 2 - 1;

                using (Pen pen = new Pen(foreColor))
                {
                    // Rows 7, 5, 3 and 1 pixels wide form a downward arrow; the widest row is
                    // added only above 130 DPI.
                    if (UiHelpers.GetDpi(Handle) > 130) e.Graphics.DrawLine(pen, xRef - 3, yRef - 2, xRef + 3, yRef - 2);
                    e.Graphics.DrawLine(pen, xRef - 2, yRef - 1, xRef + 2, yRef - 1);
                    e.Graphics.DrawLine(pen, xRef - 1, yRef, xRef + 1, yRef);
                    // Both endpoints differ only in y, giving the arrow's tip at xRef.
                    e.Graphics.DrawLine(pen, xRef, yRef + 1, xRef, yRef);
                }
            }
            catch (Exception ex)
            {
                // Paint failures are logged and not rethrown.
                UiHelpers.LogError(ex);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DropMenu.Dispose();
            base.Dispose(disposing);
        }
    }
}
