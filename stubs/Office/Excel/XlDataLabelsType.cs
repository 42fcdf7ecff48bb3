// Stand-in for Microsoft.Office.Interop.Excel.XlDataLabelsType (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlDataLabelsType
    {
        xlDataLabelsShowNone = -4142,
        xlDataLabelsShowValue = 2
    }
}
