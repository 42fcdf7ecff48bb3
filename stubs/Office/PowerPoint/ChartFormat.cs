// Stand-in for Microsoft.Office.Interop.PowerPoint.ChartFormat: fill, line and text of a chart element.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ChartFormat
    {
        public FillFormat Fill { get; } = new FillFormat();
        public LineFormat Line { get; } = new LineFormat();
        public Microsoft.Office.Interop.PowerPoint.TextFrame2 TextFrame2 { get; } = new Microsoft.Office.Interop.PowerPoint.TextFrame2(new TextStore(null));
    }
}
