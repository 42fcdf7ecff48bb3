using System.Drawing;

namespace telteZo.Modules.WaterfallWizard
{
    /// <summary>
    /// A chart point's shape name, its rectangle on the slide and its fill colour (RGB).
    /// </summary>
    public class PtProperty
    {
        public string Name;
        public RectangleF Rect;
        public int Color;

        public PtProperty(string name, RectangleF rect, int color)
        {
            Name = name;
            Rect = rect;
            Color = color;
        }
    }
}
