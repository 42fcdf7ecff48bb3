// Stands in for DevExpress.Utils.Drawing.GraphicsCache: the Graphics a painter draws on.
using System;
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        public System.Drawing.Text.TextRenderingHint TextRenderingHint
        {
            get { return Graphics.TextRenderingHint; }
            set { Graphics.TextRenderingHint = value; }
        }

        public void FillRectangle(Brush brush, Rectangle rect) { Graphics.FillRectangle(brush, rect); }
        public void DrawRectangle(Pen pen, Rectangle rect) { Graphics.DrawRectangle(pen, rect); }
        public void DrawLine(Pen pen, Point from, Point to) { Graphics.DrawLine(pen, from, to); }
        public void DrawString(string text, Font font, Brush brush, float x, float y) { Graphics.DrawString(text, font, brush, x, y); }

        /// <summary>
        /// Dispose does nothing here; DevExpress frees the pens and brushes it cached.
        /// </summary>
        public void Dispose() { }
        public void DrawImage(Image image, Rectangle rect) { Graphics.DrawImage(image, rect); }
        public void DrawString(string text, Font font, Brush brush, Rectangle rect, StringFormat format) { Graphics.DrawString(text, font, brush, rect, format); }

        public void DrawImage(Image image, int x, int y) { Graphics.DrawImage(image, x, y); }

        public void DrawString(string text, Font font, Brush brush, Rectangle bounds) { Graphics.DrawString(text, font, brush, bounds); }
    }
}
