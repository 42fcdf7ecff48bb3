using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Modules.DesignChecker {

    /// <summary>
    /// Represents a highlight form handled by <see cref="Findings.Finding"/>.
    /// </summary>
    public class Highlight : Form {

        #region Members 

        /// <summary>
        /// Border color for not fixed highlights.
        /// </summary>
        public static Color BORDER_RED = Core.Constants.CORPORATE_RED;

        /// <summary>
        /// Border color for fixed highlights.
        /// </summary>
        public static Color BORDER_GREEN = Color.FromArgb(42, 192, 38);

        /// <summary>
        /// Precalculated border width of 2 [pt].
        /// </summary>
        private const int BORDER_WIDTH = 2;

        /// <summary>
        /// Extended window style of a window that is not activated when clicked.
        /// </summary>
        private const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary>
        /// Extended window style of a tool window.
        /// </summary>
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        /// <summary>
        /// Offset of pen dashes.
        /// </summary>
        private int offset;

        /// <summary>
        /// Pen used to draw border.
        /// </summary>
        private Pen pen;

        /// <summary>
        /// White pen used to draw border.
        /// </summary>
        private Pen whitePen;

        /// <summary>
        /// Container of components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Timer animating the border.
        /// </summary>
        private Timer Tick;

        #endregion 

        /// <summary>
        /// Gets the color of border.
        /// </summary>
        public Color BorderColor {
            get => pen.Color;
            set => pen.Color = value;
        }

        /// <summary>
        /// Gets or sets the dash pattern of border.
        /// </summary>
        public float[] BorderDashPattern {
            get => pen.DashPattern;
            set => pen.DashPattern = value;
        }

        /// <summary>
        /// Gets the width of border.
        /// </summary>
        public float BorderWidth {
            get => pen.Width;
            set => pen.Width = value;
        }

        /// <summary>
        /// Gets a reference to <see cref="Findings.Finding"/>
        /// handling this highlight.
        /// </summary>
        public Finding Finding { get; private set; }

        /// <summary>
        /// Gets a reference to object, that is focused, when the highlight is clicked.
        /// </summary>
        public object Object { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating, whether the error 
        /// occured when updating the position of highlight.
        /// </summary>
        public bool Error { get; set; }

        /// <summary>
        /// Creates a new instance from <see cref="Highlight"/> form.
        /// </summary>
        /// <param name="finding">Handling finding.</param>
        /// <param name="obj">
        /// Object that is selected when the highlight is clicked.
        /// If it is not null, then this object must be selected instead of <see cref="Finding.Shape"/> .
        /// </param>
        public Highlight(Finding finding, object obj = null) {
            InitializeComponent();

            Finding = finding;
            Object = obj;

            // The initial color follows the finding's fixed state; Update repaints it on every
            // reposition so a later fix turns the frame green.
            pen = new Pen(Finding.Fixed ? BORDER_GREEN : BORDER_RED, BORDER_WIDTH);
            // Three units dash, three units gap; the paint handler uses the sum of this pattern,
            // six, as the animation period.
            pen.DashPattern = new float[] { 3, 3 };

            whitePen = new Pen(Color.White, BORDER_WIDTH);

            // Overrides the designer minimum of 4 x 6 so flat shapes still get a visible frame.
            MinimumSize = new Size(4, 4);

            // Positions the form before it is first shown; without a slide the form keeps its
            // designer size and location.
            UpdateHighlight();
        }

        /// <summary>
        /// Updates the size and position of this highlight by
        /// information from <see cref="Finding.Slide"/> if 
        /// the <see cref="Finding.Slide"/> is not null.
        /// </summary>
        public void UpdateHighlight() {
            if (Finding.Slide != null) {
                Finding.UpdateHighlight(this);
            }
        }

        /// <summary>
        /// Updates the size and position of this highlight to frame
        /// the shape.
        /// </summary>
        /// <param name="mtr">Specified OfficeTextRange.</param>
        public void Update(OfficeTextRange mtr) {
            try {
                // Any failure reading the range bounds marks the highlight as errored, which stops
                // painting and animation until a later update succeeds.
                Update(mtr.BoundLeft, mtr.BoundTop, mtr.BoundWidth, mtr.BoundHeight);
                Error = false;
            } catch {
                Error = true;
            }
        }

        /// <summary>
        /// Updates the size and position of this highlight to frame
        /// the shape.
        /// </summary>
        /// <param name="shp">Specified shape.</param>
        public void Update(Microsoft.Office.Interop.PowerPoint.Shape shp) {
            try {
                // Bounds come from the rotated shape so a turned shape is framed by its outer
                // extent.
                RotatedShape rshape = new RotatedShape(shp);
                Update(rshape.Left, rshape.Top, rshape.Width, rshape.Height);

                Error = false;
            } catch {
                Error = true;
            }
        }

        /// <summary>
        /// Updates the size and position of this highlight to frame
        /// the PowerPointShape.
        /// </summary>
        /// <param name="mshp">PowerPointShape to highlight.</param>
        public void Update(PowerPointShape mshp) {
            Update(mshp.Shape);
        }

        /// <summary>
        /// Updates the size and position of this highlight to frame
        /// to given area.
        /// </summary>
        /// <param name="left">Left.</param>
        /// <param name="top">Top.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="notes">True if the shape is on notes slide, false otherwise.</param>
        public void Update(float left, float top, float width, float height, bool notes = false) {
            if (Finding.Slide == null) {
                return;
            }

            // Screen pixels from PowerPoint are rescaled from system DPI to this window's DPI;
            // e.g. 200 px at 96 system and 144 window DPI gives 300 px.
            int dpiSystem = UiHelpers.GetSystemDpi();
            int dpiWindow = UiHelpers.GetDpi(Handle);

            // The conversion runs under per-monitor DPI awareness so PowerPoint returns
            // coordinates for the monitor the window is on.
            using (DpiHelpers.DPIContextBlock dpiContextBlock = new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2)) {
                Microsoft.Office.Interop.PowerPoint.DocumentWindow window = null;

                try {
                    window = Finding.Slide.Presentation.Window;

                    int xStart = window.PointsToScreenPixelsX(left) * dpiWindow / dpiSystem;
                    int xEnd = window.PointsToScreenPixelsX(left + width) * dpiWindow / dpiSystem;
                    int yStart = window.PointsToScreenPixelsY(top) * dpiWindow / dpiSystem;
                    int yEnd = window.PointsToScreenPixelsY(top + height) * dpiWindow / dpiSystem;

                    // A zero-width area, such as a caret position, is widened to the left so the
                    // frame is not collapsed.
                    if (width == 0) {
                        xStart -= UiHelpers.Zoom(2, Handle);
                    }

                    Location = new Point(xStart, yStart);
                    Size = new Size(xEnd - xStart, yEnd - yStart);

                    BorderColor = (Finding.Fixed) ? BORDER_GREEN : BORDER_RED;
                } finally {
                    if (window != null) {
                        // The document window is a COM object taken from the presentation, so it
                        // is released even when a conversion throws.
                        Marshal.ReleaseComObject(window);
                    }
                }
            }
        }

        private void Highlight_Paint(object sender, PaintEventArgs e) {
            try {
                if (Error) {
                    return;
                }

                // The clip rectangle is drawn as the border, shrunk by one pixel so the right and
                // bottom edges stay inside the form.
                Rectangle rect = e.ClipRectangle;
                rect.Inflate(-1, -1);

                // Each paint shifts the dashes by one unit; resetting at a multiple of the pattern
                // length, e.g. -6, keeps the offset bounded without a visible jump.
                pen.DashOffset = offset;
                offset -= 1;

                if (offset % (int)BorderDashPattern.Sum() == 0) {
                    offset = 0;
                }

                // The white pen is drawn first so the gaps between colored dashes show white on
                // any slide background.
                e.Graphics.DrawRectangle(whitePen, rect);
                e.Graphics.DrawRectangle(pen, rect);
            } catch (Exception ex) {
                UiHelpers.LogError(ex);
            }
        }

        private void Tick_Tick(object sender, EventArgs e) {
            if (Error) {
                return;
            }

            // Refresh forces an immediate repaint, which advances the dash offset and animates the
            // border.
            Refresh();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                components?.Dispose();
                pen?.Dispose();
                whitePen?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The highlight is shown without taking focus away from PowerPoint.
        /// </summary>
        protected override bool ShowWithoutActivation {
            get {
                return true;
            }
        }

        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                // No-activate keeps clicks from stealing focus; tool window keeps the form out of
                // the taskbar and Alt+Tab.
                cp.ExStyle |= WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW;

                return cp;
            }
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            Tick = new Timer(components);
            SuspendLayout();

            Tick.Enabled = true;
            Tick.Tick += new EventHandler(Tick_Tick);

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
            TopMost = true;
            TransparencyKey = Color.Magenta;
            Paint += new PaintEventHandler(Highlight_Paint);

            ResumeLayout(false);
        }
    }

}
