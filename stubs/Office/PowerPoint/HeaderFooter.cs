// Stand-in for Microsoft.Office.Interop.PowerPoint.HeaderFooter.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class HeaderFooter
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
        public string Text { get; set; } = "";
    }
}
