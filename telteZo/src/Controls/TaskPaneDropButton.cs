/*
 * Extends the task-pane button with a drop-down menu opened below it and an optional arrow drawn
 * near its right edge. Nothing in this class opens the menu; callers use ShowDropdown. The menu's
 * Opened and Closed events keep isMenuOpen current, and OnMouseLeave uses it to keep the hover
 * look while the menu is open. When the menu closes, both flags are cleared and the button
 * repaints, so the look returns to idle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using telteZo.Helpers;
using telteZo.Modules;

namespace telteZo.Controls
{
    public class TaskPaneDropButton : TaskPaneButton
    {
        #region Properties

        public TaskPaneContextMenuStrip DropMenu { get; private set; }

        #endregion

        #region Private Fields

        private bool isMenuOpen;
        private bool showArrow;

        #endregion

        #region Constructor

        public TaskPaneDropButton(Module module,
                                  string id,
                                  bool showLabel,
                                  bool showImage,
                                  bool showArrow,
                                  string tag) : base(module, id, showLabel, showImage, tag)
        {
            // The button owns this menu and disposes it in Dispose.
            DropMenu = new TaskPaneContextMenuStrip();
            DropMenu.Renderer = new TaskPaneToolStripRenderer();
            DropMenu.Closed += DropMenu_Closed;
            DropMenu.Opened += DropMenu_Opened;
            this.showArrow = showArrow;
        }

        #endregion

        #region Event Handlers

        private void DropMenu_Opened(object sender, EventArgs e) => isMenuOpen = true;

        private void DropMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            isMenuOpen = false;
            IsMouseWithinButton = false;
            Invalidate();
        }

        #endregion

        public void ShowDropdown()
        {
            var currentScreen = PowerPointHelpers.GetCurrentScreen();

            // Show dropdown at the button's lower left
            var location = new Point(0, Height + 1);

            // When the menu's right edge would pass the screen's working area, it is moved left by
            // the overflow; for example, X = 1900 with a 200-pixel menu and Right = 2000 is offset
            // by -100 to X = 1800.
            var screenPoint = PointToScreen(location);

            // Move to left so the form remains visible
            if (screenPoint.X + DropMenu.Width > currentScreen.WorkingArea.Right)
                screenPoint.Offset(currentScreen.WorkingArea.Right - screenPoint.X - DropMenu.Width, 0);

            DropMenu.Show(screenPoint);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Redraw border while the drop-down is open
            IsMouseWithinButton = isMenuOpen;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The arrow is drawn over the finished base painting.
            base.OnPaint(e);

            try
            {
                const int arrowX = 7;
                const int arrowY = 1;

                if (showArrow)
                {
                    Color fColor;

                    if (Enabled)
                        fColor = ForeColor;
                    else
                        fColor = Color.DarkGray;

                    using (Pen arrowPen = new Pen(fColor))
                    {

                        var x = Width - UiHelpers.Zoom(arrowX, Handle);
                        var y = (Height / 2) - arrowY;

                        // Draw arrow
                        if (UiHelpers.GetDpi(Handle) > 130)
                            e.Graphics.DrawLine(arrowPen, x - 3, y - 2, x + 3, y - 2);
                        e.Graphics.DrawLine(arrowPen, x - 2, y - 1, x + 2, y - 1);
                        e.Graphics.DrawLine(arrowPen, x - 1, y, x + 1, y);
                        e.Graphics.DrawLine(arrowPen, x, y + 1, x + 0, y);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The menu is disposed before the base dispose runs.
            if (disposing)
                DropMenu.Dispose();
            base.Dispose(disposing);
        }
    }
}
