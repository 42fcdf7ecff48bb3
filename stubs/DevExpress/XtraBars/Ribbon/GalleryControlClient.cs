// Stands in for DevExpress.XtraBars.Ribbon.GalleryControlClient: the area of a GalleryControl that shows its items.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryControlClient : Control
    {
    }
}
