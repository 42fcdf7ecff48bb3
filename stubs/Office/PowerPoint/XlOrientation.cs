// Stand-in for Microsoft.Office.Interop.PowerPoint.XlOrientation (text orientation of chart titles).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum XlOrientation
    {
        xlDownward = -4170,
        xlHorizontal = -4128,
        xlUpward = -4171,
        xlVertical = -4166
    }
}
