// Stand-in for Microsoft.Office.Interop.PowerPoint.SlideShowWindow.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideShowWindow
    {
        public SlideShowWindow(Presentation pres) { Presentation = pres; HWND = Application.NewHwnd(); }
        public Presentation Presentation { get; }
        public int HWND { get; }
        public Microsoft.Office.Core.MsoTriState IsFullScreen { get; set; } = Microsoft.Office.Core.MsoTriState.msoTrue;
    }
}
