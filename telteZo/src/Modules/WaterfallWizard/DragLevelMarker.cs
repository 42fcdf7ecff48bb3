using System.Drawing;

namespace telteZo.Modules.WaterfallWizard
{
    /// <summary>
    /// A level arrow's shape name and the sticky area in which it can be dragged.
    /// </summary>
    public struct DragLevelMarker
    {
        public string Name;
        public RectangleF Rect;

        public DragLevelMarker(string name, RectangleF rect)
        {
            Name = name;
            Rect = rect;
        }
    }
}
