/*
 * Shows a borderless overlay window that frames a finding on screen with a crawling dashed border.
 * The constructor asks the finding to position it, and the finding calls an Update overload that
 * converts slide points to screen pixels and sets location and size. A timer repaints the window,
 * and each paint shifts the dash offset; while Error is set, nothing is drawn. The magenta
 * background matches TransparencyKey, so only the border shows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.AIWizard.Findings;
using telteZo.Modules.AIWizard.Model;

namespace telteZo.Modules.AIWizard
{
    public class Highlight : Form
    {
        private const int BORDER_WIDTH = 2;
        public static Color BORDER_RED = Constants.CORPORATE_RED;
        public static Color BORDER_GREEN = Color.FromArgb(42, 192, 38);

        private int offset;
        private readonly Pen pen;
        private readonly Pen whitePen;

        public Color BorderColor
        {
            get => pen.Color;
            set => pen.Color = value;
        }

        public float[] BorderDashPattern
        {
            get => pen.DashPattern;
            set => pen.DashPattern = value;
        }

        public float BorderWidth
        {
            get => pen.Width;
            set => pen.Width = value;
        }

        public Finding Finding { get; private set; }

        public bool Error { get; set; }

        /// <summary>
        /// The pens are created before UpdateHighlight runs, because positioning sets BorderColor,
        /// which writes to pen.
        /// </summary>
        public Highlight(Finding finding, object obj = null)
        {
            InitializeComponent();

            Finding = finding;

            pen = new Pen(BORDER_RED, BORDER_WIDTH) { DashPattern = new[] { 3f, 3f } };
            whitePen = new Pen(Color.White, BORDER_WIDTH);

            // Replaces the designer's 4 by 6 minimum with 4 by 4, twice the border width each way,
            // so a zero-width frame still gets 4 pixels.
            MinimumSize = new Size(2 * BORDER_WIDTH, 2 * BORDER_WIDTH);
            UpdateHighlight();
        }

        public void UpdateHighlight()
        {
            if (Finding.SlideIndex > -1)
            {
                Finding.UpdateHighlight(this);
            }
        }

        public void Update(OfficeTextRange mtr)
        {
            try
            {
                // Any failure reading or converting the bounds marks the overlay as failed instead
                // of throwing.
                Update(mtr.BoundLeft, mtr.BoundTop, mtr.BoundWidth, mtr.BoundHeight);
                Error = false;
            }
            catch
            {
                Error = true;
            }
        }

        public void Update(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            try
            {
                RotatedShape rshp = new RotatedShape(shp);
                Update(rshp.Left, rshp.Top, rshp.Width, rshp.Height);
                Error = false;
            }
            catch
            {
                Error = true;
            }
        }

        public void Update(float left, float top, float width, float height, bool notes = false)
        {
            if (Finding.SlideIndex < 0)
                return;

            // Screen pixels from PowerPoint are rescaled by appDpi / sysDpi: with system 96 and
            // window 144 DPI, a pixel value of 200 becomes 300, and the integer division truncates
            // after the multiply.
            int sysDpi = UiHelpers.GetSystemDpi();
            int appDpi = UiHelpers.GetDpi(Handle);
            using (new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2))
            {
                Microsoft.Office.Interop.PowerPoint.DocumentWindow wnd = null;
                try
                {
                    wnd = Finding.PptApp.ActiveWindow;

                    int l = wnd.PointsToScreenPixelsX(left) * appDpi / sysDpi;
                    int r = wnd.PointsToScreenPixelsX(left + width) * appDpi / sysDpi;
                    int t = wnd.PointsToScreenPixelsY(top) * appDpi / sysDpi;
                    int b = wnd.PointsToScreenPixelsY(top + height) * appDpi / sysDpi;
                    // A zero width marks a caret-like bar; moving the left edge by the scaled
                    // border width gives it a visible span.
                    if (width == 0)
                        l -= UiHelpers.Zoom(BORDER_WIDTH, Handle);

                    Location = new Point(l, t);
                    Size = new Size(r - l, b - t);
                    BorderColor = BORDER_RED;
                }
                finally
                {
                    if (wnd != null) Marshal.ReleaseComObject(wnd);
                }
            }
        }

        private void Highlight_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (Error) return;

                var rectangle = e.ClipRectangle;
                // Shrinks the rectangle by one pixel so the two-pixel pens stay inside the clip
                // rectangle.
                rectangle.Inflate(-1, -1);
                pen.DashOffset = offset;
                offset--;
                // With the default 3-3 pattern the sum is 6, so DashOffset runs 0, -1 … -5 and
                // resets once offset reaches -6.
                if (offset % (int)BorderDashPattern.Sum() == 0)
                    offset = 0;

                // The solid white pass beneath the dashed red one fills the gaps between dashes
                // with white.
                e.Graphics.DrawRectangle(whitePen, rectangle);
                e.Graphics.DrawRectangle(pen, rectangle);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private void Tick_Tick(object sender, EventArgs e)
        {
            if (Error) return;

            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (pen != null)
                    pen.Dispose();
                if (whitePen != null)
                    whitePen.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override bool ShowWithoutActivation => true;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // No-activate keeps clicks from focusing the overlay, and the tool-window style
                // keeps it out of the Alt+Tab list.
                cp.ExStyle |= 0x08000000   // WS_EX_NOACTIVATE
                           | 0x00000080; // WS_EX_TOOLWINDOW
                return cp;
            }
        }

        #region UI Component Initialization

        private Timer Tick;
        private IContainer components;

        private void InitializeComponent()
        {
            components = new Container();
            Tick = new Timer(components);
            SuspendLayout();
            // 
            // Tick
            // 
            Tick.Enabled = true;
            Tick.Tick += Tick_Tick;
            // 
            // Highlight
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.Magenta;
            ClientSize = new Size(92, 85);
            ControlBox = false;
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(4, 6);
            Name = "Highlight";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TransparencyKey = Color.Magenta;
            Paint += Highlight_Paint;
            ResumeLayout(false);
        }
        #endregion
    }
}
