// Stand-in for PowerPoint's slide editing pane: draws the window's current slide and lets the user select shapes
// (click, Ctrl+click to add, double-click to select the shape's text).
using System;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace PowerPoint
{
    public class SlideCanvas : Panel
    {
        private float scale = 1;
        private PointF origin;

        public SlideCanvas()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(230, 230, 230);
            Dock = DockStyle.Fill;
        }

        public DocumentWindow Window { get; set; }

        /// <summary>Set for a slide show's screen: it shows the show's slide, fitting the screen.</summary>
        public SlideShowView Show { get; set; }

        /// <summary>Whether the guides are shown.</summary>
        public Func<bool> Guides { get; set; }

        private Slide CurrentSlide
        {
            get
            {
                try
                {
                    if (Show != null)
                        return Show.Slide;
                    return Window?.Presentation.Slides.Count > 0 ? (Slide)Window.View.Slide : null;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    return null;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var slide = CurrentSlide;
            if (slide == null)
                return;
            var ps = ((Presentation)slide.Parent).PageSetup;
            float fit = Math.Min((Width - 20) / ps.SlideWidth, (Height - 20) / ps.SlideHeight);
            if (fit <= 0)
                return;
            // The slide pane follows the view's zoom; zoomed to fit, the view's zoom is the fitting one.
            var view = Window.View;
            if (Show == null && view.ZoomToFit == MsoTriState.msoTrue)
            {
                view.Zoom = (int)Math.Round(fit * 100 * 72 / 96);
                view.ZoomToFit = MsoTriState.msoTrue;
            }
            scale = Show != null ? fit : view.Zoom / 100f * 96 / 72;
            origin = new PointF((Width - ps.SlideWidth * scale) / 2, (Height - ps.SlideHeight * scale) / 2);
            var screen = PointToScreen(Point.Round(origin));
            Window.SlideScreenLeft = screen.X;
            Window.SlideScreenTop = screen.Y;
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TranslateTransform(origin.X, origin.Y);
            g.ScaleTransform(scale, scale);
            g.FillRectangle(Brushes.White, 0, 0, ps.SlideWidth, ps.SlideHeight);
            foreach (var s in slide.Shapes)
                SlideRenderer.Draw(g, s, slide.ThemeColorScheme);
            if (Guides?.Invoke() == true)
                using (var pen = new Pen(Color.Gray, 1 / scale) { DashStyle = DashStyle.Dot })
                {
                    g.DrawLine(pen, ps.SlideWidth / 2, 0, ps.SlideWidth / 2, ps.SlideHeight);
                    g.DrawLine(pen, 0, ps.SlideHeight / 2, ps.SlideWidth, ps.SlideHeight / 2);
                }
            using (var pen = new Pen(Color.DodgerBlue, 1.5f / scale) { DashStyle = DashStyle.Dash })
            {
                var sel = Window.Selection;
                if (sel.Type == PpSelectionType.ppSelectionShapes || sel.Type == PpSelectionType.ppSelectionText)
                    foreach (var s in (sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange))
                        g.DrawRectangle(pen, s.Left, s.Top, s.Width, s.Height);
            }
        }

        private Shape HitTest(Point p)
        {
            var slide = CurrentSlide;
            if (slide == null)
                return null;
            float x = (p.X - origin.X) / scale, y = (p.Y - origin.Y) / scale;
            return slide.Shapes.Reverse().FirstOrDefault(s => x >= s.Left && x <= s.Left + s.Width && y >= s.Top && y <= s.Top + s.Height);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (Window == null)
                return;
            var shape = HitTest(e.Location);
            if (shape != null)
                shape.Select((ModifierKeys & Keys.Control) != 0 ? MsoTriState.msoFalse : MsoTriState.msoTrue);
            else
                Window.Selection.Unselect();
            Invalidate();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var shape = HitTest(e.Location);
            if (shape != null && shape.HasTextFrame == MsoTriState.msoTrue)
                shape.TextFrame.TextRange.Select();
            Invalidate();
        }
    }
}
