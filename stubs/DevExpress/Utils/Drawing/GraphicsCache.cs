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

        public void Dispose() { }
    }
}
