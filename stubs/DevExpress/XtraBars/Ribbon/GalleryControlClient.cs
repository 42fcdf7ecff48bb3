// Stands in for DevExpress.XtraBars.Ribbon.GalleryControlClient: the inner area of a GalleryControl (the control draws itself here).
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryControlClient : Control
    {
        public GalleryControl GalleryControl { get; set; }
    }
}
