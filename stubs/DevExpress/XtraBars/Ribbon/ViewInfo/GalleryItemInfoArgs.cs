// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.GalleryItemInfoArgs: what an item painter draws, and in which state.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public class GalleryItemInfoArgs
    {
        public GalleryItemInfoArgs(GraphicsCache cache, GalleryItemViewInfo viewInfo, ObjectState state)
        {
            Cache = cache;
            ViewInfo = viewInfo;
            State = state;
        }

        public GraphicsCache Cache { get; }
        public GalleryItemViewInfo ViewInfo { get; }
        public ObjectState State { get; set; }
    }
}
