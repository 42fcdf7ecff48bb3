// Stand-in for Microsoft.Office.Interop.PowerPoint.DocumentWindows.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DocumentWindows : ComCollection<DocumentWindow>
    {
    }
}
