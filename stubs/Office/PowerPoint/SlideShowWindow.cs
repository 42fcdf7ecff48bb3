// Stand-in for Microsoft.Office.Interop.PowerPoint.SlideShowWindow.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideShowWindow
    {
        internal SlideShowWindow(Presentation pres, DocumentWindow from)
        {
            Presentation = pres;
            HWND = Application.NewHwnd();
            View = new SlideShowView(this, from);
        }

        public Presentation Presentation { get; }
        public int HWND { get; set; }
        public SlideShowView View { get; }
        public MsoTriState IsFullScreen { get; set; } = MsoTriState.msoTrue;
    }
}
