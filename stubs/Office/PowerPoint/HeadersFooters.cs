// Stand-in for Microsoft.Office.Interop.PowerPoint.HeadersFooters.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class HeadersFooters
    {
        public HeaderFooter Footer { get; } = new HeaderFooter();
        public HeaderFooter SlideNumber { get; } = new HeaderFooter();
        public HeaderFooter DateAndTime { get; } = new HeaderFooter();
        public HeaderFooter Header { get; } = new HeaderFooter();

        public void Clear()
        {
            Footer.Visible = SlideNumber.Visible = DateAndTime.Visible = Header.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
        }
    }
}
