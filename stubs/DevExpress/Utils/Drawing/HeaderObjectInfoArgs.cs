// Stands in for DevExpress.Utils.Drawing.HeaderObjectInfoArgs: a column header to draw.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        public string Caption { get; set; } = "";
        public Rectangle CaptionRect { get; set; }
    }
}
