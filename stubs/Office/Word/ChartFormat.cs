// Stand-in for Microsoft.Office.Interop.Word.ChartFormat: fill, line and text of a chart element.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class ChartFormat
    {
        public FillFormat Fill { get; } = new FillFormat();
        public LineFormat Line { get; } = new LineFormat();
        public TextFrame2 TextFrame2 { get; } = new TextFrame2();
    }
}
