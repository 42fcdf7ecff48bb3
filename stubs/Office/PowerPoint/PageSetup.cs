// Stand-in for Microsoft.Office.Interop.PowerPoint.PageSetup: slide size in points (16:9 by default).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class PageSetup
    {
        public float SlideWidth { get; set; } = 960;
        public float SlideHeight { get; set; } = 540;
        public int FirstSlideNumber { get; set; } = 1;
        public PpSlideSizeType SlideSize { get; set; } = PpSlideSizeType.ppSlideSizeCustom;
    }
}
