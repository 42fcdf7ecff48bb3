// Stands in for the ImageOptions object of DevExpress.XtraBars.BarItem.
using System.Drawing;

namespace DevExpress.XtraBars
{
    public class BarItemImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
    }
}
