/*
 * Draws a borderless overlay window of red selection guides around a rectangle whose size comes
 * from ShapeRect and whose centre is at Center (horizontal) and Mitte (vertical) in form pixels.
 * The window never takes focus: it is not activated when shown, it carries the no-activate
 * extended style, and it answers mouse activation with no-activate. OverlayPaint works out where
 * each edge's handles would sit and sets the four InBorders flags. It then draws either plain edge
 * lines (moving mode) or broken edge lines with round handles. PaintSettingsButton reads those
 * flags to place a small menu button, so it gives the expected result only after OverlayPaint has
 * run for the current geometry.
 */
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.TimelineWizard;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace telteZo.Modules.TimelineWizard
    {
    public class TimelineFormOverlay : Form
        {
        /// <summary>
        /// Radius is half the diameter of each handle circle. It is also the gap left in edge lines
        /// on each side of a handle, so the line stops at the circle's rim.
        /// </summary>
        public int Radius { get; set; }
        public Rectangle ShapeRect { get; set; }
        /// <summary>
        /// Center is an x position and Mitte is a y position, both in form client pixels;
        /// OverlayPaint compares them with Size.Width and Size.Height respectively.
        /// </summary>
        public int Center { get; set; }
        public int Mitte { get; set; }
        private Resources.CustomizableResourceManager resourcesTW = new CustomizableResourceManager(typeof(Resources.Modules.TimelineWizard.TimelineWizard));
        /// <summary>
        /// These four flags start true and are overwritten by every visible OverlayPaint call. A
        /// false flag means that side's handles would fall within half a button of the form edge,
        /// so that side is not drawn and PaintSettingsButton does not shift away from it.
        /// </summary>
        public bool LeftInBorders = true;
        public bool TopInBorders = true;
        public bool RightInBorders = true;
        public bool BottomInBorders = true;

        #region init

        public TimelineFormOverlay()
            {
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.None;
            DoubleBuffered = true;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            // The background colour is also the transparency key, so every unpainted pixel is
            // see-through and only the drawn guides show over what lies beneath.
            BackColor = Color.FromArgb(255, 255, 254);
            TransparencyKey = BackColor;
            ShowIcon = false;
            ShowInTaskbar = false;
            // Manual placement leaves the Location at whatever the caller sets, instead of a
            // position chosen by the system.
            StartPosition = FormStartPosition.Manual;
            AutoScroll = false;
            }

        private void InitializeComponent()
            {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 258);
            MaximizeBox = false;
            Name = "TimelineFormOverlay";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "TimelineFormOverlay";
            Load += new EventHandler(TimelineFormOverlay_Load);
            ResumeLayout(false);
            }

        /// <summary>
        /// Returning true makes Show display the form without taking focus from the window that
        /// currently has it.
        /// </summary>
        protected override bool ShowWithoutActivation
            {
            get { return true; }
            }

        protected override CreateParams CreateParams
            {
            get
                {
                // The extended style keeps the window from becoming the foreground window when it
                // is clicked.
                const int WS_EX_NOACTIVATE = 0x08000000;
                var cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | WS_EX_NOACTIVATE;  // turn on WS_EX_NOACTIVATE
                return cp;
                }
            }

        protected override void DefWndProc(ref Message m)
            {
            const int WM_MOUSEACTIVATE = 0x0021;
            // A mouse click normally asks the window whether to activate. Answering MA_NOACTIVATE
            // lets the click through without activating the form, and every other message goes to
            // the default handler.
            if (m.Msg == WM_MOUSEACTIVATE)
                {
                const int MA_NOACTIVATE = 3;
                m.Result = (IntPtr)MA_NOACTIVATE;
                }
            else
                {
                base.DefWndProc(ref m);
                }
            }

        #endregion

        #region paint

        /// <summary>
        /// Paints into the caller's PaintEventArgs and does nothing while hidden. With moveForm
        /// set, only the four outline edges of ShapeRect are drawn. Otherwise the outline is pushed
        /// out by half a button on each side and drawn as broken lines, with up to eight
        /// white-filled red circles at the corners and edge midpoints.
        /// </summary>
        public void OverlayPaint(PaintEventArgs e, bool moveForm = false)
            {
            if (!Visible) { return; }
            var button = TimelineHelpers.Zoom(20);
            try
                {
                // A midpoint handle on the top and bottom edges is drawn only when Center lies
                // strictly inside the form width, and one on the left and right edges only when
                // Mitte lies strictly inside the form height.
                bool innerCenter = Center > 0 && Center < Size.Width;
                bool innerMitte = Mitte > 0 && Mitte < Size.Height;
                // The handle row sits half a button outside the shape edge. Example: with Center
                // 100, ShapeRect.Width 80 and button 20, leftCenter is 50, widthCenter is 150,
                // leftLine is 60 and rightLine is 140.
                var leftCenter = Center - ShapeRect.Width / 2 - button / 2;
                var rightCenter = Center;
                var widthCenter = Center + ShapeRect.Width / 2 + button / 2;
                var topMitte = Mitte - ShapeRect.Height / 2 - button / 2;
                var centerMitte = Mitte;
                var bottomMitte = Mitte + ShapeRect.Height / 2 + button / 2;
                var leftLine = Center - ShapeRect.Width / 2;
                var rightLine = Center + ShapeRect.Width / 2;
                var topLine = Mitte - ShapeRect.Height / 2;
                var bottomLine = Mitte + ShapeRect.Height / 2;

                // Each side counts as inside when its handle line keeps half a button of space
                // from the form edge. With the example above, LeftInBorders is true because 50 >=
                // 10, and RightInBorders needs a form width of at least 160.
                LeftInBorders = leftCenter >= button / 2;
                TopInBorders = topMitte >= button / 2;
                RightInBorders = widthCenter <= Size.Width - button / 2;
                BottomInBorders = bottomMitte <= Size.Height - button / 2;
                // Moving mode draws the shape's own edges at leftLine, rightLine, topLine and
                // bottomLine, not the pushed-out handle row, and it draws no handles.
                if (moveForm)
                    {
                    using (var lpen = new Pen(Constants.CORPORATE_RED, 1f))
                        {
                        if (LeftInBorders) { e.Graphics.DrawLine(lpen, leftLine, topLine, leftLine, bottomLine); }
                        if (TopInBorders) { e.Graphics.DrawLine(lpen, leftLine, topLine, rightLine, topLine); }
                        if (RightInBorders) { e.Graphics.DrawLine(lpen, rightLine, topLine, rightLine, bottomLine); }
                        if (BottomInBorders) { e.Graphics.DrawLine(lpen, leftLine, bottomLine, rightLine, bottomLine); }
                        }
                    }
                else
                    {
                    using (var lpen = new Pen(Constants.CORPORATE_RED, 1f))
                        {
                        if (TopInBorders)
                            {
                            // Each edge is split into two segments that stop Radius short of the
                            // corner and midpoint handles, so a line does not run under a circle.
                            e.Graphics.DrawLine(lpen, leftCenter + Radius, topMitte, rightCenter - Radius, topMitte);
                            e.Graphics.DrawLine(lpen, rightCenter + Radius, topMitte, widthCenter - Radius, topMitte);
                            }
                        if (RightInBorders)
                            {
                            e.Graphics.DrawLine(lpen, widthCenter, topMitte + Radius, widthCenter, centerMitte - Radius);
                            e.Graphics.DrawLine(lpen, widthCenter, centerMitte + Radius, widthCenter, bottomMitte - Radius);

                            }
                        if (BottomInBorders)
                            {
                            e.Graphics.DrawLine(lpen, leftCenter + Radius, bottomMitte, rightCenter - Radius, bottomMitte);
                            e.Graphics.DrawLine(lpen, rightCenter + Radius, bottomMitte, widthCenter - Radius, bottomMitte);
                            }
                        if (LeftInBorders)
                            {
                            e.Graphics.DrawLine(lpen, leftCenter, topMitte + Radius, leftCenter, centerMitte - Radius);
                            e.Graphics.DrawLine(lpen, leftCenter, centerMitte + Radius, leftCenter, bottomMitte - Radius);
                            }
                        }
                    using (var lpen = new Pen(Constants.CORPORATE_RED, 2f))
                        {
                        using (var lbrush = new SolidBrush(Color.White))
                            {
                            // Antialiasing is switched on here only for the circles. The setting
                            // stays on the caller's Graphics after this method returns.
                            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                            // Each circle is drawn in a box diameter wide, with its top-left
                            // corner Radius up and left of the handle point, so the circle is
                            // centred on that point; the white fill goes first so the red outline
                            // stays on top.
                            int diameter = Radius + Radius;
                            if (TopInBorders)
                                {
                                if (innerCenter)
                                    {
                                    e.Graphics.FillEllipse(lbrush, rightCenter - Radius, topMitte - Radius, diameter, diameter);
                                    e.Graphics.DrawEllipse(lpen, rightCenter - Radius, topMitte - Radius, diameter, diameter);
                                    }
                                if (LeftInBorders)
                                    {
                                    e.Graphics.FillEllipse(lbrush, leftCenter - Radius, topMitte - Radius, diameter, diameter);
                                    e.Graphics.DrawEllipse(lpen, leftCenter - Radius, topMitte - Radius, diameter, diameter);
                                    }
                                if (RightInBorders)
                                    {
                                    e.Graphics.FillEllipse(lbrush, widthCenter - Radius, topMitte - Radius, diameter, diameter);
                                    e.Graphics.DrawEllipse(lpen, widthCenter - Radius, topMitte - Radius, diameter, diameter);
                                    }
                                }
                            if (BottomInBorders)
                                {
                                if (innerCenter)
                                    {
                                    e.Graphics.FillEllipse(lbrush, rightCenter - Radius, bottomMitte - Radius, diameter, diameter);
                                    e.Graphics.DrawEllipse(lpen, rightCenter - Radius, bottomMitte - Radius, diameter, diameter);
                                    }
                                if (LeftInBorders)
                                    {
                                    e.Graphics.FillEllipse(lbrush, leftCenter - Radius, bottomMitte - Radius, diameter, diameter);
                                    e.Graphics.DrawEllipse(lpen, leftCenter - Radius, bottomMitte - Radius, diameter, diameter);
                                    }
                                if (RightInBorders)
                                    {
                                    e.Graphics.FillEllipse(lbrush, widthCenter - Radius, bottomMitte - Radius, diameter, diameter);
                                    e.Graphics.DrawEllipse(lpen, widthCenter - Radius, bottomMitte - Radius, diameter, diameter);
                                    }
                                }
                            // The left and right midpoint handles need both that side inside the
                            // borders and Mitte inside the form height.
                            if (LeftInBorders && innerMitte)
                                {
                                e.Graphics.FillEllipse(lbrush, leftCenter - Radius, centerMitte - Radius, diameter, diameter);
                                e.Graphics.DrawEllipse(lpen, leftCenter - Radius, centerMitte - Radius, diameter, diameter);
                                }
                            if (RightInBorders && innerMitte)
                                {
                                e.Graphics.FillEllipse(lbrush, widthCenter - Radius, centerMitte - Radius, diameter, diameter);
                                e.Graphics.DrawEllipse(lpen, widthCenter - Radius, centerMitte - Radius, diameter, diameter);
                                }
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                // Drawing errors are logged and not rethrown, so a failed paint leaves a partly
                // drawn overlay rather than ending the paint event.
                UiHelpers.LogError(ex);
                }
            }

        /// <summary>
        /// Draws a square button near the top-left of the handle frame, filled MistyRose while
        /// hovered and white otherwise, with a three-bar icon. Its position relies on the InBorders
        /// flags left by the last OverlayPaint.
        /// </summary>
        public void PaintSettingsButton(bool settingsButtonOver, PaintEventArgs e)
            {
            if (!Visible) { return; }
            var button = TimelineHelpers.Zoom(20);
            var size = TimelineHelpers.Zoom(20);
            // The button is moved in by one button width on each side whose handles are drawn;
            // otherwise it sits flush at 0.
            var left = LeftInBorders ? button : 0;
            var top = TopInBorders ? button : 0;
            // The icon bars scale with the button: a 20-pixel button gives bars 12 wide and 2
            // high.
            var gearWidth = (size * 12) / 20;
            var gearHeight = (size * 2) / 20;

            e.Graphics.SmoothingMode = SmoothingMode.None;
            e.Graphics.FillRectangle(settingsButtonOver ? Brushes.MistyRose : Brushes.White, left, top, size, size);
            using (var settingsPen = new Pen(Constants.CORPORATE_RED))
                {
                // The outline is one pixel smaller than the fill, because DrawRectangle covers
                // width plus one pixel and the border would otherwise run past the filled square.
                e.Graphics.DrawRectangle(settingsPen, left, top, size - 1, size - 1);
                }
            using (var settingsIconBrush = new SolidBrush(Constants.CORPORATE_RED))
                {
                // With i set to -1, 0 and 1, the bars sit two bar heights apart around the button
                // centre. For a 20-pixel button at top 0 they start at y 5, 9 and 13.
                for (int i = -1; i <= 1; i += 1)
                    {
                    e.Graphics.FillRectangle(
                        settingsIconBrush,
                        new Rectangle(
                            left + (size / 2) - (gearWidth / 2),
                            top + (size / 2) - (gearHeight / 2) + (2 * i * gearHeight),
                            gearWidth,
                            gearHeight));
                    }
                }
            }

        #endregion

        #region events

        private void TimelineFormOverlay_Load(object sender, EventArgs e)
            {
            }

        #endregion
        }
    }
