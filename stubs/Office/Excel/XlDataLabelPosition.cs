// Stand-in for Microsoft.Office.Interop.Excel.XlDataLabelPosition (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlDataLabelPosition
    {
        xlLabelPositionCenter = -4108,
        xlLabelPositionInsideBase = 4,
        xlLabelPositionInsideEnd = 3,
        xlLabelPositionOutsideEnd = 2
    }
}
