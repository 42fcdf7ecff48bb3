// Stand-in for Microsoft.Office.Interop.PowerPoint.DisplayUnitLabel: the unit label of a value axis.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class DisplayUnitLabel
    {
        public ChartFormat Format { get; } = new ChartFormat();
    }
}
