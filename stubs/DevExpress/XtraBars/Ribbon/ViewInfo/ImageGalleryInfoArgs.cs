// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.ImageGalleryInfoArgs: the gallery layout a painter draws.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public class ImageGalleryInfoArgs
    {
        public ImageGalleryInfoArgs(GraphicsCache cache, BaseGalleryViewInfo viewInfo)
        {
            Cache = cache;
            ViewInfo = viewInfo;
        }

        public GraphicsCache Cache { get; }
        public BaseGalleryViewInfo ViewInfo { get; }
    }
}
