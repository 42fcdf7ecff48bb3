// Stands in for the ImageOptions object of DevExpress.Utils.ToolTipItem (plain state).
using System.Drawing;

namespace DevExpress.Utils
{
    public class ToolTipItemImageOptions
    {
        public Image Image { get; set; }
        public int ImageToTextDistance { get; set; }
    }
}
