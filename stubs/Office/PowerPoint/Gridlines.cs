// Stand-in for Microsoft.Office.Interop.PowerPoint.Gridlines.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Gridlines
    {
        public ChartFormat Format { get; } = new ChartFormat();
    }
}
