// Stand-in for Microsoft.Office.Interop.PowerPoint.Point, the type the chart points are (ChartPoint holds their state).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Point : ChartPoint
    {
        internal Point(Series series, int index) : base(series, index) { }
    }
}
