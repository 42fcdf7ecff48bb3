// Stand-in for Microsoft.Office.Interop.Word.Gridlines.
namespace Microsoft.Office.Interop.Word
{
    public class Gridlines
    {
        public ChartFormat Format { get; } = new ChartFormat();
    }
}
