// Stand-in for Microsoft.Office.Interop.PowerPoint.SlideShowWindows.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideShowWindows : ComCollection<SlideShowWindow>
    {
    }
}
